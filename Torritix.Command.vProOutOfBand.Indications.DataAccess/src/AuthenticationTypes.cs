/*
 * Numbers two authentication schemes, Kerberos and Digest, starting at one.
 */
namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    internal enum AuthenticationTypes
    {
        Kerberos = 1,
        Digest = 2
    }
}
