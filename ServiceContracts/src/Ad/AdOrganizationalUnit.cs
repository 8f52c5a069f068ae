/*
 * Sealed group kind whose IsSecurityGroup is always false; its constructors forward the name and
 * path to the base.
 */
namespace ServiceContracts.Ad
{
    public sealed class AdOrganizationalUnit : AdGroup
    {
        public AdOrganizationalUnit(string name) : base(name)
        {
        }

        public AdOrganizationalUnit(string name, AdPath path) : base(name, path)
        {
        }

        public override bool IsSecurityGroup => false;
    }
}
