namespace ServiceContracts.Cert {
    public enum CertReturnCodes {
        Success,
        Error,
        NotImplemented,
        AlreadyExists,
        DoesNotExist
    }
}
