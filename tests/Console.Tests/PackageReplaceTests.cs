/*
 * Imports a Monitor package twice from the same update package, answering Yes to replace it the
 * second time. It then checks that the repository holds no trace of the old package ID and that
 * the program, distribution point and console folder item all point at the new one.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// A package the Monitor import wizard replaces, as the site's repository holds it afterwards.
    /// </summary>
    public class PackageReplaceTests
    {
        [Fact]
        public void AReplacedMonitorPackageLeavesNoRowsOfTheOldOne()
        {
            using (var site = new ConsoleSite())
            {
                string dup = ImportWizardTests.MonitorDup(site, withMof: false);
                Assert.True(ImportWizardTests.ImportMonitorPackage(site, dup, "--do", "ImportPackageForm.MOFImport=false") == 0, site.Output);
                string oldId = (string)site.Instances("SMS_Package").Single()["PackageID"];
                // The import also files the package in a console folder, and that folder item's
                // InstanceKey is the package ID.
                Assert.Equal(oldId, (string)site.Instances("SMS_ObjectContainerItem").Single()["InstanceKey"]);

                Assert.True(ImportWizardTests.ImportMonitorPackage(site, dup, "--do", "ImportPackageForm.MOFImport=false", "--answer", "Yes") == 0, site.Output);

                string newId = (string)site.Instances("SMS_Package").Single()["PackageID"];
                Assert.NotEqual(oldId, newId);
                // Searches the whole repository text, so any class still holding the old ID fails
                // the test.
                Assert.DoesNotContain(oldId, File.ReadAllText(site.Repository));
                Assert.All(new[] { "SMS_Program", "SMS_DistributionPoint" }, row => Assert.Equal(newId, (string)site.Instances(row).Single()["PackageID"]));
                Assert.Equal(newId, (string)site.Instances("SMS_ObjectContainerItem").Single()["InstanceKey"]);
            }
        }
    }
}
