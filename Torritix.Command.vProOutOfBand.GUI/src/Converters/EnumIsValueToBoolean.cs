/*
 * Reports whether the bound enum equals the converter parameter. In the reverse direction it
 * writes the parameter back when the target turns true, so several controls bound to one property
 * with different parameters act as a group. As a MarkupExtension that returns itself it can be
 * used inline in XAML, and TrueResult and FalseResult allow the output to be inverted.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Enum), typeof(Boolean))]
    public class EnumIsValueToBoolean : MarkupExtension, IValueConverter
    {
        #region Class Constructor
        public EnumIsValueToBoolean(): base()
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
                    // Equals on a boxed enum needs the same enum type and value, so a parameter
                    // passed as a plain string from XAML compares false.
                    retVal = value.Equals(parameter);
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
            return parameter;
        }
        #endregion
    }
}
