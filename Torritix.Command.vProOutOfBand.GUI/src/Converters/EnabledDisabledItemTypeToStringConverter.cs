/*
 * Gives the localized Enabled or Disabled label for an EnabledDisabledItemType in one-way
 * bindings. Convert maps each of the two members to a resource id and loads it with
 * App.LoadResource. It returns the empty string for null input or when the cast or lookup throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(EnabledDisabledItemType), typeof(string))]
    public class EnabledDisabledItemTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    EnabledDisabledItemType? type = value as EnabledDisabledItemType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            // RequireItemTypeToStringConverter uses the same two ids, so both
                            // converters show the same text for enabled and disabled.
                            case EnabledDisabledItemType.Enabled:
                                resourceId = "localEnabled";
                                break;
                            case EnabledDisabledItemType.Disabled:
                                resourceId = "localDisabled";
                                break;
                        }
                    }

                    // Any other value reaches this call with the empty resource id.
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
