/*
 * Base class for view models: RaisePropertyChanged first calls the overridable OnPropertyChanged
 * hook, then raises PropertyChanged if any handler is attached.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace SmartSpaceUI.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method run only in builds that define
        /// DEBUG; there, a name matching no property of the object triggers Debug.Fail.
        /// </summary>
        [Conditional("DEBUG")]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                Debug.Fail(string.Concat("Invalid property name: ", propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(name);
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        protected virtual void OnPropertyChanged(string name)
        {
        }
    }
}
