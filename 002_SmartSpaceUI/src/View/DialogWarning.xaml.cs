using System.Windows;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Warns that the part interval is small. Continue closes with true, Change value (the cancel
    /// button) with false.
    /// </summary>
    public partial class DialogWarning : Window
    {
        public DialogWarning()
        {
            InitializeComponent();
        }

        private void OnContinue(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
