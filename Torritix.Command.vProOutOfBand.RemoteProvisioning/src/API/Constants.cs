namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    // This object is used by the Automation program to represent the
    // return code for CreatePfxFile API. Its values need to stay
    // in sync with the Automation version.
    public enum CreatePfxFileReturnCodes
    {
        /// <summary>
        /// Success must stay at 0 and the order must not change, because the numeric values are
        /// shared with the Automation program.
        /// </summary>
        Success,
        GeneralError,
        ServerCertificateFileDoesNotExist,
        CompleteCsrGeneralError,
        CompleteCsrCertificateChainError,
        ExportToPfxFileError
    }

    public enum CreateCsrFileStringReturnCodes
    {
        Success,
        Error,
        AlreadyExists
    }

    public enum DeletePrivateKeyReturnCodes
    {
        Success,
        Error,
        DoesNotExist,
        // The name the GUI (015) uses for the member above.
        Failed = Error
    }

    public enum DoesPrivateKeyExistReturnCodes
    {
        /// <summary>
        /// Unlike the other enums, Error is 0 here, so a default value reads as an error.
        /// </summary>
        Error,
        PrivateKeyExists,
        PrivateKeyDoesNotExist,
        // The name the GUI (015) uses for the member above.
        Failed = Error
    }
}
