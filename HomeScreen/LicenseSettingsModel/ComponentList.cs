/*
 * Bindable row for one licence component, holding its id, name and checkbox state; each setter
 * raises PropertyChanged under the property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace HomeScreen.LicenseSettingsModel
{
    /// <summary>
    /// Component ids of the licence; component 1 is the base (wired) licence.
    /// </summary>
    public enum ComponentID
    {
        Wired = 1
    }

    public class ComponentList : INotifyPropertyChanged
    {
        private int _ComponentId;

        public int ComponentId
        {
            get { return _ComponentId; }
            set { _ComponentId = value; OnPropertyChanged("ComponentId"); }
        }
        private string _ComponentName;

        public string ComponentName
        {
            get { return _ComponentName; }
            set { _ComponentName = value; OnPropertyChanged("ComponentName"); }
        }
        private bool _IsChecked;

        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        private bool _IsEnabled;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Every row starts checked, and only the Wired component (id 1) is disabled: id 1 gets
        /// IsEnabled false while, say, id 5 gets true. LicenseSettingModel then overwrites
        /// IsChecked from the licence.
        /// </summary>
        public ComponentList(int id, string name)
        {
            ComponentId = id;
            ComponentName = name;
            IsEnabled = !(id == (int)ComponentID.Wired);
            IsChecked = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters pass names explicitly, so the CallerMemberName default applies only to calls
        /// that omit the argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
