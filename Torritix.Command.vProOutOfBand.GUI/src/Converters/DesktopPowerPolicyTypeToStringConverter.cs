/*
 * Converts a DesktopPowerPolicyType into its localized description for one-way display bindings.
 * Each of the eight handled members maps to a resource id spelled as the member name with a
 * "local" prefix, and App.LoadResource supplies the text. Null input skips the lookup and returns
 * the empty string, as does any exception thrown while casting or loading. ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(DesktopPowerPolicyType), typeof(string))]
    public class DesktopPowerPolicyTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // A value that cannot be unboxed as DesktopPowerPolicyType leaves the nullable
                    // empty, so no case matches.
                    DesktopPowerPolicyType? type = value as DesktopPowerPolicyType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            // Ids mirror member names, for example OnInS0_S3 is looked up as
                            // localOnInS0_S3. NoChange and OnInS0 use ids that the mobile policy
                            // converter also uses, and localNoChange is shared with the
                            // require-item converter too.
                            case DesktopPowerPolicyType.NoChange:
                                resourceId = "localNoChange";
                                break;
                            case DesktopPowerPolicyType.OnInS0:
                                resourceId = "localOnInS0";
                                break;
                            case DesktopPowerPolicyType.OnInS0_S3:
                                resourceId = "localOnInS0_S3";
                                break;
                            case DesktopPowerPolicyType.OnInS0_S3_S4_S5:
                                resourceId = "localOnInS0_S3_S4_S5";
                                break;
                            case DesktopPowerPolicyType.OnInS0_S3_S4_S5_OffAfterPowerLoss:
                                resourceId = "localOnInS0_S3_S4_S5_OffAfterPowerLoss";
                                break;
                            case DesktopPowerPolicyType.OnInS0_MeWakeInS3:
                                resourceId = "localOnInS0_MeWakeInS3";
                                break;
                            case DesktopPowerPolicyType.OnInS0_MeWakeInS3_S4_S5:
                                resourceId = "localOnInS0_MeWakeInS3_S4_S5";
                                break;
                            case DesktopPowerPolicyType.OnInS0_MeWakeInS3_S4_S5_OffAfterPowerLoss:
                                resourceId = "localOnInS0_MeWakeInS3_S4_S5_OffAfterPowerLoss";
                                break;
                        }
                    }

                    // An enum member without a case here reaches the lookup with the empty id.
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
