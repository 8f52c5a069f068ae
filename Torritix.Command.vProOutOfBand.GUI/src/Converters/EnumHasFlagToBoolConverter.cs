/*
 * Turns a flags enum into a boolean by testing whether the bound value has the flag passed as the
 * converter parameter. Because ProvideValue returns this, XAML can create the converter inline.
 * TrueResult and FalseResult can be swapped to invert the output.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Enum), typeof(Boolean))]
    public class EnumHasFlagToBoolConverter : MarkupExtension, IValueConverter
    {
        #region Class Constructor
        public EnumHasFlagToBoolConverter(): base()
        {
            TrueResult = true;
            FalseResult = false;
        }
        #endregion

        #region Public properties
        public bool TrueResult { get; set; }
        public bool FalseResult { get; set; }
        #endregion

        #region Public methods inherited from the MarkupExtension class
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion

        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean retVal = false;

            if (null != value)
            {
                try
                {
                    // For value A|B and parameter B the result is true. A null parameter, or one
                    // of a different enum type, makes HasFlag throw, and the catch turns that into
                    // false.
                    retVal = ((Enum)value).HasFlag((Enum)parameter);
                }
                catch (Exception)
                {
                }
            }

            return retVal ? TrueResult : FalseResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If the enum is true, return the corresponding enum paremeter, otherwise return back to the enum
            if (!value.Equals(true))
            {
                return Binding.DoNothing;
            }
            // On true the parameter itself becomes the new source value, replacing the whole value
            // rather than adding the flag to it. On false, Binding.DoNothing leaves the source
            // untouched.
            return parameter;
        }
        #endregion
    }
}
