/*
 * Walks the logical tree below a control to decide whether every bound input is free of validation
 * errors. It first pushes each text box's text to its source so that the current input is
 * validated. A control with an error returns false for its branch, and an erroneous text box also
 * takes focus with its text selected. On the way back up, expanders holding an error are opened
 * and tab controls switch to the child that contains it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SmartSpaceUI.Utils
{
    static public class UIValidator
    {
        public static Boolean IsValid(DependencyObject parent)
        {
            // Children that are not DependencyObjects arrive here as null and count as valid.
            if (parent == null)
                return true;

            Boolean isValid = true;

            // Validate all the bindings on the parent
           // (if it's a textbox, update its
            //bindings so it can be validated. Otherwise,
            //clicking some other control, 
            //skipping the validation on exit behavior)
            if (parent is System.Windows.Controls.TextBox)
            {
                BindingExpression textBinding = (parent as System.Windows.Controls.TextBox).GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                if (textBinding != null)
                    textBinding.UpdateSource();
            }

            if (System.Windows.Controls.Validation.GetHasError(parent))
            {
                if (parent is System.Windows.Controls.TextBox)
                {
                    (parent as System.Windows.Controls.TextBox).Focus();
                    (parent as System.Windows.Controls.TextBox).SelectAll();
                }

                return false;
            }
            // Validate all the bindings on the childrenBind
            foreach (Object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (!IsValid(child as DependencyObject))
                {
                    isValid = false;

                    if (parent is System.Windows.Controls.Expander)
                    {
                        (parent as System.Windows.Controls.Expander).IsExpanded = true;
                    }
                    else if (parent is System.Windows.Controls.TabControl)
                    {
                        if ((parent as System.Windows.Controls.TabControl).SelectedItem != child)
                        {
                            (parent as System.Windows.Controls.TabControl).SelectedItem = child;
                        }
                    }
                }
            }

            return isValid;
        }
    }
}
