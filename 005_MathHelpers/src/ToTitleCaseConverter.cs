/*
 * A WPF value converter that shows a bound value in title case for the binding's culture, one way
 * only.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace MathHelpers
   {
   public class ToTitleCaseConverter: IValueConverter
      {
      public object Convert(object value, Type targetType,
              object parameter, CultureInfo culture)
         {
         if (value == null) return null;
         // ToTitleCase leaves words written wholly in capitals unchanged.
         return culture.TextInfo.ToTitleCase(value.ToString());
         }


      public object ConvertBack(object value, Type targetType,
          object parameter, CultureInfo culture)
         {
         throw new NotSupportedException();
         }
      }
   }
