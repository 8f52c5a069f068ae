/*
 * Turns a TaskStatusType into localized text for display through a WPF binding. Convert casts the
 * bound value to a nullable TaskStatusType, chooses a resource key in a switch and reads it with
 * App.LoadResource. Any exception is swallowed, and the result then stays an empty string. Unlike
 * the result-code conversion, there is no fallback key: a status without a case, or input that is
 * not a TaskStatusType, leaves the key empty, and the lookup still runs with it.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts a <see cref="TaskStatusType"/> to a string.
    /// </summary>
    [ValueConversion(typeof(TaskStatusType), typeof(string))]
    public class TaskStatusTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given value to a string.
        /// </summary>
        /// <param name="value">Task status</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string describing the task status.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var result = string.Empty;
            try
            {
                // Holds the bound status, or null when the value is null or of another type, since
                // the as-cast does not throw.
                TaskStatusType? deploymentStart = value as TaskStatusType?;
                // Declared outside the null check, so it is still empty when the lookup below runs
                // for null or mismatched input.
                string resourceKey = string.Empty;
                if (deploymentStart != null)
                {
                    switch (deploymentStart)
                    {   
                        case TaskStatusType.Aborted:
                            resourceKey = "localAborted";
                            break;
                        case TaskStatusType.Cancelled:
                            resourceKey = "localCancelled";
                            break;
                        case TaskStatusType.Completed:
                            resourceKey = "localCompleted";
                            break;
                        case TaskStatusType.CompletedWithErrors:
                            resourceKey = "localCompletedWithErrors";
                            break;
                        case TaskStatusType.OnHold:
                            resourceKey = "localOnHold";
                            break;
                        case TaskStatusType.Pending:
                            resourceKey = "localPending";
                            break;
                        case TaskStatusType.Running:
                            resourceKey = "localRunning";
                            break;
                        // Unknown is mapped explicitly, so it shows the "localUnknown" text;
                        // values with no named member do not reach this case and fall to default
                        // instead.
                        case TaskStatusType.Unknown:
                            resourceKey = "localUnknown";
                            break;
                        default:
                            break;
                    }
                }

                // Runs for every input, including when no case matched and the key is empty;
                // App.LoadResource then decides what comes back.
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
