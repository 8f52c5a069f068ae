using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Multi-value converter for BIOS password configure strong password 
    /// - Returns Visibility.Visible if the conversion rule are met:
    /// - config BIOS admin strong password is selected
    /// </summary>
    public class BiosPasswordConfigureStrongPasswordOptionVisibilityMultiConverter : IMultiValueConverter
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
            Visibility returnValue = Visibility.Collapsed;

            try
            {
                // The order is fixed: values[0] is the task type and values[1] is the
                // configure-rules option. Any other count keeps the panel collapsed.
                if (values != null && values.Length == 2)
                {
                    BiosPasswordTaskType? taskType = values[0] as BiosPasswordTaskType?;
                    ConfigureRulesOptionType? configureRuleOption = values[1] as ConfigureRulesOptionType?;
                    
                    // Unset or wrongly typed binding values become null and keep the panel
                    // collapsed.
                    if (taskType != null && configureRuleOption != null)
                    {
                        // This is visible only for ConfigureRules together with StrongPassword.
                        // The Customize converter checks the same task type with the other option,
                        // so the two panels are not both visible for one pair of values.
                        if (taskType.Value == BiosPasswordTaskType.ConfigureRules
                            && configureRuleOption.Value == ConfigureRulesOptionType.StrongPassword)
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
