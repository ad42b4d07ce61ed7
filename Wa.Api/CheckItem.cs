/*
 * Holds the result of an update check: whether an update applies, a message, and a version string.
 */
namespace Wa.Api
{
    public class CheckItem
    {
        private bool _isUpdate;
        private string _message;
        private string _version;
        public bool IsUpdate
        {
            get
            {
                return _isUpdate;
            }
            set
            {
                _isUpdate = value;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        /// <summary>
        /// Only IsUpdate gets an explicit start value; Message and Version stay null until they are
        /// assigned.
        /// </summary>
        public CheckItem()
        {
            IsUpdate = false;
        }

    }
}
