using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using Xunit;

namespace ConfigMgrKit.Tests
{
    /// <summary>
    /// The integration kit on the stand-in SMS provider: a repository file with one site whose
    /// provider is this machine, and the console's registry values pointing at it.
    /// </summary>
    public class IntegrationKitTests : IDisposable
    {
        private const string ConfigMgrKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid().ToString("N"));
        private readonly string _repository;

        public IntegrationKitTests()
        {
            Directory.CreateDirectory(_dir);
            _repository = Path.Combine(_dir, "repository.json");
            File.WriteAllText(_repository, @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Dns.GetHostName() + @""", ""SiteCode"": ""KIT"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_KIT"": { ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""KIT"", ""SiteName"": ""Kit site"", ""Version"": ""5.00.8968.1000"" } ] } } } }");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", _repository);
            Registry.SetValue(ConfigMgrKey + @"\AdminUI\Connection", "Server", Dns.GetHostName());
            Registry.SetValue(ConfigMgrKey + @"\Setup", "UI Installation Directory", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            //DBG Directory.Delete(_dir, true);
        }

        private string WriteConfig(string body)
        {
            string file = Path.Combine(_dir, "install.xml");
            File.WriteAllText(file, "<InstallConfiguration>" + body + "</InstallConfiguration>");
            return file;
        }

        [Fact]
        public void InstallerCreatesAFolderAndAPackageInItThatAreFoundAgain()
        {
            string source = Directory.CreateDirectory(Path.Combine(_dir, "source")).FullName;
            string config = WriteConfig(@"
  <Folders><Folder ID=""KitFolder"" Action=""Create""><Name>Kit Tools</Name><ObjectType>Package</ObjectType></Folder></Folders>
  <Packages><SWDPackage ID=""KitPackage"" Action=""Create""><Name>Kit_Package</Name><Manufacturer>Torritix</Manufacturer>
    <Description>Kit tools</Description><Version>1.2</Version><PkgSourcePath>" + source + @"</PkgSourcePath>
    <Folder Action=""Create"" FolderName=""Kit Tools"" /></SWDPackage></Packages>");

            var installer = new SccmObjectInstaller();
            string logReturn;
            int result = installer.InstallComponentsFromXmlFile(config, _dir, out logReturn);

            Assert.True(result == 0, logReturn);
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            IResultObject package = IntegrationKitUtilities.GetPackageByName(connection, "Kit_Package", IntegrationKitUtilities.PackageType.SoftwarePackage, "1.2");
            Assert.NotNull(package);
            string packageId = IntegrationKitUtilities.GetROStringProperty(package, "PackageID");
            Assert.StartsWith("KIT", packageId);
            Assert.Equal(source, IntegrationKitUtilities.GetROStringProperty(package, "PkgSourcePath"));
            Assert.Null(IntegrationKitUtilities.GetPackageByName(connection, "Kit_Package", IntegrationKitUtilities.PackageType.SWDPackage, "9.9"));

            IResultObject folder = IntegrationKitUtilities.GetFolderByName(connection, "Kit Tools", IntegrationKitUtilities.ContainerItemType.Package, null);
            Assert.NotNull(folder);
            int? folderId = IntegrationKitUtilities.GetROIntegerProperty(folder, "ContainerNodeID");
            Assert.Equal(folderId, IntegrationKitUtilities.GetFolderIdForPackage(connection, packageId));
            string cache = File.ReadAllText(Path.Combine(_dir, SccmObjectInstaller.INSTALLEDCOMPONENTSCACHEFILENAME));
            Assert.Contains("<Folder ID=\"KitFolder\">", cache);
            Assert.Contains(">" + packageId + "</InstanceKey>", cache);
        }
    }
}
