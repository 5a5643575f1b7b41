using System;
using System.ComponentModel;
using System.Windows;
using SmartSpaceUI.ViewModel;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Shows the progress of a nesting run (DialogProgressViewModel).
    /// </summary>
    public partial class DialogProgress : Window
    {
        public DialogProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by ModuleController when the view model asks this window to close.
        /// </summary>
        public bool RequestCloseFromViewModel { get; set; }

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
                Dispatcher.BeginInvoke(new Action(() => ((DialogProgressViewModel)DataContext).CancelCommand.Execute(null)));
            }
        }
    }
}
