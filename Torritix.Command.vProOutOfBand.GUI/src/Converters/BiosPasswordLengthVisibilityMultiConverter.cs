using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Multi-value converter for BIOS password length visibility -
    /// Returns Visibility.Visible if the conversion rule are met:
    /// - If BIOS password length is getting set
    /// - and if BIOS change password is true
    /// </summary>
    public class BiosPasswordLengthVisibilityMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts a set of binding source object values into a single binding target property value.
        /// </summary>
        /// <param name="values">Password settings values from the source object</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">App culture format</param>
        /// <returns>Returns Visibility.Visible, Visibility.Collapsed, Visibility.Hidden</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The default is Collapsed, so the panel takes no layout space unless both rules hold.
            // Hidden is never returned here.
            Visibility returnValue = Visibility.Collapsed;

            try
            {
                // The order is fixed: values[0] is the task type and values[1] is the
                // change-password flag. Any other count keeps the panel collapsed.
                if (values != null && values.Length == 2)
                {
                    BiosPasswordTaskType? taskType = values[0] as BiosPasswordTaskType?;
                    bool? isPasswordChange = values[1] as bool?;
                    
                    // An unset or wrongly typed binding value becomes null here and keeps the
                    // panel collapsed.
                    if (taskType != null && isPasswordChange != null)
                    {
                        // Both rules must hold: the task is SetLength and the change flag is true.
                        if (taskType.Value == BiosPasswordTaskType.SetLength && isPasswordChange.Value)
                        {
                            returnValue = Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
            return returnValue;
        }

        /// <summary>
        /// This method is not implemented
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way multi-bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
