using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Turns a null or non-null value into a bool. Both result values can be set, which allows
    /// inverted logic.
    /// </summary>
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public class NullToBoolConverter : MarkupExtension, IValueConverter
    {
        public NullToBoolConverter()
        {
            IsNullResult = false;
            NotNullResult = true;
        }

        /// <summary>
        /// Get or set the boolean value to return when the converter receives a null value
        /// </summary>
        public bool IsNullResult { get; set; }

        /// <summary>
        /// Get or set the boolean value to return when the converter receives a non-null value
        /// </summary>
        public bool NotNullResult { get; set; }


        /// <summary>
        /// Convert null/not null value into boolean
        /// </summary>
        /// <param name="value">A null value or some non-null data</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"> unused </param>
        /// <param name="culture"> unused </param>
        /// <returns>IsNullResult if the incoming data is null, NotNullResult otherwise</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return value == null ? IsNullResult : NotNullResult;
            }
            catch
            {

                return IsNullResult;
            }
        }

        /// <summary>
        /// Convert a boolean value into the null/not null value
        /// </summary>
        /// <param name="value">The boolean data to convert back to null/not null value</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"> unused </param>
        /// <param name="culture"> unused </param>
        /// <returns>A null value if the data matches IsNullResult, Binding.DoNothing otherwise</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if value is null. Only a value equal to IsNullResult pushes null back to the
            // source.
            if (value.Equals(IsNullResult))
            {
                return null;
            }
            return Binding.DoNothing;

        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
