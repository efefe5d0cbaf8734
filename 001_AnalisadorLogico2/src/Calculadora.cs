/*
 * Small helpers for the analyzer's WPF interface. A value holder turns two timestamps and a
 * revolution count into a rounded RPM. An attached brush property copies its value onto a
 * LineGraph's Stroke, and a converter turns a Color into a SolidColorBrush for bindings. An
 * exception takes its message from a localized string, and a struct groups a count, a sampling
 * byte and a byte buffer. None of these types calls another.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LibUsbDotNet;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Win32;
using System.Globalization;
using System.Windows.Threading;
using AnalisadorLogico2.Properties;

namespace AnalisadorLogico2
{
    /// <summary>
    /// Used for performing the calculation of RPM through a backgroundworker
    /// and providing a visual friendly output for property binding.
    /// </summary>
    class CalcRpmResponse
    {
        public double T0, T1, NumVoltas;

        /// <summary>
        /// The result works out to 60 * NumVoltas / (T1 - T0), which is revolutions per minute when
        /// the times are seconds. For example, T0 = 0, T1 = 0.5 and NumVoltas = 10 give 0.5 / 60 /
        /// 10 = 0.000833 and a result of 1200. Equal times make the double division give infinity
        /// instead of throwing.
        /// </summary>
        public double GetRpm()
        {
            double periodo = T1 - T0; // diferenca de tempo
            periodo /= 60;
            periodo /= NumVoltas; // dividido pela quantidade de voltas de giro do disco de teste.
            return Math.Round(1 / periodo); // inverso disso eh o RPM
        }
    }

    public class LineGraphExtensions : DependencyObject
    {
        public static readonly DependencyProperty AttachedStrokeProperty =
          DependencyProperty.RegisterAttached("AttachedStroke", typeof(Brush),
          typeof(LineGraphExtensions), new PropertyMetadata(null, new PropertyChangedCallback(OnAttachedStrokeChanged)));

        private static void OnAttachedStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LineGraph graph = d as LineGraph;

            // Each new brush is written straight to the graph's own Stroke, so setting the
            // attached value from XAML or a style changes the line colour.
            graph.Stroke = (Brush)e.NewValue;
        }

        public static Brush GetAttachedStroke(LineGraph target)
        {
            return (Brush)target.GetValue(AttachedStrokeProperty);
        }

        public static void SetAttachedStroke(LineGraph target, Brush value)
        {
            target.SetValue(AttachedStrokeProperty, value);
        }
    }

    class ColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // ConvertBack only accepts a SolidColorBrush and returns its Color.
            return ((SolidColorBrush)value).Color;
        }
    }

    class VersionIncorrectException: Exception
    {
        public VersionIncorrectException(): base(Resources.Strings.LogicAnalyzerStrings.VersaoSuperiorAoSoftwareLabel) {}
    }

    public struct Pagina
    {
        public ushort NumDados { get; set; }
        public Byte Amostragem { get; set; }
        /// <summary>
        /// Copying a Pagina copies only the array reference, so both copies share the same bytes.
        /// </summary>
        public byte[] Dados { get; set; }
    }
}
