/*
 * Chooses the foreground brush of a tab header from its selected state, taking both brushes from
 * application resources by key. The normal brush is looked up first and kept unless the value is
 * true. A null or non-boolean value makes the cast throw into the catch, so it also gets the
 * normal brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Brush))]
    public class TabItemIsSelectedToBrushConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public TabItemIsSelectedToBrushConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast returns null if the resource is a Brush that is not a SolidColorBrush.
            Brush resultColor = Application.Current.FindResource("BrushTabItemHeader_ForegroundNormal") as SolidColorBrush;
            try
            {
                if ((bool)value)
                {
                    resultColor = Application.Current.FindResource("BrushTabItemHeader_ForegroundSelected") as SolidColorBrush;
                }
            }
            catch (Exception)
            {
            }

            return resultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
