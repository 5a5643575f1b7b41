using System.Windows;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Reports interlocking. button1 closes with true, Close (the cancel button) with false.
    /// </summary>
    public partial class DialogInterlockingTestResults : Window
    {
        public DialogInterlockingTestResults()
        {
            InitializeComponent();
        }

        private void OnButton1(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
