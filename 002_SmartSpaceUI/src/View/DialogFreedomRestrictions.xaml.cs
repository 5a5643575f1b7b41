using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SmartSpaceUI.ViewModel;

namespace SmartSpaceUI.View
{
    /// <summary>
    /// Per-part freedom settings (DialogFreedomRestrictionsViewModel).
    /// </summary>
    public partial class DialogFreedomRestrictions : Window
    {
        public DialogFreedomRestrictions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by ModuleController when the view model asks this window to close.
        /// </summary>
        public bool RequestCloseFromViewModel { get; set; }

        /// <summary>
        /// Shows or hides the Selected column, the freedom and angle columns, and the enlarged-interval
        /// column.
        /// </summary>
        public void SetColumnsVisibility(bool i_show_selection_column, bool i_specify_freedom, bool i_specify_enlarged)
        {
            columnSelected.Visibility = i_show_selection_column ? Visibility.Visible : Visibility.Collapsed;
            columnFreedom.Visibility = i_specify_freedom ? Visibility.Visible : Visibility.Collapsed;
            columnAngle.Visibility = columnFreedom.Visibility;
            columnEnlarged.Visibility = i_specify_enlarged ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Grid columns do not inherit the DataContext, so the group column takes its visibility here.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DialogFreedomRestrictionsViewModel viewModel = e.NewValue as DialogFreedomRestrictionsViewModel;
            if (viewModel != null)
                columnGroup.Visibility = viewModel.IsEnabledGroups;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((DialogFreedomRestrictionsViewModel)DataContext).SelectionChangedCommand.Execute(partsGrid.SelectedItems);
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
                Dispatcher.BeginInvoke(new Action(() => ((DialogFreedomRestrictionsViewModel)DataContext).CommandCancel.Execute(null)));
            }
        }
    }
}
