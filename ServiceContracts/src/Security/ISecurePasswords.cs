/*
 * Declares a two-step contract: a password is turned into a protected string form, then stored and
 * fetched by key in that form.
 */
namespace ServiceContracts.Security
{
    public interface ISecurePasswords
    {
        string ProtectPassword(string password);
        string UnprotectPassword(string protectedPassword);

        void StoreProtectedPassword(string key, string protectedPassword);
        string RetrieveProtectedPassword(string key);
    }
}
