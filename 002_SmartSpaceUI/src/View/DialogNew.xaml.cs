using System.Windows;
using System.Windows.Controls;
using SmartSpaceUI.ViewModel;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Asks for a new profile name. OK closes with true only for a name without error that
    /// OnBeforeOK accepts; Cancel (the cancel button) closes with false.
    /// </summary>
    public partial class DialogNew : Window
    {
        public DialogNew()
        {
            InitializeComponent();
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            errorText.Text = Validation.GetHasError(nameBox) ? (string)Validation.GetErrors(nameBox)[0].ErrorContent : null;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            DialogNewViewModel viewModel = (DialogNewViewModel)DataContext;
            if (viewModel["Name"] == null && viewModel.OnBeforeOK())
                DialogResult = true;
        }
    }
}
