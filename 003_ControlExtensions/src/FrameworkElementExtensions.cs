/*
 * Defines attached properties that WPF markup can set on elements. FocusOnLoad is the only one
 * that acts by itself: its change callback adds or removes a Loaded handler that gives the element
 * keyboard focus. The tooltip, version, device and device-check properties only hold values, each
 * with a fixed default, and nothing in this file reads them back. DeviceVersionCheckData and its
 * list type give the DeviceVersionCheckDatas property a shape that markup can fill with one entry
 * per device.
 */
using ALMETO.Core;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ControlExtensions
{
    public class FrameworkElementExtensions
    {
        /// <summary>
        /// Defaults to false, so the Loaded handler is attached only once the value changes to
        /// true. The target must be a FrameworkElement, since the callback subscribes to its Loaded
        /// event.
        /// </summary>
        public static readonly DependencyProperty FocusOnLoadProperty =
            DependencyProperty.RegisterAttached("FocusOnLoad", typeof(bool), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnFocusOnLoadChanged)));
        private static void OnFocusOnLoadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback runs only when the value actually changes, so a true, false, true
            // sequence leaves a single subscription. Removal with a new delegate works because
            // delegates to the same static method compare equal.
            if ((bool)e.NewValue)
                (d as FrameworkElement).Loaded += new RoutedEventHandler(OnFrameworkElementLoaded);
            else
                (d as FrameworkElement).Loaded -= new RoutedEventHandler(OnFrameworkElementLoaded);
        }
        /// <summary>
        /// Loaded can fire again after an element is unloaded and reloaded, for example when its
        /// tab is selected again, and focus is requested each time.
        /// </summary>
        private static void OnFrameworkElementLoaded(object sender, RoutedEventArgs e)
        {
            (sender as FrameworkElement).Focus();
        }
        /// <summary>
        /// XAML needs these Get and Set accessor names to recognise FocusOnLoad as an attached
        /// property.
        /// </summary>
        public static bool GetFocusOnLoad(FrameworkElement target) => (bool)target.GetValue(FocusOnLoadProperty);
        public static void SetFocusOnLoad(FrameworkElement target, bool value) =>
            target.SetValue(FocusOnLoadProperty, value);
        /// <summary>
        /// Title and body text for a tooltip, each defaulting to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty ToolTipTitleProperty =
            DependencyProperty.RegisterAttached("ToolTipTitle", typeof(string), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(string.Empty));
        public static string GetToolTipTitle(FrameworkElement target) => (string)target.GetValue(ToolTipTitleProperty);
        public static void SetToolTipTitle(FrameworkElement target, string value) =>
            target.SetValue(ToolTipTitleProperty, value);
        public static readonly DependencyProperty ToolTipBodyProperty =
            DependencyProperty.RegisterAttached("ToolTipBody", typeof(string), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(string.Empty));
        public static string GetToolTipBody(FrameworkElement target) => (string)target.GetValue(ToolTipBodyProperty);
        public static void SetToolTipBody(FrameworkElement target, string value) =>
            target.SetValue(ToolTipBodyProperty, value);
        /// <summary>
        /// Version text, default empty. Unlike the properties above, its accessors accept any
        /// DependencyObject, not only FrameworkElement.
        /// </summary>
        public static readonly DependencyProperty VersionProperty =
            DependencyProperty.RegisterAttached("Version", typeof(string), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(string.Empty));

        public static string GetVersion(DependencyObject target) => (string)target.GetValue(VersionProperty);
        public static void SetVersion(DependencyObject target, string value) => target.SetValue(VersionProperty, value);

        public enum VersionCompareEnum
        {
            MenorIgual,
            MaiorIgual,
            Igual,
            Menor,
            Maior
        }
        /// <summary>
        /// Defaults to Menor, not to the enum's first member MenorIgual, so an element with no
        /// value set reports Menor.
        /// </summary>
        public static readonly DependencyProperty VersionCompareToProperty =
            DependencyProperty.RegisterAttached("VersionCompareTo", typeof(VersionCompareEnum), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(VersionCompareEnum.Menor));

        public static VersionCompareEnum GetVersionCompareTo(DependencyObject target) => (VersionCompareEnum)target.GetValue(VersionCompareToProperty);
        public static void SetVersionCompareTo(DependencyObject target, VersionCompareEnum value) => target.SetValue(VersionCompareToProperty, value);

        /// <summary>
        /// Text for the prerelease check, default empty.
        /// </summary>
        public static readonly DependencyProperty VersionPrereleaseContainsProperty =
            DependencyProperty.RegisterAttached("VersionPrereleaseContains", typeof(string), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(string.Empty));

        public static string GetVersionPrereleaseContains(DependencyObject target) => (string)target.GetValue(VersionPrereleaseContainsProperty);
        public static void SetVersionPrereleaseContains(DependencyObject target, string value) => target.SetValue(VersionPrereleaseContainsProperty, value);

        /// <summary>
        /// Nullable so that "no device set" (null, the default) differs from every real
        /// AlmetoDevice value.
        /// </summary>
        public static readonly DependencyProperty DeviceProperty =
            DependencyProperty.RegisterAttached("Device", typeof(AlmetoDevice?), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDeviceChanged)));
        /// <summary>
        /// Registered as Device's change callback, but its body is empty, so setting Device only
        /// stores the value.
        /// </summary>
        private static void OnDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public static AlmetoDevice? GetDevice(DependencyObject target) => (AlmetoDevice?)target.GetValue(DeviceProperty);
        public static void SetDevice(DependencyObject target, AlmetoDevice? value) => target.SetValue(DeviceProperty, value);

        public enum DeviceCompareEnum
        {
            Igual,
            Diferente
        }
        /// <summary>
        /// Defaults to Igual, the first member of DeviceCompareEnum.
        /// </summary>
        public static readonly DependencyProperty DeviceCompareToProperty =
            DependencyProperty.RegisterAttached("DeviceCompareTo", typeof(DeviceCompareEnum), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(DeviceCompareEnum.Igual));

        public static DeviceCompareEnum GetDeviceCompareTo(DependencyObject target) => (DeviceCompareEnum)target.GetValue(DeviceCompareToProperty);
        public static void SetDeviceCompareTo(DependencyObject target, DeviceCompareEnum value) => target.SetValue(DeviceCompareToProperty, value);

        /// <summary>
        /// Defaults to null rather than a list instance, so elements never share a list. Each
        /// element needs its own DeviceVersionCheckDataList assigned.
        /// </summary>
        public static readonly DependencyProperty DeviceVersionCheckDatasProperty =
            DependencyProperty.RegisterAttached("DeviceVersionCheckDatas", typeof(DeviceVersionCheckDataList), typeof(FrameworkElementExtensions),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDeviceVersionCheckDatasChanged)));
        /// <summary>
        /// Empty change callback, so assigning or replacing the list only stores it.
        /// </summary>
        private static void OnDeviceVersionCheckDatasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public static DeviceVersionCheckDataList GetDeviceVersionCheckDatas(DependencyObject target) => (DeviceVersionCheckDataList)target.GetValue(DeviceVersionCheckDatasProperty);
        public static void SetDeviceVersionCheckDatas(DependencyObject target, DeviceVersionCheckDataList value) => target.SetValue(DeviceVersionCheckDatasProperty, value);
    }

    /// <summary>
    /// One device entry. The version bounds and the prerelease text are kept as raw strings, and
    /// nothing here parses or checks them.
    /// </summary>
    public class DeviceVersionCheckData
    {
        public AlmetoDevice Device { get; set; }
        public string VersaoMinima { get; set; }
        public string VersaoMaxima { get; set; }
        public string PreReleaseDeveConter { get; set; }
    }
    /// <summary>
    /// A named, non-generic subclass of List, which XAML can create directly, unlike the generic
    /// List type.
    /// </summary>
    public class DeviceVersionCheckDataList : List<DeviceVersionCheckData>
    {
    }
}
