/*
 * Turns a byte count given as text into a localized size string, dividing by 1024 step by step and
 * stopping at kilobytes or megabytes once the value is at most 999.9, or else going on to
 * gigabytes with no upper cap. All format strings come from the Resources class. Null, non-string,
 * empty, unparsable, zero or negative input gets the zero-size text, and an exception while
 * formatting gets the unknown text.
 */
using Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties;
using System;
using System.Globalization;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public class ByteSizeConverter
    {
        public ByteSizeConverter()
        {
            DefaultStringResource = Resources.localByteFormat;
        }

        public string DefaultStringResource { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts as the zero-size text, so every input that skips the branches below returns
            // it.
            string size = string.Format(DefaultStringResource, 0);
            string fileSize = value as string;
            if (fileSize != null)
            {
                try
                {
                    double sizeInBytes = 0;
                    // Parsing uses the current culture's number format, not the culture argument.
                    // Example: "5242880" gives 5120 KB, which is over 999.9, so it goes on to
                    // exactly 5 MB.
                    if (fileSize.Length > 0 && double.TryParse(fileSize, out sizeInBytes) && sizeInBytes > 0)
                    {
                        //Now D = C / 1024 “XX.X KB” if D <= 999.9 
                        sizeInBytes = sizeInBytes / 1024;
                        // The 999.9 cut-off means 1024000 bytes (1000 KB) is shown as about 0.98
                        // MB rather than 1000 KB.
                        if (sizeInBytes <= 999.9)
                        {
                            // show in kb
                            size = string.Format(Resources.localKilobyteFormat, sizeInBytes);
                        }
                        else
                        {
                            // E = D/1024 , “XX.X MB” if E <= 999.9
                            sizeInBytes = sizeInBytes / 1024;
                            if (sizeInBytes <= 999.9)
                            {
                                // show in mb
                                size = string.Format(Resources.localMegabyteFormat, sizeInBytes);
                            }
                            else
                            {
                                // F = E / 1024 “X.XX GB” 
                                sizeInBytes = sizeInBytes / 1024;
                                // show in gb
                                size = string.Format(Resources.localGigabyteFormat, sizeInBytes);
                            }
                        }
                    }
                }
                catch
                {
                    // Replaces any partially built result, so callers never get a half-formatted
                    // value.
                    size = Resources.localUnknown;
                }
            }

            return size;
        }
    }
}
