/*
 * Makes a Hyperlink open its target outside the application. When the attached flag becomes true,
 * the link's RequestNavigate event is routed to a handler that starts a process for the absolute
 * URI and marks the event handled. Setting the flag to false removes that handler.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace ControlExtensions
{
    public class HyperlinkExtensions : DependencyObject
    {
        public static readonly DependencyProperty IsProcessNavigationProperty =
            DependencyProperty.RegisterAttached("URINavigation", typeof(bool), typeof(HyperlinkExtensions),
                new PropertyMetadata(false, OnIsProcessNavigationPropertyChanged));

        private static void OnIsProcessNavigationPropertyChanged(DependencyObject d,
                                                               DependencyPropertyChangedEventArgs e)
        {
            var hyperlink = d as Hyperlink;
            if (e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                    hyperlink.RequestNavigate += new RequestNavigateEventHandler(OnRequestNavigate);
                else
                    hyperlink.RequestNavigate -= new RequestNavigateEventHandler(OnRequestNavigate);
            }
        }

        private static void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled after the process starts keeps it from reaching any
            // navigation host above the link.
            e.Handled = true;
        }

        /// <summary>
        /// Returns the flag as text, such as "True", rather than as a bool.
        /// </summary>
        public static string GetIsProcessNavigation(Hyperlink target)
        {
            return target.GetValue(IsProcessNavigationProperty)?.ToString();
        }
        public static void SetIsProcessNavigation(Hyperlink target, bool value)
        {
            target.SetValue(IsProcessNavigationProperty, value);
        }
    }
}
