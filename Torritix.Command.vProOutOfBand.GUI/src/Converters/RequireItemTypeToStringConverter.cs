/*
 * Gives the localized label of a RequireItemType for one-way bindings, covering its three handled
 * members. The resource ids are shared with other converters: localNoChange with the power policy
 * converters, and localEnabled and localDisabled with the enabled-disabled converter. Null input,
 * or an exception during the cast or lookup, returns the empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(RequireItemType), typeof(string))]
    public class RequireItemTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // A value that cannot be unboxed as RequireItemType leaves the nullable empty,
                    // so the switch is skipped.
                    RequireItemType? type = value as RequireItemType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case RequireItemType.NoChange:
                                resourceId = "localNoChange";
                                break;
                            case RequireItemType.Enabled:
                                resourceId = "localEnabled";
                                break;
                            case RequireItemType.Disabled:
                                resourceId = "localDisabled";
                                break;
                        }
                    }

                    // Only NoChange, Enabled and Disabled get an id. Any other member is looked up
                    // with the empty id.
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
