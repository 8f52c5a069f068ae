/*
 * Turns a TaskWizardType into localized text in two ways. The first converter groups wizard types
 * under one of three category labels (client configuration, operations and reports), and the
 * second gives each wizard type its own label. Both take the same path: cast the bound value to a
 * nullable TaskWizardType, pick a resource key in a switch, read it with App.LoadResource, and
 * swallow any exception, which leaves an empty string. Neither switch has a fallback key, so an
 * unlisted type or non-matching input runs the lookup with an empty key. A new wizard type needs a
 * case in both switches to get both a category and a label.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts a <see cref="TaskWizardType"/> to a string.
    /// </summary>
    [ValueConversion(typeof(TaskWizardType), typeof(string))]
    public class TaskWizardTypeToTaskCategoryStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given value to a string.
        /// </summary>
        /// <param name="value">The task wizard type (the last one selected).</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string describing the task wizard type category.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returned unchanged if the lookup throws, so the binding then receives an empty
            // string.
            var result = string.Empty;

            try
            {
                // The as-cast gives null, rather than throwing, when the value is null or of
                // another type, such as a TaskType.
                var taskWizardType = value as TaskWizardType?;
                var resourceKey = string.Empty;
                if (taskWizardType != null)
                {
                    switch (taskWizardType)
                    {
                        // Fall-through groups these four types under one key: for example,
                        // ClientConfigBootOrder and ClientConfigBiosPasswords both show the
                        // "localClientConfiguration" text.
                        case TaskWizardType.ClientConfigPowerProfile:
                        case TaskWizardType.ClientConfigBootOrder:
                        case TaskWizardType.ClientConfigBiosSettings:
                        case TaskWizardType.ClientConfigBiosPasswords:
                            resourceKey = "localClientConfiguration";
                            break;

                        // Disk wipe and power management share the operations label here, while
                        // the second converter below gives them separate labels.
                        case TaskWizardType.OperationsRemoteDiskWipe:
                        case TaskWizardType.OperationsPowerManagement:
                            resourceKey = "localOperations";
                            break;

                        // All four report types map to "localReports", so the category alone does
                        // not tell which report was chosen.
                        case TaskWizardType.ReportsOobManageability:
                        case TaskWizardType.ReportsProvisioning:
                        case TaskWizardType.ReportsBatteryHealth:
                        case TaskWizardType.ReportsHardwareInventory:
                            resourceKey = "localReports";
                            break;

                        // No key is set here, so any type outside the ten listed cases keeps the
                        // empty key.
                        default:
                            break;
                    }
                }

                // Sits outside the null check, so it runs even when no key was chosen; what an
                // empty key returns is up to App.LoadResource.
                result = App.LoadResource<string>(resourceKey);
            }
            catch (Exception)
            {
                //ignore
            }
            return result;
        }

        /// <summary>
        /// This method is not implemented
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts a <see cref="TaskWizardType"/> to a string.
    /// </summary>
    [ValueConversion(typeof(TaskWizardType), typeof(string))]
    public class TaskWizardTypeToTaskTypeStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given value to a string.
        /// </summary>
        /// <param name="value">The task wizard type (the last one selected).</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string describing the task wizard type.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty when the lookup throws, giving the binding an empty string.
            var result = string.Empty;

            try
            {
                var taskWizardType = value as TaskWizardType?;
                var resourceKey = string.Empty;
                if (taskWizardType != null)
                {
                    // Maps the same ten types as the category switch, each to its own key. For
                    // example, OperationsPowerManagement gives "localOperations" above and
                    // "localPowerManagement" here.
                    switch (taskWizardType)
                    {
                        case TaskWizardType.ClientConfigBiosSettings:
                            resourceKey = "localBiosSettings";
                            break;

                        case TaskWizardType.ClientConfigBiosPasswords:
                            resourceKey = "localBiosPasswords";
                            break;

                        case TaskWizardType.ClientConfigBootOrder:
                            resourceKey = "localBootOrder";
                            break;

                        case TaskWizardType.ClientConfigPowerProfile:
                            resourceKey = "localPowerProfile";
                            break;

                        case TaskWizardType.OperationsPowerManagement:
                            resourceKey = "localPowerManagement";
                            break;

                        // The key is named for wiping client data rather than after the member, so
                        // searching the resources for the member name will not find it.
                        case TaskWizardType.OperationsRemoteDiskWipe:
                            resourceKey = "localWipeClientData";
                            break;

                        case TaskWizardType.ReportsBatteryHealth:
                            resourceKey = "localBatteryHealth";
                            break;

                        case TaskWizardType.ReportsHardwareInventory:
                            resourceKey = "localHardwareInventory";
                            break;

                        case TaskWizardType.ReportsOobManageability:
                            resourceKey = "localOobManageability";
                            break;

                        case TaskWizardType.ReportsProvisioning:
                            resourceKey = "localProvisioning";
                            break;

                        // Leaves the key empty for any type not listed, as the category converter
                        // does.
                        default:
                            break;
                    }
                }

                // Runs whether or not a key was chosen, so null and mismatched input also reach
                // App.LoadResource with an empty key.
                result = App.LoadResource<string>(resourceKey);
            }
            catch (Exception)
            {
                //ignore
            }

            return result;
        }

        /// <summary>
        /// This method is not implemented
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
