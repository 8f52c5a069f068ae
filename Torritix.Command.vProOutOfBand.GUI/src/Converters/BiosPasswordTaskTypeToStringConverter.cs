/*
 * Maps a BiosPasswordTaskType value to its localized display label for data binding. Convert picks
 * a resource id for each enum member and looks it up with App.LoadResource. Any exception during
 * the lookup is swallowed, so the binding receives an empty string instead. ConvertBack is not
 * supported, so bindings that use this converter must be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(BiosPasswordTaskType), typeof(string))]
    public class BiosPasswordTaskTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // The as-cast to a nullable enum yields no value for any object that cannot be
                    // unboxed as a BiosPasswordTaskType, and the switch is then skipped.
                    BiosPasswordTaskType? type = value as BiosPasswordTaskType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case BiosPasswordTaskType.ClearPassword:
                                resourceId = "localClear";
                                break;
                            case BiosPasswordTaskType.SetLength:
                                resourceId = "localLength";
                                break;
                            case BiosPasswordTaskType.SetPassword:
                                resourceId = "localSet";
                                break;
                            case BiosPasswordTaskType.ConfigureRules:
                                resourceId = "localConfigure";
                                break;
                        }
                    }

                    // A value the switch does not name, or a value of another type, reaches this
                    // call with the empty resource id.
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
