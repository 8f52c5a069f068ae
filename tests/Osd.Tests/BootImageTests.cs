/*
 * Checks how OSDImport lists boot images, refreshes one from the SMS provider, and judges WinPE
 * driver library cabs against boot images. Each test opens a StandInSite with the two boot image
 * instances below and disposes it at the end of the using block, with OSDImport created inside
 * that block. Driver versions come from the Description text of each instance: A05 for x64 and A09
 * for x86. A cab of version A07 counts as newer than A05 and older than A09.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Xunit;

namespace Osd.Tests
{
    /// <summary>Boot images and WinPE driver libraries as the import wizard checks them through OSDImport.</summary>
    public class BootImageTests
    {
        /// <summary>
        /// A JSON fragment opening with a comma, which StandInSite takes; the doubled backslashes
        /// in PkgSourcePath are JSON escapes and read back as a single UNC path.
        /// </summary>
        private const string BootImages = @", ""SMS_BootImagePackage"": { ""instances"": [
  { ""PackageID"": ""TST00001"", ""Name"": ""Boot image (x64)"", ""Architecture"": ""x64"", ""Version"": ""10.0.19041.1"", ""ImageOSVersion"": ""10.0.19041.1"",
    ""Description"": ""Torritix Version:A05"", ""PkgSourcePath"": ""\\\\cm\\boot\\x64\\boot.wim"" },
  { ""PackageID"": ""TST00002"", ""Name"": ""Boot image (x86)"", ""Architecture"": ""x86"", ""Version"": ""10.0.19041.1"", ""ImageOSVersion"": ""10.0.19041.1"",
    ""Description"": ""Torritix Version:A09"", ""PkgSourcePath"": ""\\\\cm\\boot\\x86\\boot.wim"" } ] }";

        [Fact]
        public void BootImagesAreListedAndRefreshedFromTheProvider()
        {
            using (new StandInSite(BootImages))
            {
                var import = new OSDImport();

                Assert.Equal(new[] { "Boot image (x64)", "Boot image (x86)" }, import.GetBootImagesList().OrderBy(n => n));

                // Only the name and OS version are known before the refresh; the rest is filled in
                // from the instance with the same Name.
                var image = new BootImage("Boot image (x64)", "9") { OSVersion = new Version("10.0.19041.1") };
                import.BootImageUtilities.RefreshBootImage(image);
                Assert.Equal(new[] { "TST00001", "x64", @"\\cm\boot\x64\boot.wim" }, new[] { image.PackageID, image.Architecture, image.PkgSourcePath });
                // The text after "Version:" in the Description becomes the driver version list.
                Assert.Equal(new[] { "A05" }, image.TorritixDriverVersionList);
            }
        }

        [Fact]
        public void AWinPELibraryIsCheckedAgainstTheSelectedBootImages()
        {
            using (new StandInSite(BootImages))
            {
                var import = new OSDImport();
                string winPE = StandInSite.Data("WinPE10-x64-A07.cab");

                Assert.Equal(WinPECABValidationErrors.None, import.ValidateCAB(winPE, new List<string> { "Boot image (x64)" }));
                // The same A07 cab is fine for the x64 image, which holds A05, but it is older
                // than the A09 of the x86 image.
                Assert.Equal(WinPECABValidationErrors.OlderDriverVersion, import.ValidateCAB(winPE, new List<string> { "Boot image (x86)" }));
                // Called without a boot image list, the check still rejects a cab that is not a
                // WinPE driver library.
                Assert.Equal(WinPECABValidationErrors.InvalidWinPEDriverLibrary, import.ValidateCAB(StandInSite.Data("Latitude7400-win10-A05.cab")));
                // Traced from the expected value: WinPE, then version A07, then the part of
                // WINPE10_A07 before its underscore, then x64, all joined by dashes.
                Assert.Equal("WinPE-A07-WINPE10-x64", import.BootImageUtilities.GenerateBootImageName("A07", "WINPE10_A07", "x64"));
            }
        }

        [Fact]
        public void ACabIsAllowedIntoABootImageWithNoDriverVersionsOrOnlyOlderOnes()
        {
            using (new StandInSite(BootImages))
            {
                BootImageUtils utils = new OSDImport().BootImageUtilities;
                var cab = new CabInformation(StandInSite.Data("WinPE10-x64-A07.cab")) { Version = "A07" };

                // A boot image with no driver versions accepts the cab and leaves the message
                // empty; one holding only A05 accepts it too, while one holding the newer A09
                // refuses it and fills the message.
                Assert.True(utils.AreDriversAllowedInBootImage(new BootImage("Boot image (x64)", "x64"), cab, out string message));
                Assert.Equal(string.Empty, message);
                Assert.True(utils.AreDriversAllowedInBootImage(new BootImage("Boot image (x64)", "x64") { TorritixDriverVersionList = { "A05" } }, cab, out message));
                Assert.False(utils.AreDriversAllowedInBootImage(new BootImage("Boot image (x86)", "x86") { TorritixDriverVersionList = { "A09" } }, cab, out message));
                Assert.NotEqual(string.Empty, message);
            }
        }
    }
}
