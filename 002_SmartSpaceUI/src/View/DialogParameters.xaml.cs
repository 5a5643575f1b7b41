using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SmartSpaceUI.Utils;
using SmartSpaceUI.ViewModel;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Nesting settings and profiles (DialogParametersViewModel).
    /// </summary>
    public partial class DialogParameters : Window
    {
        public DialogParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by ModuleController when the view model asks this window to close.
        /// </summary>
        public bool RequestCloseFromViewModel { get; set; }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DialogParametersViewModel viewModel = e.NewValue as DialogParametersViewModel;
            if (viewModel != null)
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        /// <summary>
        /// A vetoed run sets IsPartIntervalFocused; the flag is cleared once the box has focus, so the
        /// next veto moves the focus again.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DialogParametersViewModel viewModel = (DialogParametersViewModel)sender;
            if (e.PropertyName == "IsPartIntervalFocused" && viewModel.IsPartIntervalFocused)
            {
                partIntervalBox.Focus();
                viewModel.IsPartIntervalFocused = false;
            }
        }

        /// <summary>
        /// Shows the view model's message on the box that has the error.
        /// </summary>
        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            Control box = (Control)e.OriginalSource;
            box.ToolTip = Validation.GetHasError(box) ? Validation.GetErrors(box)[0].ErrorContent : null;
        }

        /// <summary>
        /// Click runs before the button's command, so DoRun sees a binding error in any box.
        /// </summary>
        private void OnRunClick(object sender, RoutedEventArgs e)
        {
            ((DialogParametersViewModel)DataContext).IsValid = UIValidator.IsValid(this);
        }

        /// <summary>
        /// A close by the title-bar button is refused and runs Cancel instead, so that the host hears
        /// of it; Cancel then asks for the close through the view model. The command runs after this
        /// close, since WPF forbids Close() while a window is closing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!RequestCloseFromViewModel)
            {
                e.Cancel = true;
                Dispatcher.BeginInvoke(new Action(() => ((DialogParametersViewModel)DataContext).CommandCancel.Execute(null)));
            }
        }
    }
}
