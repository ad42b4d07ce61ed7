/*
 * Json.NET model for a feed that lists releases by channel: LastModel holds channels, Channel
 * holds the stable entry, and CItem holds its channel name, version, revision and downloads.
 * Downloads reuses DownloadItem from VersionModel.cs, so both feeds share one download shape.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Wa.Api
{
    public class LastModel
    {
        private string _timestamp;
        private Channel _channels;
        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so timestamp is neither read nor written
        /// and stays null after deserialization.
        /// </summary>
        [JsonProperty("timestamp")]
        [JsonIgnore]
        public string Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        [JsonProperty("channels")]
        public Channel Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }
    }

    public class Channel
    {
        private CItem _cItem;
        /// <summary>
        /// Stable is the only member, so Json.NET skips any other channel keys in the JSON by
        /// default.
        /// </summary>
        [JsonProperty("Stable")]
        public CItem Stable
        {
            get { return _cItem; }
            set { _cItem = value; }
        }

    }

    public class CItem
    {
        private string _channel;
        private string _version;
        private string _revision;
        private DownloadItem _downloads;
        [JsonProperty("channel")]
        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }
        [JsonProperty("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        [JsonProperty("revision")]
        public string Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }
        [JsonProperty("downloads")]
        public DownloadItem Downloads
        {
            get { return _downloads; }
            set { _downloads = value; }
        }

    }
}
