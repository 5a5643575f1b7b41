#region

using System.ComponentModel;
using System.IO;
using SmartSpaceUI.Properties;

#endregion

namespace SmartSpaceUI.ViewModel
{
    /// <summary>
    ///     Describes a view model for a "create new profile" dialog.
    /// </summary>
    public class DialogNewViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields

        //! Name of the new profile.
        private string _name;
        #endregion

        #region Delegates, events

        /// <summary>
        ///     Describes a handler that is called before the user clicks the OK button.
        /// </summary>
        /// <param name="profile">Profile name</param>
        /// <returns>false if the user input is invalid and profile cannot be created</returns>
        public delegate bool BeforeOKHandler(string profile);

        /// <summary>
        ///     Event that is raised before the user clicks the OK button.
        ///     This can be used for validating user input. If the input is invalid, then false should be returned.
        /// </summary>
        public event BeforeOKHandler BeforeOKEvent;
        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // The change notification makes the binding query the indexer again, so validation
                // follows every edit.
                RaisePropertyChanged("Name");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Called when the user clicks OK.
        /// </summary>
        /// <returns>true if the input was valid</returns>
        public bool OnBeforeOK()
        {
            // With no subscribers the name is accepted. With several, a multicast Invoke returns
            // only the last handler's result, so earlier handlers cannot reject alone.
            return BeforeOKEvent == null || BeforeOKEvent.Invoke(Name);
        }
        #endregion

        #region Implementation of IDataErrorInfo

        public string Error
        {
            // Null means no object-level error; all validation is per property through the
            // indexer.
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                // Null means the property is valid; any other name passed in always gets null.
                string result = null;

                if (name == "Name")
                {
                    if (string.IsNullOrEmpty(Name))
                    {
                        result = "Specify a profile name";
                    }
                    // Forbidden file-name characters are checked before the wider invalid-path
                    // set, so their more specific message wins when both match.
                    else if (Name.IndexOfAny("\\/:*?\"<>|".ToCharArray()) != -1)
                    {
                        result = Resources.ERROR_PROFILE_NAME_INVALID_SYMBOLS + ": \\ / : * ? \" < > | ";
                    }
                    else if (Name.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                    {
                        result = Resources.ERROR_PROFILE_NAME_INVALID;
                    }
                    else if (Name == Resources.DEFAULT_PROFILE_NAME)
                    {
                        result = Resources.ERROR_REPLACE_DEFAULT_PROFILE;
                    }
                }
                return result;
            }
        }
        #endregion
    }
}
