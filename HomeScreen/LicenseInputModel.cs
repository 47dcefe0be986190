/*
 * Holds the license server input for the licensing screen. The constructor fills each field from
 * the saved user settings or a default, ValidateInput reports the first missing value through
 * ErrorMessage, and SaveInput writes the values to RunTimeSettings and also to UserSettings when
 * IsRememberMe is set. Host name and server address are kept as alternatives: a null ServerAddress
 * means the host name is used.
 */
using NetSimControlLibrary;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace HomeScreen
{
    public class LicenseInputModel : INotifyPropertyChanged
    {
        public string VersionNumber { get; set; }
        public string VersionName { get; set; }

        private string _PortNumber;
        public string PortNumber
        {
            get
            {
                return _PortNumber;
            }
            set
            {
                _PortNumber = value;
                OnPropertyChanged("PortNumber");
            }
        }

        private string _ErrorMessage;
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }

            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        private string _HostName;
        public string HostName
        {
            get
            {
                return _HostName;
            }

            set
            {
                _HostName = value;
                OnPropertyChanged("HostName");
            }
        }

        /// <summary>
        /// Plain property with no change notification; null here means the host name is used, and
        /// SaveInput relies on this.
        /// </summary>
        public string ServerAddress { get; set; }
        private bool _IsRememberMe;
        public bool IsRememberMe
        {
            get
            {
                return _IsRememberMe;
            }

            set
            {
                _IsRememberMe = value;
                OnPropertyChanged("IsRememberMe");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public LicenseInputModel()
        {
            // A saved value v gives "Version " followed by v; without one the text stays empty.
            VersionNumber = UserSettings.CheckAndGet("FullVersionNumber", out string v) ? @"Version " + v : "";
            VersionName = UserSettings.Get("LongVersionType");
            ServerAddress = UserSettings.CheckAndGet(UserSettingsKey.LicenseServerKey, out string s) ? s : "";
            // The port falls back to NetSimConstant.DefaultLicensePort when none has been saved.
            PortNumber = UserSettings.CheckAndGet(UserSettingsKey.LicensePortKey, out string p) ? p : NetSimConstant.DefaultLicensePort;
            HostName = UserSettings.CheckAndGet(UserSettingsKey.LicenseHostKey, out string h) ? h : "";
            ErrorMessage = "";
            IsRememberMe = true;
        }
        /// <summary>
        /// Returns the fields to their defaults; saved settings are not changed.
        /// </summary>
        public void Reset()
        {
            PortNumber = NetSimConstant.DefaultLicensePort;
            HostName = "";
            ServerAddress = "";
            ErrorMessage = "";
            IsRememberMe = true;
        }
        public bool ValidateInput()
        {
            // Fails only when there is no server address and the host name is empty; the formats
            // of the values are not checked.
            if ((ServerAddress == null) && (HostName == ""))
            {
                ErrorMessage = "Please enter server IP address/host name (or) choose Netsim license file (.lic extension)";
                return false;
            }
            else if (PortNumber == "")
            {
                ErrorMessage = "Please enter port number";
                return false;
            }
            return true;
        }
        public void SaveInput()
        {
            // Only one of host name or server address is kept, and the other key is removed from
            // both stores so a stale value is not used alongside it.
            if (ServerAddress == null)
            {
                RunTimeSettings.Add("LicenseHostName", HostName, true);
                RunTimeSettings.Remove("LicenseServerAddress", out object obj);
                if (IsRememberMe)
                {
                    UserSettings.Add("LicenseHostName", HostName, true);
                    UserSettings.Remove("LicenseServerAddress");
                }
            }
            else
            {
                RunTimeSettings.Add("LicenseServerAddress", ServerAddress, true);
                RunTimeSettings.Remove("LicenseHostName", out object obj);
                if (IsRememberMe)
                {
                    UserSettings.Add("LicenseServerAddress", ServerAddress, true);
                    UserSettings.Remove("LicenseHostName");
                }
            }
            // The port is stored whichever option was chosen, and kept in UserSettings only when
            // IsRememberMe is set.
            RunTimeSettings.Add("LicensePortNumber", PortNumber, true);
            if (IsRememberMe)
            {
                UserSettings.Add("LicensePortNumber", PortNumber, true);
            }
        }
    }
}
