/*
 * Sealed computer entity; its constructors only forward the name and parent path to the base.
 */
namespace ServiceContracts.Ad
{
    public sealed class AdComputer : AdEntity
    {
        public AdComputer(string name) : base(name)
        {
        }

        public AdComputer(string name, AdPath path) : base(name, path)
        {
        }
    }
}
