/*
 * Formats numeric binding values as one-decimal strings and parses text back to doubles, treating
 * null or empty input as zero.
 */
using System;
using System.Windows.Data;

namespace ParaHelper.View.Converters {
    public class DoubleConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string str = "0.0";
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
                str = double.Parse(value.ToString()).ToString("0.0");
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            double number = 0;
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
                number = double.Parse(value.ToString());
            return number;
        }
    }
}
