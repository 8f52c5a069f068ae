/*
 * Turns a BIOS integer item view model into a localized hint string that states its allowed range
 * and, when the step is not 1, its step size. Both format strings come from App.LoadResource and
 * are filled with the item's values. Null input or any exception during formatting gives the empty
 * string, and the conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(BiosIntegerItemViewModel), typeof(string))]
    public class BiosIntegerItemToConstraintStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    BiosIntegerItemViewModel item = value as BiosIntegerItemViewModel;
                    // A step of 1 uses the two-placeholder format, so Minimum 0 and Maximum 100
                    // fill {0} and {1}. A step of 5 takes the other branch, which also fills {2}
                    // with 5.
                    if (null != item && item.StepValue == 1)
                    {
                        resultString = string.Format(App.LoadResource<string>("localValueConstraintInfoFormatStandardStep"), item.MinimumValue, item.MaximumValue);
                    }
                    else
                    {
                        resultString = string.Format(App.LoadResource<string>("localValueConstraintInfoFormatCustomStep"), item.MinimumValue, item.MaximumValue, item.StepValue);
                    }
                }
                catch (Exception)
                {
                }
            }

            return resultString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
