/*
 * Json.NET model for a feed of many versions. Each VersionItem has a version, a revision and a
 * DownloadItem, which lists Chrome and ChromeDriver download entries by platform. DownloadItem and
 * Item are shared with CItem in LastModel.cs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Wa.Api
{
    public class VersionModel
    {
        private string _timestamp;
        private List<VersionItem> _versions;
        /// <summary>
        /// JsonIgnore overrides JsonProperty here, so timestamp is skipped when reading and
        /// writing.
        /// </summary>
        [JsonProperty("timestamp")]
        [JsonIgnore]
        public string Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        [JsonProperty("versions")]
        public List<VersionItem> Versions
        {
            get { return _versions; }
            set { _versions = value; }
        }
    }

    public class VersionItem
    {
        private string _version;
        private string _revision;
        private DownloadItem _downloads;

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

    /// <summary>
    /// Keys absent from the JSON leave the matching list null, not empty.
    /// </summary>
    public class DownloadItem
    {
        private List<Item> _chrome;
        private List<Item> _chromedriver;
        [JsonProperty("chrome")]
        public List<Item> Chrome
        {
            get { return _chrome; }
            set { _chrome = value; }
        }
        [JsonProperty("chromedriver")]
        public List<Item> Chromedriver
        {
            get { return _chromedriver; }
            set { _chromedriver = value; }
        }
    }

    /// <summary>
    /// Each entry pairs a platform name with the download URL for that platform.
    /// </summary>
    public class Item
    {
        private string _platform;
        private string _url;
        [JsonProperty("platform")]
        public string Platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
        [JsonProperty("url")]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
    }
}
