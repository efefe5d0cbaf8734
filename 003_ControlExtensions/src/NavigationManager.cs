/*
 * Gives a Telerik RadTabControl back and forward navigation between its tabs. The static
 * constructor registers class-level bindings for the BrowseBack and BrowseForward commands on
 * every RadTabControl. That constructor runs the first time this type is used, such as when markup
 * reads IsEnabledProperty. Each command moves SelectedIndex to the nearest visible, enabled tab in
 * its direction, and it is disabled when no such tab exists.
 */
using System.Windows;
using System.Windows.Input;

namespace ControlExtensions
{
    public static class NavigationManager
    {
        /// <summary>
        /// Inherits down the element tree, but no handler in this file reads it, so the command
        /// bindings apply whether or not it is set.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty;

        static NavigationManager()
        {
            IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(NavigationManager),
                 new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

            CommandManager.RegisterClassCommandBinding(typeof(Telerik.Windows.Controls.RadTabControl),
                                                        new CommandBinding(NavigationCommands.BrowseForward,
                                                                           OnBrowseForwardExecuted,
                                                                           OnBrowseForwardCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Telerik.Windows.Controls.RadTabControl),
                                                        new CommandBinding(NavigationCommands.BrowseBack,
                                                                           OnBrowseBackExecuted,
                                                                           OnBrowseBackCanExecute));
        }

        private static void OnBrowseBackExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as Telerik.Windows.Controls.RadTabControl;
            if (control == null)
                return;

            // GetPreviousItem returns -1 when no tab qualifies, and the matching CanExecute
            // handler reports false in that case.
            control.SelectedIndex = GetPreviousItem(control);
        }
        private static void OnBrowseBackCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var control = sender as Telerik.Windows.Controls.RadTabControl;
            if (control == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = GetPreviousItem(control) > -1;
        }
        private static void OnBrowseForwardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as Telerik.Windows.Controls.RadTabControl;
            if (control == null)
                return;

            control.SelectedIndex = GetNextItem(control);
        }
        private static void OnBrowseForwardCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var control = sender as Telerik.Windows.Controls.RadTabControl;
            if (control == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = GetNextItem(control) > -1;
        }

        public static bool GetIsEnabled(DependencyObject target)
        {
            return (bool)target.GetValue(IsEnabledProperty);
        }
        public static void SetIsEnabled(DependencyObject target, bool value)
        {
            target.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Scans upward, starting at the tab after the current one. For example, with SelectedIndex
        /// 1, tab 2 collapsed and tab 3 visible and enabled, it returns 3. With no selection (-1),
        /// the scan starts at tab 0.
        /// </summary>
        private static int GetNextItem(Telerik.Windows.Controls.RadTabControl control)
        {
            int currentIndex = control.SelectedIndex;

            System.Windows.Controls.ItemContainerGenerator generator = control.ItemContainerGenerator;
            for (int index = currentIndex + 1; index < generator.Items.Count; index++)
            {
                // The scan ends with -1, instead of skipping the item, when the container is
                // missing or is not a RadTabItem. A container is missing, for example, when it has
                // not been generated yet.
                if (!(generator.ContainerFromIndex(index) is Telerik.Windows.Controls.RadTabItem item))
                    return -1;

                // Only Visible counts, so Hidden and Collapsed tabs are both passed over, as are
                // disabled ones.
                if (item.Visibility == Visibility.Visible && item.IsEnabled)
                {
                    return index;
                }
            }

            return -1;
        }

        private static int GetPreviousItem(Telerik.Windows.Controls.RadTabControl control)
        {
            int currentIndex = control.SelectedIndex;

            System.Windows.Controls.ItemContainerGenerator generator = control.ItemContainerGenerator;
            // Scans downward. From SelectedIndex 0 or -1 the loop does not run, and the result is
            // -1.
            for (int index = currentIndex - 1; index >= 0; index--)
            {
                if (!(generator.ContainerFromIndex(index) is Telerik.Windows.Controls.RadTabItem item))
                    return -1;

                if (item.Visibility == Visibility.Visible && item.IsEnabled)
                {
                    return index;
                }
            }

            return -1;
        }
    }
}
