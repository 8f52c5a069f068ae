/*
 * Builds configuration manager global conditions from an application's installability rules, and
 * all of the work happens inside the constructor. The constructor stores the logger, the
 * operations object and the application, then creates the conditions at once. Each WMI query found
 * in the application's IsInstallable And rules, and in its installable item's, gets a new global
 * setting item. That item is named, described from the query, given a WQL query setting by the
 * translator, and stored through a console DCM connection. Errors are logged and rethrown, so a
 * failed creation makes construction fail.
 */
using System;
using System.Collections.Generic;
using ServiceContracts.Logging;
using ServiceContracts.Sccm;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ApplicationManagement;

namespace SccmServices
{
    /// <summary>
    /// @since 4.6.0.50
    /// <para>Configuration - Create Global Conditions</para>
    /// </summary>
    internal partial class GlobalCondition
    {
        #region Private Properties

        /// <summary>
        /// @since 5.0.0.44
        /// <para>Counter to ensure Global Condition Names are unique</para>
        /// </summary>
        private int _globalConditionCounter = 0;

        /// <summary>
        /// @since 4.9.0.08
        /// <para>SmsOpertaions Object</para>
        /// </summary>
        private SmsOperations _smsOperations;

        /// <summary>
        /// @since 4.9.1.21
        /// <para>Provisioning Logger Instance Updated for .Net Core Service Contracts Library</para>
        /// </summary>
        private IProvisioningLogger _logger;

        /// <summary>
        /// @since 4.9.1.23
        /// <para>Instance of Translator</para>
        /// </summary>
        private Translator _translator;
        #endregion Private Properties

        #region Internal (Assembly) Properties

        /// <summary>
        /// @since 4.7.0.56
        /// </summary>
        internal SystemsManagementCatalogApplication ManagementCatalogApplication { get; }

        /// <summary>
        /// Every global setting item created during construction, in creation order; an item is
        /// added here before its settings are attached and before it is stored.
        /// </summary>
        internal List<GlobalSettingsConfigurationItem> GlobalConditionUniqueIds { get; }
        #endregion Internal (Assembly) Properties

        /// <summary>
        /// @since 4.7.0.56
        /// </summary>
        /// <param name="systemsManagementCatalogApplication"></param>
        /// <param name="smsOperations"></param>
        internal GlobalCondition(IProvisioningLogger logger, SystemsManagementCatalogApplication systemsManagementCatalogApplication, SmsOperations smsOperations)
        {
            _logger = logger;
            // The translator shares this logger and later turns each WMI query into the WQL query
            // setting attached to an item.
            _translator = new Translator(_logger);
            _smsOperations = smsOperations;

            ManagementCatalogApplication = systemsManagementCatalogApplication;

            GlobalConditionUniqueIds = new List<GlobalSettingsConfigurationItem>();

            // Creation reads the logger, translator, operations and application, so all of them
            // must be assigned before this call; any exception it rethrows makes construction
            // fail.
            CreateGlobalCondition();
        }

        /// <summary>
        /// @since 4.7.0.56
        /// <para>Create Global Conditions</para>
        /// </summary>
        private void CreateGlobalCondition()
        {
            // This check sits outside the try block, so the error is logged once here and not
            // logged again by the catch clauses below.
            if (ManagementCatalogApplication == null)
            {
                string nullMca = "Failed to create global condition due to null reference:  ManagementCatalogApplication";
                _logger.Log(LogLevelEnum.Error, $"GC-CGC01", $"Error: {nullMca}");

                throw new ArgumentNullException(nullMca);
            }

            try
            {
                // DefaultScope is static on NamedObject, so this sets shared state from the
                // operations object before any item is created, and it stays set afterwards.
                NamedObject.DefaultScope = _smsOperations.DefaultScope;


                ToCreateGlobalCondition();
            }
            catch (SmsException exS)
            {
                // SmsException is caught before the general Exception clause; both log a message
                // and the exception, then rethrow with throw; so the original stack trace is kept.
                _logger.Log(LogLevelEnum.Error, $"SO-CGC02", $"SmsException encountered while trying to create global condition.");
                _logger.Log(LogLevelEnum.Error, exS, $"GC-CGC02");
                throw;
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, $"SO-CGC03", $"Exception encountered while trying to create global condition.");
                _logger.Log(LogLevelEnum.Error, ex, $"GC-CGC03");
                throw;
            }
        }

