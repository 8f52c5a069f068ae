/*
 * Copies the description, name, source path and version of a ConfigMgr package into a new
 * SccmPackageObjectData. No other package fields are carried over, and a null package throws
 * NullReferenceException at the first property read.
 */
namespace SccmServices.Adapters
{
    using ConfigMgrWmiApi.CimObjects;
    using ServiceContracts.Sccm;

    internal static class PackageAdapters
    {
        internal static SccmPackageObjectData ConfigMgrPackageToSccmPackageObjectData(Package package)
        {
            var sccmPackageData = new SccmPackageObjectData
            {
                Description = package.Description,
                Name = package.Name,
                PkgSourcePath = package.PkgSourcePath,
                Version = package.Version
            };

            return sccmPackageData;
        }
    }
}
