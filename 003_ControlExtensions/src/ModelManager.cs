/*
 * Attached flag that acts only when it changes to true. It then scans the element's current
 * validation errors once. For each error that comes from a Selector's SelectedItem binding, it
 * selects the first item of that selector's ItemsSource. Setting the flag to false does nothing,
 * and errors that appear later are not handled unless the flag goes false and then true again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ControlExtensions
{
    public class ModelManager : DependencyObject
    {
        public static readonly DependencyProperty VerifyForErrorsProperty = DependencyProperty.RegisterAttached
            (
            "VerifyForErrors",
            typeof(bool),
            typeof(ModelManager),
            new PropertyMetadata(false, OnVerifyForErrorsChanged)
            );

        private static void OnVerifyForErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue))
            {
                // A copy is enumerated, because setting the value revalidates the binding and
                // removes its error from the live collection.
                foreach (var error in Validation.GetErrors(d).ToList())
                {
                    var bindingInError = error.BindingInError as System.Windows.Data.BindingExpression;
                    var selectorTarget = bindingInError.Target as Selector;
                    if (selectorTarget != null)
                    {
                        // Other bound properties of the selector, such as SelectedValue, are left
                        // as they are.
                        if (bindingInError.TargetProperty == Selector.SelectedItemProperty)
                        {
                            // First needs at least one item, so an empty or unset ItemsSource
                            // throws here. For ItemsSource {A, B, C}, the selection becomes A.
                            var firstItem = (selectorTarget.ItemsSource).OfType<object>().First();
                            selectorTarget.SetValue(bindingInError.TargetProperty, firstItem);
                        }
                    }
                }
            }
        }

        public static bool GetVerifyForErrors(DependencyObject target)
        {
            return (bool)target.GetValue(VerifyForErrorsProperty);
        }
        public static void SetVerifyForErrors(DependencyObject target, bool value)
        {
            target.SetValue(VerifyForErrorsProperty, value);
        }
    }
}
