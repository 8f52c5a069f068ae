using System;
using System.Globalization;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts a <see cref="TaskType"/> to a string.
    /// </summary>
    [ValueConversion(typeof(TaskType), typeof(string))]
    public class TaskTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given value to a string.
        /// </summary>
        /// <param name="value">The task type.</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string describing the task type.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A failure inside the try gives an empty string.
            var result = string.Empty;
            try
            {
                // Null or a value that is not a TaskType becomes null here, and then no lookup
                // happens at all, so the result stays empty.
                TaskType? taskWizardType = value as TaskType?;
                if (taskWizardType != null)
                {
                    string resourceKey = string.Empty;
                    // This repeats the outer null check and is always true at this point.
                    if (taskWizardType != null)
                    {
                        switch (taskWizardType)
                        {
                            case TaskType.Schedule:
                                resourceKey = "localSchedule";
                                break;
                            case TaskType.Retrieve:
                                resourceKey = "localRetrieve";
                                break;
                            default:
                                break;
                        }
                    }

                    // Unlike the search and status converters, this lookup is reached only for a
                    // real TaskType, but it still uses the empty key for members with no case.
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
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
