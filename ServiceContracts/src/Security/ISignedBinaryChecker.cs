/*
 * Declares a single check reporting whether a named binary file carries an Authenticode signature.
 */
namespace ServiceContracts.Security
{
    public interface ISignedBinaryChecker
    {
        bool IsAuthenticodeSigned(string binaryFileName);
    }
}
