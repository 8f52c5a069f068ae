/*
 * Sealed group kind whose IsSecurityGroup is always true; its constructors forward the name and
 * path to the base.
 */
namespace ServiceContracts.Ad
{
    public sealed class AdSecurityGroup : AdGroup
    {
        public AdSecurityGroup(string name) : base(name)
        {
        }

        public AdSecurityGroup(string name, AdPath path) : base(name, path)
        {
        }

        public override bool IsSecurityGroup => true;
    }
}
