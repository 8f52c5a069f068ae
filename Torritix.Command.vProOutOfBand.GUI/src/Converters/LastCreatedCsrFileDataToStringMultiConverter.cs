/*
 * Builds the one-line label for the most recently created CSR file from two bound values: the file
 * name and its date-time text. The prefix and format come from resource strings. It is one-way,
 * because ConvertBack always throws.
 */
using Torritix.Common.UI;
using System;
using System.Windows.Data;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    public class LastCreatedCsrFileDataToStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = String.Empty;
            try
            {
                // A null array, or anything other than exactly two values, leaves the result
                // empty; for example, three values return "". Any exception is swallowed with the
                // same empty result, such as a format string that uses more than two arguments.
                if ((values != null) && (values.Length == 2))
                {
                    var lastCreatedCsrFile = values[0] as string;
                    var lastCreatedCsrFileDateTime = values[1] as string;

                    // A blank file name, or one that is not a string, shows the prefix followed by
                    // the "none" resource text instead of the formatted name.
                    if (String.IsNullOrWhiteSpace(lastCreatedCsrFile))
                    {
                        result = App.LoadResource<string>("localRpCertificateSetupLastCreatedCsrFile")
                                    + " " + App.LoadResource<string>("localStringNone");
                    }
                    else
                    {
                        result = App.LoadResource<string>("localRpCertificateSetupLastCreatedCsrFile")
                                    + " " + String.Format(App.LoadResource<string>("localRpCertificateSetupLastCreatedCsrFileFormat"),
                                            lastCreatedCsrFile, lastCreatedCsrFileDateTime);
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
