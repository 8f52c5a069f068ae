/*
 * Abstract group whose subclasses each report IsSecurityGroup as a fixed value.
 */
namespace ServiceContracts.Ad
{
    public abstract class AdGroup : AdEntity
    {
        public AdGroup(string name) : base(name)
        {
        }

        public AdGroup(string name, AdPath path) : base(name, path)
        {
        }

        public abstract bool IsSecurityGroup { get; }
    }
}
