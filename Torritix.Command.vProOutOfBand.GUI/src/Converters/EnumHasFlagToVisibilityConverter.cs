/*
 * Shows or hides an element depending on whether a flags enum value contains the flag passed as
 * the converter parameter. ProvideValue returns the instance, so the converter can be used inline
 * in XAML. TrueResult and FalseResult default to Visible and Collapsed and can be set from XAML.
 * Conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Enum), typeof(Visibility))]
    public class EnumHasFlagToVisibilityConverter : MarkupExtension, IValueConverter
    {
        #region Class Constructor
        public EnumHasFlagToVisibilityConverter() : base()
        {
            TrueResult = Visibility.Visible;
            FalseResult = Visibility.Collapsed;
        }
        #endregion

        #region Public properties
        public Visibility TrueResult { get; set; }
        public Visibility FalseResult { get; set; }
        #endregion

        #region Public methods inherited from the MarkupExtension class
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion

        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool resultFlag = false;
            try
            {
                if (null != value)
                {
                    // A null parameter, a parameter of another enum type or a non-enum value
                    // throws inside the try and yields FalseResult. A parameter whose numeric
                    // value is 0 always counts as present.
                    resultFlag = ((Enum)value).HasFlag((Enum)parameter);
                }
            }
            catch (Exception)
            {
            }

            return resultFlag ? TrueResult : FalseResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