        /// <summary>
        /// @since 4.7.0.56
        /// <para>Create Global Condition</para>
        /// </summary>
        private void ToCreateGlobalCondition()
        {
            List<And> applicabilityRules = new List<And>();

            // The application's own rules are walked before the installable item's, so their
            // queries get the lower counter numbers in item names.
            applicabilityRules.Add(ManagementCatalogApplication.IsInstallable.And);
            applicabilityRules.Add(ManagementCatalogApplication.InstallableItem.ApplicabilityRules.IsInstallable.And);

            // One connection, created with a null second argument, is used both to create each
            // item and to store it.
            ConsoleDcmConnection consoleDcmConnection = new ConsoleDcmConnection(_smsOperations.Connection, null);

            foreach (And scopedRule in applicabilityRules)
            {
                foreach (var model in scopedRule.Items)
                {
                    // Items that are not WmiQuery become null here and are skipped by the null
                    // test, so no item is created for them.
                    WmiQuery wmiQueryXml = model as WmiQuery;

                    if (wmiQueryXml is object)
                    {
                        GlobalSettingsConfigurationItem consoleConfiguration = SetGlobalSettingsConfigurationItem(consoleDcmConnection, wmiQueryXml);
                        GlobalConditionUniqueIds.Add(consoleConfiguration);

                        ParseWqlQuery(wmiQueryXml);

                        // Example: namespace root\cimv2, class Win32_OperatingSystem and property
                        // Version give "Namespace root\cimv2 Class Win32_OperatingSystem Property
                        // Version".
                        consoleConfiguration.Description = "Namespace " + wmiQueryXml.Namespace + " Class " + wmiQueryXml.Class + " Property " + wmiQueryXml.Property;

                        //WqlQuerySetting - no parameters
                        var globalConditionWmiQuerySettings = _translator.ToWqlQueryWqlQuerySetting(wmiQueryXml, consoleConfiguration);
                        // The WQL setting is added as a child simple setting before the item is
                        // stored, so it is saved together with the item.
                        consoleConfiguration.Settings.ChildSimpleSettings.Add(globalConditionWmiQuerySettings);

                        ((IDcmStoreConnection)consoleDcmConnection).StoreNewItem(consoleConfiguration);

                        string logMsg = $"Created Custom GlobalCondition Name: { consoleConfiguration.Name } UniqueID: { consoleConfiguration.UniqueID }";
                        _logger.Log(LogLevelEnum.Info, $"GC-CGC001", $"{ logMsg }");
                    }
                }
            }
        }
        /// <summary>
        /// @since 4.7.0.56
        /// <p>Sets GlobalSettingsConfigurationItem Name, CategoryID, and Deployment Types BuildExportXmls</p>
        /// </summary>
        /// <param name="consoleDcmConnection"></param>
        /// <param name="wmiQueryXml"></param>
        /// <returns>New consoleConfiguration</returns>
        private GlobalSettingsConfigurationItem SetGlobalSettingsConfigurationItem(ConsoleDcmConnection consoleDcmConnection, WmiQuery wmiQueryXml)
        {
            // The cast throws if CreateNew returns another type; a null result passes the cast and
            // is caught by the check below.
            GlobalSettingsConfigurationItem globalSettingsConfigurationItem = (GlobalSettingsConfigurationItem)ConfigurationItem.CreateNew(consoleDcmConnection, ConfigurationItemType.GlobalSetting);

            if (globalSettingsConfigurationItem is null)
            {
                string nullGsci = "Failed to SetGlobalSettingsConfigurationItem due to null reference: globalSettingsConfigurationItem";
                _logger.Log(LogLevelEnum.Error, $"GC-CGC01", $"Error: {nullGsci}");

                throw new NullReferenceException(nullGsci);
            }

            // Post-increment means the first item is numbered 0. For example, title Viewer and
            // package P01 give "Viewer Package Id: P01 #: 0", then "#: 1" for the next query; the
            // counter starts at zero in each instance.
            globalSettingsConfigurationItem.Name = this.ManagementCatalogApplication.LocalizedProperties.Title + " Package Id: " + this.ManagementCatalogApplication.Properties.PackageId + " #: " + this._globalConditionCounter++;
            
            globalSettingsConfigurationItem.CategoryIDs = new[] { "GlobalCondition:08347928-D747-4b2e-B99C-94876C0D3D74" }; // CI Config Item Type

            return globalSettingsConfigurationItem;
        }
    }
}
