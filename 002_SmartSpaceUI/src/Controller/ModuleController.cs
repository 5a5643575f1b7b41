/*
 * Static entry points open the WPF dialogs and message boxes of this UI for a host that passes a
 * native window handle as the parent. InitializeUI must run first: it fixes the UI culture and the
 * IsEOSpace flag, which UpdateTitleAndIconForEOSpace reads for most dialogs. The parameters,
 * progress and freedom-restriction dialogs are modeless. Each one's view model is kept in a static
 * field from Show until its window closes, so RequestCancellAll can cancel whatever is still open.
 * The other dialogs block until the user answers.
 */
using System;
using SmartSpaceUI;
using System.Threading;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using SmartSpaceUI.ViewModel;
using Microsoft.Win32;
using System.IO;
using SmartSpaceUI.View;

namespace SmartSpaceUI.Controller
{
    public class ModuleController
    {
        /// <summary>
        /// View model of the open modeless parameters dialog, or null. It is set just after Show
        /// and cleared by the window's Closed handler, and only the latest dialog of each kind is
        /// held. The next two fields work the same way for their dialogs.
        /// </summary>
        private static DialogParametersViewModel g_vm_parameters = null;
        private static DialogFreedomRestrictionsViewModel g_vm_freedom = null;
        private static DialogProgressViewModel g_vm_progress = null;
        /// <summary>
        /// Set by InitializeUI and read through IsEOSpace.
        /// </summary>
        private static bool g_is_eospace = false;

        #region Common methods
        /// <summary>
        /// Sets the thread's UI culture, which resource lookups use. It takes the registry value
        /// named language under the current user's settings key if there is one, and otherwise the
        /// argument. A missing key, an empty value, a non-string value or an unknown culture name
        /// in the registry is swallowed, and the argument stays in use. An invalid argument,
        /// however, makes the CultureInfo constructor at the end throw, uncaught. Always returns
        /// true.
        /// </summary>
        public static bool InitializeUI(string language, bool i_is_eospace)
        {
            g_is_eospace = i_is_eospace;

            // Check if the user has a specific interface language in their registry that overrules the standard language.
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Nordeno\MagicsV"))
                {
                    if (key != null)
                    {
                        // A non-string value makes this cast throw, and the catch below handles
                        // it.
                        string regLanguage = (string)key.GetValue("language");
                        if (!string.IsNullOrEmpty(regLanguage))
                        {
                            // An invalid culture name throws here, so the argument stays in use.
                            language = new CultureInfo(regLanguage).Name;
                        }
                    }
                }
            }
            catch (Exception)
            {} //invalid registry content, ignore this.

            // Only the calling thread is changed, so dialogs must be opened on this thread to show
            // the chosen language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            return true;
        }

        public static bool IsEOSpace
        {
            get { return g_is_eospace; }
        }

