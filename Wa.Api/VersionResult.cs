/*
 * Plain pair of a version string and a download link, both null until they are assigned.
 */
using System;

namespace Wa.Api
{
    public class VersionResult
    {
        private string _version;
        private string _downloadLink;
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string DownloadLink
        {
            get { return _downloadLink; }
            set { _downloadLink = value; }
        }
    }
}
