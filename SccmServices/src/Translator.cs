/*
 * Converts catalog application data into a ConfigMgr SDK Application with one script deployment
 * type, and converts WMI query results back into SDK applications. ToConfigMgrApplication sets the
 * application's identity, version and software version first, then builds the deployment type. The
 * deployment type's enhanced detection rule reads those values back, so that order must hold. The
 * deployment type installs the origin file with its arguments, uninstalls through msiexec by
 * product code, and treats the app as present when the installed MSI version is at least the
 * catalog version. The logger is a static field, so every instance logs through the one passed to
 * the most recent constructor.
 */
namespace SccmServices
{
    using Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation;
    using Microsoft.ConfigurationManagement.ApplicationManagement;
    using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;
    using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;
    using ServiceContracts.Logging;
    using ServiceContracts.Sccm;
    using System;
    using System.Linq;

    internal class Translator
    {
        /// <summary>
        /// Fixed values applied to every created application: version 1, auto-install on, full
        /// download rather than delta, and automatic distribution.
        /// </summary>
        private const int _alwaysFirstVersionUponCreation = 1;
        private const bool _alwaysAutoInstalled = true;
        private const bool _alwaysDownloadEverything = false;
        private const bool _alwaysAutomaticallyDownloadApplications = true;
        private static IProvisioningLogger _logger;

        internal Translator(IProvisioningLogger logger)
        {
            _logger = logger;
        }

        internal Application ToConfigMgrApplication(SystemsManagementCatalogApplication catalogAppData)
        {
            // Identifies the application by the default scope and the catalog's ConfigMgr app id.
            var applicationObjectId = new ObjectId(NamedObject.DefaultScope, catalogAppData.Properties.ConfigMgrAppId);

            var ApplicationVersion = catalogAppData.InstallableItem.ApplicabilityRules.IsInstallable.ProductVersion;

            // With display title Tool, version 2.1 and architecture x64, the title is Tool 2.1
            // (x64). With a null architecture or one containing Both, it is just Tool 2.1.
            var appName = catalogAppData.LocalizedProperties.Architecture == null || catalogAppData.LocalizedProperties.Architecture.Contains("Both") ?
                          catalogAppData.LocalizedProperties.DisplayTitle + " " + ApplicationVersion :
                          catalogAppData.LocalizedProperties.DisplayTitle + " " + ApplicationVersion + " (" + catalogAppData.LocalizedProperties.Architecture + ")";

            var application = new Application(applicationObjectId)
            {
                Publisher = catalogAppData.Properties.VendorName,
                SoftwareVersion = ApplicationVersion,
                Title = appName,
            };

            // This must be set before CreateScriptDeploymentType runs, because the detection
            // rule's setting reference reads application.Version.Value.
            application.Version = _alwaysFirstVersionUponCreation;
            application.AutoInstall = _alwaysAutoInstalled;
            application.Description = catalogAppData.LocalizedProperties.Description;

            // CreationDate is formatted with the current culture, so the stored text depends on
            // the regional settings of the machine running this.
            application.ReleaseDate = catalogAppData.Properties.CreationDate.ToString(System.Globalization.CultureInfo.CurrentCulture);
            application.DisplayInfo.DefaultLanguage = catalogAppData.LocalizedProperties.Language;

            var displayInfo = new AppDisplayInfo
            {
                Title = appName,
                Language = catalogAppData.LocalizedProperties.Language,
                Publisher = catalogAppData.Properties.VendorName,
                Description = catalogAppData.LocalizedProperties.Description,
                InfoUrlText = catalogAppData.Properties.MoreInfoUrl
            };

            // SoftwareVersion and Title are already set at this point; the installer's version,
            // the detection constant and the deployment type title all copy them.
            DeploymentType deploymentType = CreateScriptDeploymentType(application, catalogAppData);

            application.DownloadDelta = _alwaysDownloadEverything;
            application.AutoDistribute = _alwaysAutomaticallyDownloadApplications;
            application.DeploymentTypes.Add(deploymentType);
            application.DisplayInfo.Add(displayInfo);
            // Validate runs last, after the deployment type and display info are attached.
            application.Validate();

            return application;
        }

        internal WqlQuerySetting ToWqlQueryWqlQuerySetting(WmiQuery wmiQueryXml, GlobalSettingsConfigurationItem globalSettingsConfigurationItem)
        {
            // Copies the where clause, class, namespace and property from the parsed WMI query
            // into a new setting built on the given configuration item.
            var wQlQuerySetting = new WqlQuerySetting(globalSettingsConfigurationItem)
                                                {
                                                    WhereClause = wmiQueryXml.WhereClause,
                                                    WqlClass = wmiQueryXml.Class,
                                                    WqlNamespace = wmiQueryXml.Namespace,
                                                    WqlProperty = wmiQueryXml.Property
                                                };
            return wQlQuerySetting;
        }

        private static string ParseApplicationIsInstalled(InstallableItemApplicabilityRulesIsInstalled isInstalledObject)
        {
            return string.Empty;
        }

