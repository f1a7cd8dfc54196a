/*
 * Supplies the text shown for the output folder in a binding: the folder itself when set,
 * otherwise a prompt to browse for one.
 */
using System;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace MG4Decode
{
    [ValueConversion(typeof(string), typeof(string))]
    public class SpecifiedDirectoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = (string)value;
            if(!string.IsNullOrEmpty(s))
            {
                return s;
            }
            else
            {
                return "Click \"Browse\" to specify output directory.";
            }
        }

        /// <summary>
        /// Conversion is one-way; a binding that writes back gets NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
