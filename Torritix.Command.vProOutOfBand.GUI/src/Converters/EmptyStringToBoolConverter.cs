using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Treats any value that is not a string as empty, because "as string" yields null.
    /// </summary>
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public class EmptyStringToBoolConverter : MarkupExtension, IValueConverter
    {
        public EmptyStringToBoolConverter()
        {
            IsEmptyStringResult = false;
            NotEmptyStringResult = true;
        }

        /// <summary>
        /// Get or set the boolean value to return when the converter receives a null or empty string
        /// </summary>
        public bool IsEmptyStringResult { get; set; }

        /// <summary>
        /// Get or set the boolean value to return when the converter receives a non-empty string
        /// </summary>
        public bool NotEmptyStringResult { get; set; }


        /// <summary>
        /// Convert empty/not empty into boolean value
        /// </summary>
        /// <param name="value">A string</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"> unused </param>
        /// <param name="culture"> unused </param>
        /// <returns>IsEmptyStringResult if the string is null or empty, NotEmptyStringResult otherwise</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return String.IsNullOrEmpty(value as string) ? IsEmptyStringResult : NotEmptyStringResult;
            }
            catch
            {

                return IsEmptyStringResult;
            }
        }

        /// <summary>
        /// Converting back is not supported
        /// </summary>
        /// <param name="value"> unused </param>
        /// <param name="targetType"></param>
        /// <param name="parameter"> unused </param>
        /// <param name="culture"> unused </param>
        /// <returns> not supported </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
