namespace BusinessTeir.Framework.BusinessTier.Facade
{
    /// <summary>
    /// <p>Title: SystemDrivers</p>
    /// <p>Description: This POJO contains base information for the all business operation.</p>
    /// These data contained for all business operation whether administration or normal operation
    /// </summary>
    public class SystemDrivers
    {
        // IP Address
        private string _ipAddress;

        // Part of system, Only for Administrator
        private bool _isAdmin;

        // Normal User
        private bool _isUser;

        /// <summary>
        /// isAdmin and isUser are stored separately, and nothing prevents both or neither being
        /// set.
        /// </summary>
        public SystemDrivers(string ipAddress, bool isAdmin, bool isUser)
        {
            _ipAddress = ipAddress;
            _isAdmin = isAdmin;
            _isUser = isUser;
        }

        /// <summary>
        /// A public setter lets any holder replace the recorded address after construction.
        /// </summary>
        public string ipAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }

        public bool isAdmin
        {
            get
            {
                return _isAdmin;
            }
            set
            {
                _isAdmin = value;
            }
        }

        public bool isUser
        {
            get
            {
                return _isUser;
            }
            set
            {
                _isUser = value;
            }
        }
    }
}
