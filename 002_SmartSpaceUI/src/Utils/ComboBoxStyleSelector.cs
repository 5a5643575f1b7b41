/*
 * Chooses the data template for a combo box entry. When the presenter's templated parent is the
 * ComboBox itself, the entry is the closed selection box and gets the header template; otherwise
 * it is a drop-down item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace SmartSpaceUI.Utils
{
    public class ComboBoxStyleSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            ContentPresenter presenter = (ContentPresenter)container;
            String resourceName =
            (presenter.TemplatedParent is ComboBox)
                ? "ComboBoxProfileHeader"
                : "ComboBoxProfileItem"
            ;
            return (DataTemplate)presenter.FindResource(resourceName);
        }
    }
}
