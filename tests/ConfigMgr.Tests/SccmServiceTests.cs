/*
 * Drives SccmService against a file-backed SMS provider and checks its work by reading the
 * repository back over a separate WQL connection. Each test copies site.json to a temp file and
 * points WMI_REPOSITORY at it before it builds the service, so every test starts from the same
 * site and package IDs start again at the first. The variable is process-wide, which is why
 * parallel test runs are turned off for the whole assembly. Failure tests check the return code,
 * the output value and the captured log lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SccmServices;
using ServiceContracts.Logging;
using ServiceContracts.Sccm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigMgr.Tests
{
    /// <summary>
    /// SccmService as its callers use it, against the stand-in SMS provider: each test works on its
    /// own copy of a one-site repository (site TST, provider on localhost).
    /// </summary>
    public class SccmServiceTests : IDisposable
    {
        private readonly string _repository = Path.Combine(Path.GetTempPath(), "configmgr-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Captures every log line so tests can look for the service's message prefixes.
        /// </summary>
        private readonly ListLogger _log = new ListLogger();
        private readonly SccmService _service;
        private readonly SccmServerData _server = new SccmServerData { ServerName = "localhost" };

        public SccmServiceTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.json"), _repository);
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", _repository);
            // Built after the variable is set, so the provider connections the service opens reach
            // this copy.
            _service = new SccmService(_log);
        }

        public void Dispose()
        {
            // Cleared first, so the variable does not keep naming a deleted file.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            File.Delete(_repository);
        }

        /// <summary>
        /// Creates the package with one program that most tests build on; in a fresh copy it gets
        /// ID TST00001, which later queries use directly.
        /// </summary>
        private SccmReturnCodes CreateAcuPackage()
        {
            return _service.CreatePackage(new SccmPackageData
            {
                ServerName = "localhost",
                PackageName = "OOB ACU Config",
                PackageVersion = "1.0",
                PackageSourcePath = @"\\localhost\sms_TST\OSD\Client",
                DoCreateProgram = true,
                ProgramName = "Configure",
                ProgramDescription = "Configures Intel AMT",
                ProgramCommandLine = "ACUConfig.exe ConfigViaRCSOnly",
                ProgramDuration = "30",
            });
        }

        /// <summary>
        /// A direct connection for reading back what the service wrote; callers dispose it with
        /// using.
        /// </summary>
        private static WqlConnectionManager Provider()
        {
            var connection = new WqlConnectionManager(new SmsNamedValuesDictionary());
            connection.Connect("localhost");
            return connection;
        }

        [Fact]
        public void CreatePackage_WithProgram_IsFoundAgainByQuery()
        {
            Assert.Equal(SccmReturnCodes.Success, CreateAcuPackage());

            Assert.Equal(SccmReturnCodes.Success, _service.GetListOfPackagesByNameStartsWithSubstring(_server, "OOB", out List<string> names));
            Assert.Equal(new[] { "OOB ACU Config" }, names);
            Assert.Equal(SccmReturnCodes.Success, _service.GetPackageData(_server, "OOB ACU Config", out SccmPackageObjectData data));
            Assert.Equal(@"\\localhost\sms_TST\OSD\Client", data.PkgSourcePath);

            using (WqlConnectionManager provider = Provider())
            {
                IResultObject package = provider.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_Package WHERE Name = 'OOB ACU Config'").Single();
                // The first package in a fresh copy takes the site code followed by 00001.
                Assert.Equal("TST00001", package["PackageID"].StringValue);
                // Fetches the program by its object path, using both keys.
                IResultObject program = provider.GetInstance("SMS_Program.PackageID='TST00001',ProgramName='Configure'");
                Assert.Equal("ACUConfig.exe ConfigViaRCSOnly", program["CommandLine"].StringValue);
                // ProgramDuration was passed as the string 30 and reads back as the integer 30.
                Assert.Equal(30, program["Duration"].IntegerValue);
            }
        }

        [Fact]
        public void CreateDiscoverTaskSequence_FromTemplate_StepsReadBack()
        {
            // The task sequence names this package, so the package must exist first; its return
            // code is not checked here.
            CreateAcuPackage();

            Assert.Equal(SccmReturnCodes.Success, _service.CreateDiscoverTaskSequence(new SccmTaskSequenceData
            {
                ServerName = "localhost",
                TaskSequenceName = "Discover AMT",
                PackageName = "OOB ACU Config",
            }));

            using (WqlConnectionManager provider = Provider())
            {
                IResultObject tsPackage = provider.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_TaskSequencePackage WHERE Name = 'Discover AMT'").Single();
                // The steps are read through GetSequence, which takes the package instance and
                // returns an embedded TaskSequence.
                IResultObject sequence = provider.ExecuteMethod("SMS_TaskSequencePackage", "GetSequence",
                    new Dictionary<string, object> { { "TaskSequencePackage", tsPackage } }).GetSingleItem("TaskSequence");
                IResultObject step = sequence.GetArrayItems("Steps").Single();
                Assert.Equal("Discover Intel AMT", step["Name"].StringValue);
                Assert.Equal("TST00001", step["PackageID"].StringValue);
                // The command line is not the package program's ACUConfig command, so the step
                // comes from the template and not from the program.
                Assert.Equal("EMAConfigTool.exe", step["CommandLine"].StringValue);
            }
        }

        [Fact]
        public void PutPackageInPackageFolder_MovesThePackageIntoTheNewFolder()
        {
            CreateAcuPackage();

            Assert.Equal(SccmReturnCodes.Success, _service.CreateObjectTypeRootFolder("Torritix", ObjectContainerType.PackagePackage, _server));
            Assert.Equal(SccmReturnCodes.Success, _service.PutPackageInPackageFolder("Torritix", "OOB ACU Config", _server));

            using (WqlConnectionManager provider = Provider())
            {
                // The folder and the moved item must both have ObjectType 2 and share one
                // ContainerNodeID.
                IResultObject folder = provider.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_ObjectContainerNode WHERE Name = 'Torritix' AND ObjectType = 2").Single();
                IResultObject item = provider.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_ObjectContainerItem WHERE InstanceKey = 'TST00001'").Single();
                Assert.Equal(folder["ContainerNodeID"].IntegerValue, item["ContainerNodeID"].IntegerValue);
                Assert.Equal(2, item["ObjectType"].IntegerValue);
            }
        }

        [Fact]
        public void ImportHWInventoryClass_ImportsTheEmbeddedMofThroughWmi()
        {
            var mof = new MofFileData { ServerName = "localhost", SiteCode = "TST" };
            // A fresh copy holds no inventory class from the embedded MOF.
            Assert.False(_service.DoesHWInventoryClassInMofExists(mof));

            Assert.Equal(SccmReturnCodes.Success, _service.ImportHWInventoryClass(mof));

            Assert.True(_service.DoesHWInventoryClassInMofExists(mof));
        }

        [Fact]
        public void RemoveHWInventoryClass_LeavesAClassWhoseIdDiffersOnlyWhereTheMofIdHasUnderscores()
        {
            var mof = new MofFileData { ServerName = "localhost", SiteCode = "TST" };
            using (WqlConnectionManager provider = Provider())
            {
                IResultObject other = provider.CreateInstance("SMS_InventoryClass");
                // WQL LIKE treats _ as any single character, so a pattern built from the imported
                // class's underscored ID would also match this ID, which differs from it only at
                // those places.
                other["SMSClassID"].StringValue = "TORRITIX|DCISXDISCOVERYXINFO|1.0";
                other.Put();
            }

            // The look-alike alone must not count as the MOF class being present.
            Assert.False(_service.DoesHWInventoryClassInMofExists(mof));
            Assert.Equal(SccmReturnCodes.Success, _service.ImportHWInventoryClass(mof));
            Assert.Equal(SccmReturnCodes.Success, _service.RemoveHWInventoryClass(mof));

            using (WqlConnectionManager provider = Provider())
            {
                // After the import and the removal, only the look-alike is left.
                Assert.Equal(new[] { "TORRITIX|DCISXDISCOVERYXINFO|1.0" },
                    provider.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_InventoryClass").Select(c => c["SMSClassID"].StringValue));
            }
        }

        [Fact]
        public void CreateApplication_FromACatalogEntry_StoresItWithItsRequirements()
        {
            var app = new SystemsManagementCatalogApplication
            {
                Properties = new CatalogProperties { ConfigMgrAppId = "Application_0b7c", PackageId = "P1", VendorName = "Torritix" },
                LocalizedProperties = new CatalogLocalizedProperties { Title = "Agent", DisplayTitle = "Agent", Language = "en" },
                IsInstallable = new InstallableItemApplicabilityRulesIsInstallable { And = new And { Items = new object[0] } },
                InstallableItem = new CatalogInstallableItem
                {
                    OriginFile = new CatalogOriginFile { FileName = "agent.msi", DirectoryPath = "/nonexistent" },
                    CommandLineInstallerData = new CatalogCommandLineInstallerData { Arguments = "/qn" },
                    ApplicabilityRules = new InstallableItemApplicabilityRules
                    {
                        Metadata = new InstallableItemApplicabilityRulesMetadata { MsiApplicationMetadata = new MsiApplicationMetadata { ProductCode = "{11111111-2222-3333-4444-555555555555}" } },
                        IsInstallable = new InstallableItemApplicabilityRulesIsInstallable
                        {
                            ProductVersion = "2.1",
                            And = new And { Items = new object[] { new WmiQuery { Namespace = @"root\cimv2", Class = "Win32_Processor", Property = "Name", WhereClause = "Name LIKE '%Intel%'" } } },
                        },
                    },
                },
            };

            Assert.Equal(SccmReturnCodes.Success, _service.CreateApplication(_server, app));

            // Status is looked up by the ConfigMgrAppId given in the catalog entry.
            Assert.Equal(SccmReturnCodes.Success, _service.GetSccmApplicationStatus(_server, "Application_0b7c", out SccmAppStatus status));
            Assert.True(status.AppExists);
            Assert.False(status.IsExpired);
        }

        [Fact]
        public void MissingPackage_IsReportedAsAbsent()
        {
            // A missing package returns Failure, but the output object is still set, with a null
            // Name.
            Assert.Equal(SccmReturnCodes.Failure, _service.GetPackageData(_server, "No Such Package", out SccmPackageObjectData data));
            Assert.Null(data.Name);
            Assert.Contains(_log.Lines, l => l.Contains("CRF-GPD02"));
            // For the name search, no match is not an error: it returns Success with an empty
            // list.
            Assert.Equal(SccmReturnCodes.Success, _service.GetListOfPackagesByNameStartsWithSubstring(_server, "No Such", out List<string> names));
            Assert.Empty(names);
        }

        [Fact]
        public void GetPrimarySite_WithoutAProviderForTheServer_ReportsTheSmsError()
        {
            // Overwrites the copy with an SMS namespace that has no classes, so the server has no
            // provider location.
            File.WriteAllText(_repository, "{ \"namespaces\": { \"root\\\\sms\": { } } }");

            Assert.Equal(SccmReturnCodes.Failure, _service.GetPrimarySite(_server, out string serverName));

            // On failure the output is an empty string, not null.
            Assert.Equal(string.Empty, serverName);
            // ListLogger joins the prefix and the message with a colon and a space, so this checks
            // the exact prefix.
            Assert.Contains(_log.Lines, l => l.StartsWith("SS-GPS02: ") && l.Contains("no SMS provider"));
        }

        [Fact]
        public void GetPrimarySite_ReadsTheSiteServer()
        {
            Assert.Equal(SccmReturnCodes.Success, _service.GetPrimarySite(_server, out string serverName));
            Assert.Equal("localhost", serverName);
        }

        private class ListLogger : IProvisioningLogger
        {
            public List<string> Lines { get; } = new List<string>();

            /// <summary>
            /// The exception overload records the exception's full string form after the prefix.
            /// </summary>
            public void Log(LogLevelEnum level, string prefix, string message) => Lines.Add(prefix + ": " + message);

            public void Log(LogLevelEnum level, Exception exception, string prefix) => Lines.Add(prefix + ": " + exception);
        }
    }
}
