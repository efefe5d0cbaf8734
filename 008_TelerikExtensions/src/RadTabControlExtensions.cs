/*
 * Preloads every tab of a RadTabControl by selecting each one in turn so its content is built,
 * then restores the original selection. Setting the attached Preload property to true starts this
 * once the control is loaded and visible, waiting on Loaded and then IsVisibleChanged as needed.
 * While it runs, the read-only Loading and LoadProgress attached properties report its state for
 * the UI to bind to. Setting Preload back to false does nothing.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace TelerikExtensions
{
    public class RadTabControlExtensions : DependencyObject
    {
        public static readonly DependencyProperty PreloadProperty = DependencyProperty.RegisterAttached("Preload", typeof(bool), typeof(RadTabControlExtensions),
            new FrameworkPropertyMetadata(false, OnPreloadPropertyChanged));

        /// <summary>
        /// Read-only through the key, so only this class can write progress, via SetLoadProgress.
        /// </summary>
        private static readonly DependencyPropertyKey LoadProgressPropertyKey = DependencyProperty.RegisterReadOnly("LoadProgress", typeof(int), typeof(RadTabControlExtensions),
            new PropertyMetadata(0));

        public static readonly DependencyProperty LoadProgressProperty = LoadProgressPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LoadingPropertyKey = DependencyProperty.RegisterReadOnly("Loading", typeof(bool), typeof(RadTabControlExtensions),
            new PropertyMetadata(false));

        public static readonly DependencyProperty LoadingProperty = LoadingPropertyKey.DependencyProperty;

        private static void OnPreloadPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadTabControl tabControl = d as RadTabControl;
            if ((bool)e.NewValue)
            { 
                // A control that is already loaded will not raise Loaded again, so preloading
                // starts right away.
                if (tabControl.IsLoaded) 
                {
                    PreloadTabs(tabControl);
                }
                else
                {
                    tabControl.Loaded += OnLoaded;
                }
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            RadTabControl tabControl = sender as RadTabControl;
            // Handlers detach themselves, so the preload runs once per subscription.
            tabControl.Loaded -= OnLoaded;

            if (tabControl.IsVisible)
            {
                PreloadTabs(tabControl);
            }
            else
            {
                tabControl.IsVisibleChanged += OnIsVisibleChanged;
            }
        }

        private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as RadTabControl).IsVisibleChanged -= OnIsVisibleChanged;
            PreloadTabs(sender as RadTabControl);
        }

        public static async void PreloadTabs(RadTabControl tabControl)
        {
            // Selection bindings are saved and cleared so that stepping through the tabs does not
            // push each temporary selection to bound sources; they are put back afterwards.
            Binding selectedItemBinding = BindingOperations.GetBinding(tabControl, Selector.SelectedItemProperty);
            Binding selectedIndexBinding = BindingOperations.GetBinding(tabControl, Selector.SelectedIndexProperty);
            Binding selectedValueBinding = BindingOperations.GetBinding(tabControl, Selector.SelectedValueProperty);
            BindingOperations.ClearBinding(tabControl, Selector.SelectedItemProperty);
            BindingOperations.ClearBinding(tabControl, Selector.SelectedIndexProperty);
            BindingOperations.ClearBinding(tabControl, Selector.SelectedValueProperty);

            int index = tabControl.SelectedIndex;
            int count = tabControl.Items.Count;
            // The control is made transparent so the stepping through tabs is not visible.
            tabControl.Opacity = 0d;

            SetLoading(tabControl, true);
            SetLoadProgress(tabControl, 0);
            for (int i = 0; i < count; i++)
            {
                // Each step is queued at Background priority and awaited, so rendering and input
                // are processed between steps, and the lambda runs before i advances.
                await tabControl.Dispatcher.InvokeAsync(() =>
                {
                    tabControl.SelectedIndex++;
                    // Forces layout so the newly selected tab's content is created during this
                    // step.
                    tabControl.UpdateLayout();

                    // With four tabs, progress reads 0, 25, 50 and 75 here, and 100 is set only
                    // after the loop; with no tabs, the loop is skipped.
                    SetLoadProgress(tabControl, i * 100 / count);
                }, DispatcherPriority.Background);
            }

            tabControl.Opacity = 1d;
            // The saved index is restored while the bindings are still cleared, so this change is
            // not pushed to their sources.
            tabControl.SelectedIndex = index;

            if (selectedItemBinding != null)
            {
                BindingOperations.SetBinding(tabControl, Selector.SelectedItemProperty, selectedItemBinding);
            }

            if (selectedIndexBinding != null)
            {
                BindingOperations.SetBinding(tabControl, Selector.SelectedIndexProperty, selectedIndexBinding);
            }

            if (selectedValueBinding != null)
            {
                BindingOperations.SetBinding(tabControl, Selector.SelectedValueProperty, selectedValueBinding);
            }

            SetLoadProgress(tabControl, 100);
            SetLoading(tabControl, false);
        }

        public static bool GetPreload(RadTabControl target)
        {
            return (bool)target.GetValue(PreloadProperty);
        }

        public static void SetPreload(RadTabControl target, bool value)
        {
            target.SetValue(PreloadProperty, value);
        }

        public static int GetLoadProgress(RadTabControl target)
        {
            return (int)target.GetValue(LoadProgressProperty);
        }

        private static void SetLoadProgress(RadTabControl target, int value)
        {
            target.SetValue(LoadProgressPropertyKey, value);
        }

        public static bool GetLoading(RadTabControl target)
        {
            return (bool)target.GetValue(LoadingProperty);
        }

        private static void SetLoading(RadTabControl target, bool value)
        {
            target.SetValue(LoadingPropertyKey, value);
        }
    }
}
