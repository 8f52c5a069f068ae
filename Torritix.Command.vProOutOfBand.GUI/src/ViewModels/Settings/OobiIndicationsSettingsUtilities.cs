using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Indications.API;
using static Torritix.Command.vProOutOfBand.GUI.RegistryPath;
using Torritix.CommonFramework.Services;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings
{
    public class OobiIndicationsSettingsUtilities
    {
        private static readonly string RootKey = "HKLM\\Software\\Torritix\\CommandIntelvProOutOfBand";
        private static readonly string ValueFromRootFormat = RootKey + @"\{0}";
        // Set to "true" or "false" to override the Indications service state reported to the GUI.
        private static readonly string TestForceIsServiceStateRunning = string.Format(ValueFromRootFormat, "TestForceIsServiceStateRunning");

        /// <summary>
        /// Queries the backend global settings object to determine whether the "Unsubscribe All" global setting is true
        /// or not.
        /// </summary>
        /// <returns>True if the backend global settings object is true for the "Unsubscribe All" setting, false otherwise.</returns>
        public static bool IsUnsubscribeAllInProgress()
        {
            bool isUnsubscribeAllInProgress = false;

            try
            {
                GlobalSettingsObject gso = MainViewModel.IndicationsApi.GetGlobalSettings();

                if (gso == null)
                {
                    // Throwing routes a missing settings object through the same error report as a
                    // backend failure; the method then returns false.
                    throw new System.Exception("Unable to retrieve global settings from the backend. Treating 'Unsubscribe All' " +
                        "operation state as not in progress.");
                }

                isUnsubscribeAllInProgress = gso.UnsubscribeAll;
            }
            catch (System.Exception ex)
            {
                // Errors are reported as non-fatal, and the method falls back to "not in
                // progress".
                MainViewModel.ApplicationError(ex, "GUI-SetVM5", ApplicationErrorType.Error, true);
            }

            return isUnsubscribeAllInProgress;
        }

        /// <summary>
        /// Queries the backend global settings object to determine whether the listener IP address setting is valid
        /// or not.
        /// </summary>
        /// <returns>True if the listener IP address setting is valid.No validation is performed other than checking for null or empty string.</returns>
        public static bool IsListenerIpAddressValid()
        {
            bool isListenerIpAddressValid = false;

            try
            {
                GlobalSettingsObject gso = MainViewModel.IndicationsApi.GetGlobalSettings();

                if (gso == null)
                {
                    throw new System.Exception("Unable to retrieve global settings from the backend. Treating 'Listener IP' " +
                        "address setting as invalid.");
                }

                // Any non-empty ListenerIP counts as valid; its format is not checked.
                isListenerIpAddressValid = !string.IsNullOrEmpty(gso.ListenerIP);
            }
            catch (System.Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SetVM6", ApplicationErrorType.Error, true);
            }

            return isListenerIpAddressValid;
        }

        /// <summary>
        /// Queries the backend global settings object to determine whether the listener port number setting is valid
        /// or not.
        /// </summary>
        /// <returns>True if the listener port number setting is valid and within the expected range of values.</returns>
        public static bool IsListenerPortNumberValid()
        {
            bool listenerPortNumberValid = false;

            try
            {
                // Each check fetches global settings separately, so Initialize queries the backend
                // once per check.
                GlobalSettingsObject gso = MainViewModel.IndicationsApi.GetGlobalSettings();

                if (gso == null)
                {
                    throw new System.Exception("Unable to retrieve global settings from the backend. Treating 'Listener Port' " +
                        "number setting as invalid.");
                }

                IndicationSettings indicationSettings = new IndicationSettings();

                // A constructor never yields null, so this branch never runs; failures surface as
                // exceptions caught below.
                if (indicationSettings == null)
                {
                    throw new System.Exception("Unable to create an IndicationSettings object. Treating 'Listener Port' " +
                        "number setting as invalid.");
                }

                // This represents the expected range of Ports the backend will allow.
                if (gso.ListenerPort >= indicationSettings.PortNumberMinimum &&
                    gso.ListenerPort <= indicationSettings.PortNumberMaximum)
                {
                    listenerPortNumberValid = true;
                }
            }
            catch (System.Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SetVM7", ApplicationErrorType.Error, true);
            }

            return listenerPortNumberValid;
        }

        private static string GetTestForceIsServiceStateRunningRegistryValue()
        {
            string value = string.Empty;
            // The empty string is passed as the default for ReadValue, so an absent registry value
            // means no override.
            value = ReadValue(TestForceIsServiceStateRunning, value);

            return value;
        }

        /// <summary>
        /// Queries the Indications service to see if it is running, but overrides the result based on
        /// HKLM\Software\Torritix\CommandIntelvProOutOfBand\TestForceIsServiceStateRunning.
        /// </summary>
        /// <returns>True if the service is running, or if TestForceIsServiceStateRunning is set to "true".</returns>
        public static bool IsIndicationsServiceRunning()
        {
            bool isServiceRunning = false;

            string serviceFlag = GetTestForceIsServiceStateRunningRegistryValue();

            if (!string.IsNullOrEmpty(serviceFlag))
            {
                // The comparison is case-sensitive and ordinal, so "True" or "TRUE" is ignored and
                // the real service state is queried.
                if (serviceFlag.Equals("true"))
                {
                    return true;
                }
                else if (serviceFlag.Equals("false"))
                {
                    return false;
                }
            }

            try
            {
                // A new connection is created for every call instead of using
                // MainViewModel.IndicationsApi.
                IndicationsAPIConnection api = new IndicationsAPIConnection();

                if (api == null)
                {
                    throw new System.Exception("Unable to create an IndicationsAPIConnection object. Treating Indications " +
                        "service as not running.");
                }

                ServiceState indicationsServiceStatus = api.GetIndicationsServiceStatus();

                // Only the running state counts; any other state, including a transitional one,
                // reports false.
                if (indicationsServiceStatus == ServiceState.ServiceStateRunning)
                {
                    isServiceRunning = true;
                }
            }
            catch (System.Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SetVM8", ApplicationErrorType.Error, true);
            }

            return isServiceRunning;
        }
    }
}
