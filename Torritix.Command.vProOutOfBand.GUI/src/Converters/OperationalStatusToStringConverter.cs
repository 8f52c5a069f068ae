using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the OperationalStatus value to a string.
    /// </summary>
    [ValueConversion(typeof(OperationalStatus), typeof(string))]
    public class OperationalStatusToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a OperationalStatus value to a string.
        /// </summary>
        /// <param name="value">
        ///     OperationalStatus value to be converted.
        /// </param>
        /// <param name="targetType">
        ///     Type is to be converted to (unused).
        /// </param>
        /// <param name="parameter">
        ///     Param - not used
        /// </param>
        /// <param name="culture">
        ///     Culture - not used
        /// </param>
        /// <returns>
        ///     This method returns a string value the converted OperationalStatus Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Stays empty for a null input or when the resource lookup throws.
            string result = string.Empty;

            // Only convert non-null inputs
            if (value != null)
            {
                try
                {
                    // A value that is not an OperationalStatus becomes null here and takes the
                    // unknown label.
                    OperationalStatus? convert = value as OperationalStatus?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // Keys are looked up in the application resources after the switch; a
                        // missing key makes the lookup fail and the result stay empty.
                        switch (convert)
                        {
                            case OperationalStatus.Aborted:
                                convertedResult = "localAborted";
                                break;
                            // Several keys here, such as localDegraded, localOther and
                            // localStarting, are shared with other converters, so changing one
                            // resource text changes every screen that uses it.
                            case OperationalStatus.Completed:
                                convertedResult = "localCompleted";
                                break;
                            case OperationalStatus.Degraded:
                                convertedResult = "localDegraded";
                                break;
                            case OperationalStatus.Dormant:
                                convertedResult = "localDormant";
                                break;
                            case OperationalStatus.Error:
                                convertedResult = "localError";
                                break;
                            case OperationalStatus.InService:
                                convertedResult = "localInService";
                                break;
                            case OperationalStatus.LostCommunication:
                                convertedResult = "localLostCommunication";
                                break;
                            case OperationalStatus.NoContact:
                                convertedResult = "localNoContact";
                                break;
                            // HealthState.NonRecoverable maps to this same key in its converter,
                            // so both show the same text.
                            case OperationalStatus.NonRecoverableError:
                                convertedResult = "localNonRecoverableError";
                                break;
                            case OperationalStatus.Ok:
                                convertedResult = "localOk";
                                break;
                            case OperationalStatus.Other:
                                convertedResult = "localOther";
                                break;
                            case OperationalStatus.PowerMode:
                                convertedResult = "localPowerMode";
                                break;
                            case OperationalStatus.PredictiveFailure:
                                convertedResult = "localPredictiveFailure";
                                break;
                            case OperationalStatus.Starting:
                                convertedResult = "localStarting";
                                break;
                            case OperationalStatus.Stopped:
                                convertedResult = "localStopped";
                                break;
                            case OperationalStatus.Stopping:
                                convertedResult = "localStopping";
                                break;
                            case OperationalStatus.Stressed:
                                convertedResult = "localStressed";
                                break;
                            case OperationalStatus.SupportingEntityInError:
                                convertedResult = "localSupportingEntityInError";
                                break;
                            case OperationalStatus.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            // Values with no case, including ones added to the enum later, fall
                            // back to the unknown label.
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // Exceptions from the lookup are swallowed and the binding gets an empty
                    // string.
                    result = App.LoadResource<string>(convertedResult);
                }
                catch (Exception)
                {
                    // Skip and return String.Empty
                }
            }
            return result;
        }

        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert back a string.
        /// </summary>
        /// <param name="value">
        ///     String value to be converted back (unused).
        /// </param>
        /// <param name="targetType">
        ///     Type is to be converted back to (unused).
        /// </param>
        /// <param name="parameter">
        ///     Param - not used
        /// </param>
        /// <param name="culture">
        ///     Culture - not used
        /// </param>
        /// <returns>
        ///     This method does not return; it always throws since
        ///     it is not implemented.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            /* Not required */
            throw new NotImplementedException();
        }      
    }
}
