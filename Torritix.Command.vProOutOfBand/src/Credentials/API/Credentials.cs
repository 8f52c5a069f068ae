/*
 * Plain data holder for a user name, password string and Kerberos flag.
 */
namespace Torritix.Command.vProOutOfBand.Credentials.API
{
    public class Credentials
    {
        public string MEUserName { get; set; }
        public string MEEncryptedPassword { get; set; }
        public bool Kerberos { get; set; }
    }
}
