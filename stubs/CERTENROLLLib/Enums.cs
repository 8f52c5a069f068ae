// Stands in for the enumerations of the CertEnroll COM library (certenroll.dll): the members callers use.
namespace CERTENROLLLib
{
    public enum X509CertificateEnrollmentContext
    {
        ContextUser = 1,
        ContextMachine = 2,
        ContextAdministratorForceMachine = 3
    }

    public enum EncodingType
    {
        XCN_CRYPT_STRING_BASE64HEADER = 0,
        XCN_CRYPT_STRING_BASE64 = 1,
        XCN_CRYPT_STRING_BINARY = 2,
        XCN_CRYPT_STRING_ANY = 7
    }

    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_COMMA_FLAG = 0x4000000
    }

    public enum X509PrivateKeyVerify
    {
        VerifyNone = 0,
        VerifyAllowUI = 4
    }

    public enum X509KeySpec
    {
        XCN_AT_NONE = 0,
        XCN_AT_KEYEXCHANGE = 1,
        XCN_AT_SIGNATURE = 2
    }

    public enum X509PrivateKeyUsageFlags
    {
        XCN_NCRYPT_ALLOW_USAGES_NONE = 0,
        XCN_NCRYPT_ALLOW_SIGNING_FLAG = 2
    }

    public enum X509PrivateKeyExportFlags
    {
        XCN_NCRYPT_ALLOW_EXPORT_NONE = 0,
        XCN_NCRYPT_ALLOW_EXPORT_FLAG = 1
    }

    public enum InstallResponseRestrictionFlags
    {
        AllowNone = 0,
        AllowNoOutstandingRequest = 2
    }
}