        public static void UpdateTitleAndIconForEOSpace(Window i_window)
        {
            // Replaces the whole title with the caption resource, so callers must add any suffix
            // afterwards. An icon that fails to load is ignored, and the window keeps its current
            // icon.
            if (IsEOSpace)
            {
                i_window.Title = Properties.Resources.EOSPACE_CAPTION;
                try
                {
                    // Pack URI for an icon compiled into this assembly as a resource.
                    Uri icoFileUri = new Uri("pack://application:,,,/SmartSpaceUI;component/Images/briraria3.ico");
                    i_window.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(icoFileUri);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Appends the machine name. For example, title "T" with machine "M1" gives "T - M1". An
        /// empty name leaves the title unchanged, and a null name throws.
        /// </summary>
        private static void _UpdateMachineTitle(Window i_window, String i_machine)
        {
            if (i_machine.Length > 0)
            {
                i_window.Title += " - " + i_machine;
            }
        }

        /// <summary>
        /// Cancels each tracked modeless dialog through its view model's cancel command. The work
        /// is queued on a DispatcherTimer of the calling thread, so it runs on a later dispatcher
        /// pass rather than inside the caller.
        /// </summary>
        public static void RequestCancellAll()
        {
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            // The single-argument constructor counts ticks, so 200 ticks is 20 microseconds and
            // the tick fires as soon as the dispatcher gets to it.
            timer.Interval = new TimeSpan(200);
            timer.Tick += (d, e) =>
            {
                // A field is null when its dialog is not open, because the Closed handlers clear
                // it.
                if (g_vm_parameters != null)
                {
                    g_vm_parameters.CommandCancel.Execute(null);
                }
                if (g_vm_freedom != null)
                {
                    g_vm_freedom.CommandCancel.Execute(null);
                }
                if (g_vm_progress != null)
                {
                    g_vm_progress.CancelCommand.Execute(null);
                }

                // Stopping inside the first tick makes this a one-shot callback.
                timer.Stop();
            };

            timer.Start();
        }


        #endregion

        #region Dialogs
        /// <summary>
        /// Open the parameter dialog for orientation and profile settings
        /// </summary>
        public static bool ShowParametersDialog(IntPtr ih_wnd_parent, DialogParametersViewModel i_view_model)
        {
            DialogParameters dialog = new DialogParameters();
            UpdateTitleAndIconForEOSpace(dialog);
            // Giving the WPF window a native owner handle keeps it above the host window and
            // minimizes it along with that window.
            WindowInteropHelper helper = new WindowInteropHelper(dialog);
            helper.Owner = ih_wnd_parent;
            
            dialog.DataContext = i_view_model;
            // Runs when the view model is about to start a run, and a false result reports that
            // the user cancelled. The warning appears when PartInterval is below 4.0 in mm units,
            // or below 0.16 otherwise. For example, 3.5 in mm asks the user, while 5.0 does not.
            DialogParametersViewModel.BeforeRunHandler newBeforeRunHandler = (DialogParametersViewModel sender) =>
                {
                    // Show a warning if the part interval is onusually small and this warning has not been disabled.
                    if (sender.IsShowPartIntervalWarning)
                    {
                        if ((SmartSpaceUI.Data.Units.Instance.IsUnitsMM && (sender.PartInterval < 4.0)) ||
                            ((!SmartSpaceUI.Data.Units.Instance.IsUnitsMM) && (sender.PartInterval < 0.16)))
                        {
                            if (!ShowWarningPartInterval(sender, dialog))
                            {
                                return false; // canceled by the user.
                            }
                        }
                    }
                    return true;
                };
            i_view_model.OnBeforeRun += newBeforeRunHandler;
            // Declared as null first so the lambda can refer to itself and unsubscribe on its
            // first call. The flag is set before Close, so the window can tell this close apart
            // from one the user started.
            EventHandler closeRequestHandler = null;
            closeRequestHandler = (d, e) => 
                {
                    dialog.RequestCloseFromViewModel = true;
                    i_view_model.RequestClose -= closeRequestHandler;
                    dialog.Close();
                };
            i_view_model.RequestClose += closeRequestHandler;
            // Fills the rotation freedom list before the dialog is displayed.
            i_view_model.UpdateRotationFreedomCollection();

            dialog.Show();
            // Stored only after Show, so RequestCancellAll sees it once the window exists. Closed
            // clears it again.
            g_vm_parameters = i_view_model;
            dialog.Closed += (d, e) =>
                {
                    g_vm_parameters = null;
                };
            return false; // Magics expects a parameter, but we don't have one (default value of w_result is 0 = not OK)
        }

        /// <summary>
        /// Open the progress dialog, to monitor the SmartSpace calculation 
        /// </summary>
        /// <returns>True for OK, false for cancel</returns>
        public static bool ShowProgressDialog(IntPtr ih_wnd_parent, DialogProgressViewModel i_view_model)
        {
            DialogProgress progress = new DialogProgress();
            UpdateTitleAndIconForEOSpace(progress);
            // Called after the EOSpace update, which replaces the title, so the machine suffix
            // survives.
            _UpdateMachineTitle(progress, i_view_model.MachineName);
            WindowInteropHelper helper = new WindowInteropHelper(progress);
            helper.Owner = ih_wnd_parent;
            EventHandler closeHandler = null;
            closeHandler = (d, e) =>
                {
                    progress.RequestCloseFromViewModel = true;
                    i_view_model.RequestClose -= closeHandler;
                    progress.Close();
                };
            i_view_model.RequestClose += closeHandler;

            progress.DataContext = i_view_model;
            progress.Show();
            g_vm_progress = i_view_model;
            progress.Closed += (d, e) =>
                {
                    g_vm_progress = null;
                };

            // Returns true as soon as the modeless window is shown.
            return true;
        }

        public static bool ShowFreedomRestrictionsDialog(IntPtr ih_wnd_parent, DialogFreedomRestrictionsViewModel i_view_model, bool i_show_selection_column, bool i_specify_freedom, bool i_specify_enlarged)
        {
            DialogFreedomRestrictions dialog = new DialogFreedomRestrictions();
            UpdateTitleAndIconForEOSpace(dialog);
            WindowInteropHelper helper = new WindowInteropHelper(dialog);
            helper.Owner = ih_wnd_parent;
            // The column layout comes from the three flags and is set before the window appears.
            dialog.SetColumnsVisibility (i_show_selection_column, i_specify_freedom, i_specify_enlarged);
            EventHandler closeHandler = null;
            closeHandler = (d, e) =>
            {
                dialog.RequestCloseFromViewModel = true;
                i_view_model.RequestClose -= closeHandler;
                dialog.Close();
            };
            i_view_model.RequestClose += closeHandler;
            dialog.DataContext = i_view_model;

            dialog.Show();
            g_vm_freedom = i_view_model;
            dialog.Closed += (d, e) =>
            {
                g_vm_freedom = null;
            };

            return true;
        }


        /// <summary>
        /// A dialog to enter a name for a new profile.
        /// </summary>
        public static bool ShowNewProfileDialog(IntPtr ih_wnd_parent, DialogNewViewModel i_view_model)
        {
            DialogNew dialog = new DialogNew();
            UpdateTitleAndIconForEOSpace(dialog);
            WindowInteropHelper helper = new WindowInteropHelper(dialog);
            helper.Owner = ih_wnd_parent;
            dialog.DataContext = i_view_model;

            // ShowDialog blocks until the window closes, and ?? false turns a null result into
            // false.
            return dialog.ShowDialog() ?? false;
        }

        /// <summary>
        /// Displayes a warning that the interlocking test has failed.
        /// </summary>
        /// <returns>True is the user does not want to see this warning again, or false otherwise.</returns>
        public static bool ShowInterlockingTestFailedDialog(IntPtr ih_wnd_parent)
        {
            DialogInterlockingTestResults dialog = new DialogInterlockingTestResults();
            UpdateTitleAndIconForEOSpace(dialog);
            WindowInteropHelper helper = new WindowInteropHelper(dialog);
            helper.Owner = ih_wnd_parent;
            return dialog.ShowDialog() ?? false;
        }

        public static bool ShowSubnesterInterlockingDialog(IntPtr ih_wnd_parent)
        {
            // Reuses the interlocking results window with a different caption on button1. Unlike
            // the other dialogs, it gets no EOSpace title or icon.
            DialogInterlockingTestResults dialog = new DialogInterlockingTestResults();
            WindowInteropHelper helper = new WindowInteropHelper(dialog);
            helper.Owner = ih_wnd_parent;
            dialog.button1.Content = Properties.Resources.BUTTON_CAPTION_IDENTIFY_INTERLOCKING;
            return dialog.ShowDialog() ?? false;
        }

        /// <summary>
        /// An editing profile is about to be loaded that was already defined earlier.
        /// </summary>
        public static bool ShowWarningProfileAlreadyExist(IntPtr ih_wnd_parent, string i_profile)
        {
            // Replace fills only the literal {0}, so other braces in the resource text are left as
            // they are, where string.Format would try to parse them.
            string text = Properties.Resources.WARNING_TEXT_PROFILE_ALREADY_EXISTS.Replace("{0}", i_profile);
            string caption = Properties.Resources.WARNING_CAPTION_PROFILE_ALREADY_EXISTS;
            // Only Yes returns true, and No returns false.
            return MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Asks about a small part interval. The box is owned by the parameters window, so it stays
        /// on top of it. OK returns true, and if the never-ask box is checked the view model's
        /// warning flag is cleared, so the BeforeRun check skips later warnings. An indeterminate
        /// box leaves the flag unchanged, and any other close returns false.
        /// </summary>
        public static bool ShowWarningPartInterval(DialogParametersViewModel sender, Window owner)
        {
            DialogWarning dialog = new DialogWarning();
            dialog.Owner = owner;
            bool? result = dialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                if (dialog.chkboxNeverAsk.IsChecked.HasValue)
                {
                    sender.IsShowPartIntervalWarning = !dialog.chkboxNeverAsk.IsChecked.Value;
                }
                return true;
            }
            return false;
        }

        public static void ShowErrorNoPartsDialog(IntPtr ih_wnd_parent)
        {
            string text = Properties.Resources.ERROR_TEXT_NO_PARTS;
            string caption = Properties.Resources.ERROR_CAPTION_NO_PARTS;
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void ShowErrorInvalidLayerThickness(IntPtr ih_wnd_parent)
        {
            string text = Properties.Resources.ERROR_TEXT_INVALID_LAYER_THICKNESS;
            string caption = Properties.Resources.ERROR_CAPTION_INVALID_LAYER_THICKNESS;
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        #endregion
    }
}
