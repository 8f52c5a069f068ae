/*
 * Sealed user entity whose constructors only forward the name and parent path.
 */
namespace ServiceContracts.Ad
{
    public sealed class AdUser : AdEntity
    {
        public AdUser(string name) : base(name)
        {
        }

        public AdUser(string name, AdPath path) : base(name, path)
        {
        }
    }
}
