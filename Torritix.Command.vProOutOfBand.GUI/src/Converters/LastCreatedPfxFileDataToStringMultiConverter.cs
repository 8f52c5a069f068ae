/*
 * Produces the display line for the last created PFX file. It combines a resource prefix with
 * either a "none" text or a resource format filled with the file name and its date-time string.
 * Conversion back is not supported.
 */
using Torritix.Common.UI;
using System;
using System.Windows.Data;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    public class LastCreatedPfxFileDataToStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = String.Empty;
            try
            {
                // The result stays empty unless exactly two values arrive. Result is assigned only
                // after the whole expression evaluates, so a failure in resource loading or
                // formatting also leaves it empty.
                if ((values != null) && (values.Length == 2))
                {
                    var lastCreatedPfxFile = values[0] as string;
                    var lastCreatedPfxFileDateTime = values[1] as string;
                    // Values that are not strings become null through the as casts, so a
                    // non-string file name is treated like a blank one.
                    if (String.IsNullOrWhiteSpace(lastCreatedPfxFile))
                    {
                        result = App.LoadResource<string>("localRpCertificateSetupLastCreatedPfxFile")
                                        + " " + App.LoadResource<string>("localStringNone");
                    }
                    else
                    {
                        result = App.LoadResource<string>("localRpCertificateSetupLastCreatedPfxFile")
                                        + " " + String.Format(App.LoadResource<string>("localRpCertificateSetupLastCreatedPfxFileFormat"),
                                            lastCreatedPfxFile, lastCreatedPfxFileDateTime);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
