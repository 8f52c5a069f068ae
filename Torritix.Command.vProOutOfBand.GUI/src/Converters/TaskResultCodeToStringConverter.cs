/*
 * Maps a task result code to localized display text for WPF data binding. Convert casts the bound
 * value to a nullable TaskResultCode, picks a resource key in a switch and reads the text with
 * App.LoadResource. Any code without its own case falls back to the "localUnknown" key. Input that
 * is null or not a TaskResultCode skips the lookup and yields an empty string, and an exception
 * from the lookup is swallowed with the same empty result.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.Data.Tasks;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts a <see cref="TaskResultCode"/> to a string.
    /// </summary>
    [ValueConversion(typeof(TaskResultCode), typeof(string))]
    public class TaskResultCodeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given value to a string.
        /// </summary>
        /// <param name="value">The task result code</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string describing the task result code.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty unless a lookup completes, so both non-code input and a thrown exception
            // hand the binding an empty string.
            var result = string.Empty;

            try
            {
                // The as-cast gives null, rather than throwing, for a null binding value or a
                // value of any other type, and the next check relies on that.
                var taskResultCode = value as TaskResultCode?;
                if (taskResultCode != null)
                {
                    var resourceKey = string.Empty;
                    switch (taskResultCode)
                    {
                        // Each listed code has its own key, and key names do not always follow
                        // member names: for example, Noop shows the "localTaskResultNotRun" text.
                        case TaskResultCode.TaskArmed:
                            resourceKey = "localTaskResultArmed";
                            break;

                        case TaskResultCode.Error:
                            resourceKey = "localTaskResultError";
                            break;

                        case TaskResultCode.TaskFailedInvalidBIOSPasswordLength:
                            resourceKey = "localTaskResultInvalidBIOSPasswordLength";
                            break;

                        case TaskResultCode.NoChange:
                            resourceKey = "localTaskResultNoChange";
                            break;

                        case TaskResultCode.Noop:
                            resourceKey = "localTaskResultNotRun";
                            break;

                        case TaskResultCode.Success:
                            resourceKey = "localTaskResultSuccessful";
                            break;

                        case TaskResultCode.TaskUnArmed:
                            resourceKey = "localTaskResultUnArmed";
                            break;

                        case TaskResultCode.Unavailable:
                            resourceKey = "localTaskResultUnavailable";
                            break;

                        case TaskResultCode.TaskFailedAccessDeniedBIOSPasswordIsSet:
                            resourceKey = "localTaskResultAccessDeniedBiosPwdIsSet";
                            break;

                        case TaskResultCode.TaskFailedUnsupportedConfiguration:
                            resourceKey = "localTaskResultUnsupported";
                            break;

                        case TaskResultCode.Warning:
                            resourceKey = "localTaskResultWarning";
                            break;

                        // Catches any code not listed above, including numeric values with no
                        // named member, so an unlisted code still produces the unknown label
                        // instead of an empty string.
                        default:
                            resourceKey = "localUnknown";
                            break;
                    }

                    // The lookup sits inside the null check, so it runs only after a key has been
                    // chosen, and the key is never empty here.
                    result = App.LoadResource<string>(resourceKey);
                }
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
