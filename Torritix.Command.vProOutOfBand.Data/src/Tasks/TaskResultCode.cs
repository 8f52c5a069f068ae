/*
 * Lists the outcome codes a task can record. Many alternative names fold onto a few numeric
 * values, so different spellings compare equal and store the same number.
 */
namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Result code override for WS-MAN response status
    /// </summary>
    public enum TaskResultCode
    {
        NotRun = 0,
        /// <summary>
        /// Values count up from NotRun = 0: Successful 1, Unavailable 2, Unsupported 3, Error 4.
        /// The value 5 has no member.
        /// </summary>
        Successful,
        Unavailable,
        Unsupported,
        Error,
        /// <summary>
        /// Fixed at 6, so the members after it run from NoChange 7 to WipeComplete 14. Inserting a
        /// member below this line shifts every later number.
        /// </summary>
        InvalidBIOSPasswordLength = 6,
        NoChange, 
        Warning,
        Armed,
        UnArmed,
        AccessDeniedBiosPwdIsSet,
        NotApplicable,
        WipeInProgress,
        WipeComplete,
        // The names the callers use for the codes above.
        Success = Successful,
        /// <summary>
        /// Aliases add no values. ToString returns one name for the shared value, not necessarily
        /// the alias written. Two aliases of one value cannot both be case labels in one switch.
        /// </summary>
        SUCCESS = Successful,
        RESULT_OK = Successful,
        RESULT_SUCCESSFUL = Successful,
        Completed = Successful,
        /// <summary>
        /// Equals Warning (8), not Successful, so it fails an equality check against Successful.
        /// </summary>
        SuccessfulWithWarnings = Warning,
        Noop = NotRun,
        TaskNotStarted = NotRun,
        ERROR = Error,
        Failed = Error,
        FAIL = Error,
        RESULT_FAILED = Error,
        ERR_EXEC = Error,
        ERR_CLIENT = Error,
        ERR_INVALID = Error,
        Invalid_Input = Error,
        UnknownError = Error,
        BiosReject = Error,
        ERROR_MANAGEABILITY_ACCESS = Error,
        PROVISIONING_ACCESS_ERROR = Error,
        RESULT_SUCCESSFUL_CONFIGURATION_FAILED = Error,
        RESULT_TRUST_RELATIONSHIP_NOT_ESTABLISHED = Error,
        RESULT_BIOS_CONFIGURATION_UNSUCCESSFUL_SET_BIOS_PASSWORD = Error,
        ClientUnavailable = Unavailable,
        Unable_To_Connect = Unavailable,
        CONNECTION_FAILED = Unavailable,
        LOST_CONNECTION = Unavailable,
        ERROR_NOT_READY = Unavailable,
        VPRO_TO_CLOUD_UNAVAILABLE = Unavailable,
        RESULT_CONNECTION_ERROR = Unavailable,
        RESULT_UNAVAILABLE_CLIENT = Unavailable,
        RESULT_NO_BATTERY = Unavailable,
        NotSupported = Unsupported,
        RESULT_UNSUPPORTED_SYSTEM = Unsupported,
        RESULT_AMT_UNSUPPORTED = Unsupported,
        UNSUPPORTED_POWER_PACKAGE = Unsupported,
        TaskFailedUnsupportedConfiguration = Unsupported,
        TaskFailedInvalidBIOSPasswordLength = InvalidBIOSPasswordLength,
        TaskFailedAccessDeniedBIOSPasswordIsSet = AccessDeniedBiosPwdIsSet,
        NoConfigurationChange = NoChange,
        No_Change = NoChange,
        NO_CHANGE = NoChange,
        No_Configuration_Change = NoChange,
        TaskArmed = Armed,
        BIOSWipeArmed = Armed,
        TaskUnArmed = UnArmed,
        BIOSWipeUnArmed = UnArmed
    }
}
