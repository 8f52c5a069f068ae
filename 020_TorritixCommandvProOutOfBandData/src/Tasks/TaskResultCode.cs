namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Result code override for WS-MAN response status
    /// </summary>
    public enum TaskResultCode
    {
        /// <summary>
        /// Members after NotRun are numbered implicitly: Successful is 1 through Error 4, then the
        /// values resume after the explicit 6, running NoChange 7 to AccessDeniedBiosPwdIsSet 11.
        /// Value 5 is not used. Inserting a member shifts every implicit value after it.
        /// </summary>
        NotRun = 0,
        Successful,
        Unavailable,
        Unsupported,
        Error,
        InvalidBIOSPasswordLength = 6,
        NoChange, 
        Warning,
        Armed,
        UnArmed,
        AccessDeniedBiosPwdIsSet
    }
}
