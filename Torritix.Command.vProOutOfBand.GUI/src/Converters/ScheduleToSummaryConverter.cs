using System;
using System.Globalization;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A <see cref="IValueConverter"/>.
    /// Converts the <see cref="ScheduleViewModel"/> to a display string.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    [ValueConversion(typeof(ScheduleViewModel), typeof(string))]
    public class ScheduleToSummaryConverter : IValueConverter
    {
        /// <summary>
        /// Converts a <see cref="ScheduleViewModel"/> to a <see cref="string"/>.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted <see cref="string"/> representing the date and time at which the task will run.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result stays empty for null, for a value of the wrong type, or when anything
            // below throws.
            var result = string.Empty;

            try
            {
                var schedule = value as ScheduleViewModel;
                if (schedule != null)
                {
                    // RunNow wins over any RunAtDateTime that is set. The multi-value converter
                    // below checks the other way round.
                    if (schedule.RunNow)
                    {
                        result = App.LoadResource<string>("localRunNow");
                    }
                    else
                    {
                        // RunAtDateTime.Value throws when there is no value, and the catch turns
                        // that into an empty string. The date and time use the current thread
                        // culture's short patterns, not the culture argument, and fill the {0} and
                        // {1} slots of the format.
                        result = string.Format(App.LoadResource<string>("localSummaryRunAtFormat"),
                                               schedule.RunAtDateTime.Value.ToShortDateString(),
                                               schedule.RunAtDateTime.Value.ToShortTimeString());
                    }
                }
            }
            catch (Exception)
            {
                // Ignore
            }

            return result;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Not applicable.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A <see cref="IMultiValueConverter"/>.
    /// Converts the <see cref="ScheduleViewModel"/> to a display string.
    /// </summary>
    public class ScheduleToSummaryConverterMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts an array of properties from <see cref="ScheduleViewModel"/> to a <see cref="string"/>.
        /// </summary>
        /// <param name="values">The array of schedule properties to use in the conversion. Must be of length 3.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted <see cref="string"/> representing the date and time at which the task will run.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply exactly three values, in this order: run-now flag,
            // run-at-is-set flag, run-at date. Any other count gives an empty string.
            var result = string.Empty;

            try
            {
                if (values == null || values.Length != 3)
                {
                    return result;
                }

                // An unset binding value or a value of the wrong type becomes null and counts as
                // not true or not set.
                var runNowValue = values[0] as bool?;
                var runAtIsSetValue = values[1] as bool?;
                var runAtDateValue = values[2] as DateTime?;

                // A set run-at date wins over RunNow, the reverse of the single-value converter
                // above. Both the flag and the date have to be present.
                if (runAtIsSetValue == true && runAtDateValue != null)
                {
                    result = string.Format(App.LoadResource<string>("localSummaryRunAtFormat"),
                                           runAtDateValue.Value.ToShortDateString(),
                                           runAtDateValue.Value.ToShortTimeString());
                }
                else if (runNowValue == true)
                {
                    result = App.LoadResource<string>("localRunNow");
                }
                else
                {
                    // "Unknown" is shown when neither run-now nor a complete run-at pair is
                    // present, so this is never an empty string.
                    result = App.LoadResource<string>("localUnknown");
                }
            }
            catch (Exception)
            {
                // Ignore
            }

            return result;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetTypes">The types of the binding target properties.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Not applicable.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way multi-bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