        private static DeploymentType CreateScriptDeploymentType(Application application, SystemsManagementCatalogApplication appData)
        {
            // The install command is the origin file name, a space and the installer arguments.
            // With empty arguments it ends in a trailing space.
            var installCommandLine = appData.InstallableItem.OriginFile.FileName + " " + appData.InstallableItem.CommandLineInstallerData.Arguments;
            var productCode = appData.InstallableItem.ApplicabilityRules.Metadata.MsiApplicationMetadata.ProductCode;
            // Windows Installer flags: /x removes the product by its code, /qn runs with no UI,
            // and REBOOT=R suppresses restarts.
            var uninstallCommandLine = "msiexec.exe /x " + productCode + " /qn REBOOT=R";

            // The PowerShell detection script gets its text from ParseApplicationIsInstalled,
            // which returns an empty string. The ProductCode detection set here is then switched
            // to Enhanced by the method called at the end.
            var installer = new ScriptInstaller
            {
                ProductCode = productCode,
                ProductVersion = application.SoftwareVersion,
                DetectionMethod = DetectionMethod.ProductCode,
                InstallCommandLine = installCommandLine,
                UninstallCommandLine = uninstallCommandLine,
                DetectionScript = new Script
                {
                    Text = ParseApplicationIsInstalled(appData.InstallableItem.ApplicabilityRules.IsInstalled),
                    Language = ScriptLanguage.PowerShell.ToString(),
                }
            };

            // Appends InstallerReturnCode.ExitCodes() to the exit codes the new installer already
            // holds, rather than replacing them.
            installer.ExitCodes = installer.ExitCodes.Concat(InstallerReturnCode.ExitCodes()).ToList();

            var acmContentDirectory = appData.InstallableItem.OriginFile.DirectoryPath;

            // Content is attached only when the origin directory exists and the importer returns
            // content. Otherwise the installer gets no content and no InstallContent reference.
            if (System.IO.Directory.Exists(acmContentDirectory))
            {
                Content installerContent = ContentImporter.CreateContentFromFolder(acmContentDirectory);
                if (installerContent != null)
                {
                    installer.Contents.Add(installerContent);
                    installer.InstallContent = new ContentRef(installerContent);
                }
            }

            return CreateEnhancedDetectionMethodDeploymentType(application, appData, installer);
        }

        private static DeploymentType CreateEnhancedDetectionMethodDeploymentType(Application application,
            SystemsManagementCatalogApplication appData, ScriptInstaller installer)
        {
            // Overrides the ProductCode detection set by the caller, so the enhanced rule built
            // below decides detection.
            installer.DetectionMethod = DetectionMethod.Enhanced;

            // create the detectionMethodConfigurationItem, contain the detectionXml 
            var edmSetting = new EnhancedDetectionMethod();
            // A machine-wide MSI setting keyed by the product code and typed as a version, so the
            // comparison below is by version rather than by text.
            var setting = new MSISettingInstance(appData.InstallableItem.ApplicabilityRules.Metadata.MsiApplicationMetadata.ProductCode, null)
            {
                SettingDataType = DataType.Version,
                IsPerUser = false
            };

            edmSetting.Settings.Add(setting);

            const string valueName = "ProductVersion";

            // Points at the ProductVersion property of that MSI setting, under this application's
            // scope, name and version.
            var settingReference = new SettingReference(application.Scope,
                application.Name,
                application.Version.Value,
                setting.LogicalName,
                setting.SettingDataType,
                setting.SourceType,
                isPerUser: false,
                methodType: ConfigurationItemSettingMethodType.Value,
                propertyName: valueName);

            // Operand order is installed ProductVersion, then catalog SoftwareVersion. With 2.1 in
            // the catalog, an installed 2.1 or 2.3 counts as detected and 2.0 does not.
            var rightSide = new CustomCollection<ExpressionBase>();
            rightSide.Add(settingReference);
            var constantValue = new ConstantValue(application.SoftwareVersion, DataType.Version);
            rightSide.Add(constantValue);

            // Create the variable expression
            var variableExpression = new Expression(Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators.ExpressionOperator.GreaterEquals, rightSide);

            // The rule id is a fresh GUID in N format (32 hex digits, no hyphens), so each build
            // gets a different id. Noncompliance severity is None.
            var rule = new Rule(Guid.NewGuid().ToString("N"), NoncomplianceSeverity.None, null, variableExpression);
            edmSetting.Rule = rule;

            installer.EnhancedDetectionMethod = edmSetting;

            // Create the deployment type.
            var dt = new DeploymentType(installer, "Script", "Native")
            {
                Title = application.Title
            };

            // The deployment type built just above uses technology Script on host Native and takes
            // the application's title. This logs the product code through the shared static
            // logger.
            _logger.Log(LogLevelEnum.Info, "A-TSA01", "Created enhanced detection method deploymentType with ProductCode:" + appData.InstallableItem.ApplicabilityRules.Metadata.MsiApplicationMetadata.ProductCode);

            return dt;
        }

        internal Application ToSdkApplication(IResultObject queryResult)
        {
            var factory = new ApplicationFactory();
            // Wraps the raw query result with an ApplicationFactory. If the wrapper is not an
            // AppManWrapper, a warning is logged and null returned. The inner object is cast with
            // as, so an object that is not an Application also yields null, but without a warning.
            var wrappedApp = AppManWrapper.WrapExisting(queryResult, factory) as AppManWrapper;
            if (wrappedApp != null)
            {
                return wrappedApp.InnerAppManObject as Application;
            }
            else
            {
                _logger.Log(LogLevelEnum.Warning, "A-TSA01", "Warning: Unable to convert CIM application to an SDK applicationappObj using Default value of null.");
                return null;
            }
        }
    }
}
