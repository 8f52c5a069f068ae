/*
 * Provides the localized display name of a boot order device type for one-way bindings. Each of
 * the five handled BootOrderDeviceType members has its own resource id, and the text is loaded
 * through App.LoadResource. Null input returns the empty string without any lookup. Exceptions
 * from the cast or the lookup are caught and give the same empty result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(BootOrderDeviceType), typeof(string))]
    public class BootOrderDeviceTypeToStringConverter : IValueConverter
    {
        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resultString = string.Empty;
            if (null != value)
            {
                try
                {
                    // A value of any other type leaves the nullable empty instead of throwing, so
                    // no resource id is chosen.
                    BootOrderDeviceType? type = value as BootOrderDeviceType?;

                    String resourceId = String.Empty;
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case BootOrderDeviceType.InternalHdd:
                                resourceId = "localBootOrderDeviceInternalHdd";
                                break;
                            case BootOrderDeviceType.CdDvdDrive:
                                resourceId = "localBootOrderDeviceCdDvdDrive";
                                break;
                            case BootOrderDeviceType.OnboardNic:
                                resourceId = "localBootOrderDeviceOnboardNic";
                                break;
                            case BootOrderDeviceType.UsbStorageDevice:
                                resourceId = "localBootOrderDeviceUsbStorage";
                                break;
                            case BootOrderDeviceType.FloppyDiskDrive:
                                resourceId = "localBootOrderDeviceFloppyDiskDrive";
                                break;
                        }
                    }

                    // A new BootOrderDeviceType member needs its own case and resource entry, or
                    // it reaches this call with the empty id.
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
