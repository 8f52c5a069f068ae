/*
 * Shows an element only when the bound enum equals the converter parameter, choosing between
 * TrueResult and FalseResult, which default to Visible and Collapsed. As a MarkupExtension that
 * returns itself from ProvideValue it can be written inline in XAML. It supports only the forward
 * direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Enum), typeof(Visibility))]
    public class EnumIsValueToVisibilityConverter : MarkupExtension, IValueConverter
    {
        #region Class Constructor
        public EnumIsValueToVisibilityConverter() : base()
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
                    // Equality is by type and value, so a parameter of another type, such as an
                    // unconverted string, gives FalseResult. With a null value no comparison
                    // happens.
                    resultFlag = value.Equals(parameter);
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
