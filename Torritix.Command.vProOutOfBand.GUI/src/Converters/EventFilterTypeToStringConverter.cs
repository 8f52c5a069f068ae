/*
 * Translates an EventFilterTypes value into the localized label of the filter it selects, for
 * one-way bindings. Each of the four handled members maps to a resource id that App.LoadResource
 * resolves. Null input returns the empty string without a lookup, and any exception from the cast
 * or lookup is swallowed with the same empty result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(EventFilterTypes), typeof(string))]
    public class EventFilterTypeToStringConverter : IValueConverter
    {
        #region Public methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // A value that cannot be unboxed as EventFilterTypes leaves the nullable
                    // empty, so the switch is skipped.
                    EventFilterTypes? type = value as EventFilterTypes?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case EventFilterTypes.None:
                                resourceId = "localEventFilterNone";
                                break;
                            case EventFilterTypes.Client:
                                resourceId = "localEventFilterByClient";
                                break;
                            case EventFilterTypes.MessageId:
                                resourceId = "localEventFilterByMessageId";
                                break;
                            case EventFilterTypes.ClientAndMessageId:
                                resourceId = "localEventFilterByClientAndMessageId";
                                break;
                        }
                    }

                    // Members added to EventFilterTypes without a case here are looked up with the
                    // empty id.
                    resultString = App.LoadResource<string>(resourceId);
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
