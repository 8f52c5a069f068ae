using System;
using System.Windows.Data;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts an <see cref="int"/> number of seconds to a string.
    /// </summary>
    [ValueConversion(typeof(int?), typeof(string))]
    public class ExecutionTimeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts between an <see cref="int"/> number of seconds to time format
        /// </summary>
        /// <param name="value">The int number of seconds</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A string that describes number of seconds in terms of minutes or s.</returns>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only a failure inside the try leaves an empty string, because every other path sets
            // a text.
            var result = string.Empty;
            try
            {
                // Null, zero, negatives and non-int values all fall to "not available" below.
                int? seconds = value as int?;

                if (seconds != null && seconds.Value > 0)
                {
                    int remainder = seconds.Value;
                    // Exactly 60 is not over 60, so it reads as "60 seconds" and not as "1
                    // minute".
                    if (remainder > 60)
                    {
                        int minutes = remainder / 60;
                        // For example, 125 gives 2 minutes and 5 seconds, and 61 gives 1 minute
                        // and 1 second.
                        remainder %= 60;
                        // A whole number of minutes gives a remainder of 0, which takes this
                        // branch. 120 shows as "2 minutes 0 seconds".
                        if (minutes > 1 && remainder != 1)
                        {
                            result = string.Format(App.LoadResource<string>("localNumMinutesNumSecondsFormat"), minutes, remainder);
                        }
                        else if (minutes == 1 && remainder > 1)
                        {
                            result = string.Format(App.LoadResource<string>("localOneMinuteNumSecondsFormat"), remainder);
                        }
                        else if(minutes > 1 && remainder == 1)
                        {
                            result = string.Format(App.LoadResource<string>("localNumMinutesOneSecondFormat"), minutes);

                        }
                        else
                        {
                            result = App.LoadResource<string>("localOneMinuteOneSecond");
                        }
                        // This returns early so the seconds-only formatting below never runs for
                        // inputs over 60.
                        return result;
                    }
                    // Here the input is 1 to 60, and the singular form is used only for exactly 1.
                    if (remainder == 1)
                    {
                        result = App.LoadResource<string>("localOneSecond");
                    }
                    else
                    {
                        result = string.Format(App.LoadResource<string>("localNumSecondsFormat"), remainder);
                    }
                }
                else
                {
                    // The "not available" text is used for null, non-int values and any value of 0
                    // or less.
                    result = App.LoadResource<string>("localNotAvailable");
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
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
