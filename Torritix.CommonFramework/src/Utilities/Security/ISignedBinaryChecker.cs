/*
 * A check of whether a named binary carries an Authenticode signature.
 */
namespace Utilities.Security
{
    internal interface ISignedBinaryChecker
    {
        bool IsAuthenticodeSigned(string binaryFileName);
    }
}
