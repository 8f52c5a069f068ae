/*
 * Converts a MobilePowerPolicyType into its localized description for one-way bindings. Each of
 * the six handled members maps to a resource id that App.LoadResource resolves, and the loaded
 * text is returned. Null input returns the empty string without a lookup, as does any exception
 * while casting or loading. ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(MobilePowerPolicyType), typeof(string))]
    public class MobilePowerPolicyTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // A value that cannot be unboxed as MobilePowerPolicyType leaves the nullable
                    // empty, and no case runs.
                    MobilePowerPolicyType? type = value as MobilePowerPolicyType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            // NoChange and OnInS0 share their ids with the desktop policy
                            // converter. The AC variants have ids of their own, for example
                            // OnInS0_S3_AC is looked up as localOnInS0_S3_AC.
                            case MobilePowerPolicyType.NoChange:
                                resourceId = "localNoChange";
                                break;
                            case MobilePowerPolicyType.OnInS0:
                                resourceId = "localOnInS0";
                                break;
                            case MobilePowerPolicyType.OnInS0_S3_AC:
                                resourceId = "localOnInS0_S3_AC";
                                break;
                            case MobilePowerPolicyType.OnInS0_S3_AC_S4_S5_AC:
                                resourceId = "localOnInS0_S3_AC_S4_S5_AC";
                                break;
                            case MobilePowerPolicyType.OnInS0_MeWakeInS3_AC:
                                resourceId = "localOnInS0_MeWakeInS3_AC";
                                break;
                            case MobilePowerPolicyType.OnInS0_MeWakeInS3_AC_S4_S5_AC:
                                resourceId = "localOnInS0_MeWakeInS3_AC_S4_S5_AC";
                                break;
                        }
                    }

                    // An unhandled member reaches this call with the empty id.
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
