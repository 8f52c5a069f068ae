/*
 * Builds catalog entries that share one package, title, info address and origin file size, varying
 * only the product version and the installable rule items. It then checks what
 * SoftwareGalleryApplication derives from them: the architectures listed for each OS, the combined
 * architecture, the title, the retired state, the size text and the driver id.
 */
using System;
using System.IO;
using System.Linq;
using ServiceContracts.Sccm;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using Xunit;

namespace Gallery.Tests
{
    /// <summary>
    /// How the wizard's list reads a catalog entry: its platforms (OS and architecture) from the
    /// installable rules, its retired state and its size.
    /// </summary>
    public class CatalogRuleTests
    {
        /// <summary>
        /// The given rules become the items of the IsInstallable And. The info address's query
        /// carries driverId=AGT10, and the origin file is 2,500,000 bytes.
        /// </summary>
        private static SoftwareGalleryApplication Entry(string productVersion, params object[] rules)
        {
            return new SoftwareGalleryApplication(new SystemsManagementCatalogApplication
            {
                Properties = new CatalogProperties { PackageId = GalleryTests.Agent10, PublicationState = "Published", MoreInfoUrl = "http://site/info?driverId=AGT10" },
                LocalizedProperties = new CatalogLocalizedProperties { DisplayTitle = "Torritix Agent" },
                InstallableItem = new CatalogInstallableItem
                {
                    OriginFile = new CatalogOriginFile { Size = 2500000 },
                    ApplicabilityRules = new InstallableItemApplicabilityRules
                    {
                        IsInstallable = new InstallableItemApplicabilityRulesIsInstallable { ProductVersion = productVersion, And = new And { Items = rules } },
                    },
                },
            });
        }

        /// <summary>
        /// One platform alternative, which pairs an OS version with a processor architecture code.
        /// </summary>
        private static AndOrAnd Platform(byte major, byte minor, ushort architecture) =>
            new AndOrAnd { WindowsVersion = new WindowsVersion { MajorVersion = major, MinorVersion = minor }, Processor = new Processor { Architecture = architecture } };

        [Fact]
        public void PlatformAlternatives_GiveEachOsWithItsArchitecture()
        {
            // The two alternatives sit in one AndOr beside a WMI query. The expected list holds
            // only the two platforms, so the query adds no platform of its own.
            var entry = Entry("1.0", new AndOr { And = new[] { Platform(6, 1, 9), Platform(10, 0, 12) } }, new WmiQuery { Class = "Win32_ComputerSystem" });

            Assert.Equal(new[] { "Windows 7 / Server 2008 R2 x64", "Windows 10 / Server 2016 - 2019 Arm x64" },
                entry.SupportedPlatforms.Select(p => p.Key.Version + " " + string.Join(",", p.Value.Select(a => a.Architecture))));
            // Two distinct architectures across the platforms, here x64 and Arm x64, read as
            // "Both".
            Assert.Equal("Both", entry.Architecture);
            // The title is the display title followed by the product version.
            Assert.Equal("Torritix Agent 1.0", entry.Title);
        }

        [Fact]
        public void WindowsVersionWithoutProcessor_SupportsX86AndX64()
        {
            var entry = Entry("2.0", new WindowsVersion { MajorVersion = 6, MinorVersion = 3 });

            var platform = entry.SupportedPlatforms.Single();
            Assert.Equal("Windows 8.1 / Server 2012 R2", platform.Key.Version);
            // With no processor rule, both x86 and x64 are listed, in that order.
            Assert.Equal(new[] { "x86", "x64" }, platform.Value.Select(a => a.Architecture));
            Assert.Equal("Both", entry.Architecture);
        }

        [Fact]
        public void SinglePlatform_NamesItsArchitecture_AndAnUnlistedVersionHasNoOsName()
        {
            // Version 11.0 is not in the OS name list, so its key's Version is null; architecture
            // code 0 reads as x86.
            var entry = Entry("1.1", Platform(11, 0, 0));

            Assert.Null(entry.SupportedPlatforms.Single().Key.Version);
            Assert.Equal("x86", entry.Architecture);
            // An entry whose rules name no platform has no architecture at all.
            Assert.Null(Entry("1.1", new WmiQuery()).Architecture);
        }

        [Fact]
        public void ExpiredPublicationState_ReadsAsRetired()
        {
            var entry = Entry("1.0");
            Assert.False(entry.IsRetired);

            // Only the publication state is set here, so reading the retired state needs nothing
            // else from the entry.
            var expired = new SoftwareGalleryApplication(new SystemsManagementCatalogApplication { Properties = new CatalogProperties { PublicationState = "Expired" } });
            Assert.True(expired.IsRetired);
            // 2,500,000 bytes / 1,000,000 = 2.5, formatted with two decimals in the current
            // culture and suffixed "MB".
            Assert.Equal(2.5.ToString("N2") + "MB", entry.Size);
            // The driver id is the driverId value from the entry's info address query.
            Assert.Equal("AGT10", entry.DriverId);
        }
    }
}
