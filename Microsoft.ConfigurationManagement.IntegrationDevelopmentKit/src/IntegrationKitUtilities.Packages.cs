/*
 * Manages Configuration Manager packages and console items through the SMS WMI provider: it
 * connects to a site server, runs WQL queries, looks items up by name, ID or type, reads their
 * properties, and creates, edits, distributes and deletes packages. Connect produces the
 * WqlConnectionManager that every other call takes. Each lookup picks a WMI class with a switch on
 * the item type and escapes caller text with FixWmiQueryString for LIKE or EscapeWqlValue for
 * equality. It then runs the query through ExecuteNullableQuery. CreatePackage and the name-based
 * DeletePackage reuse GetPackageByName to find an existing package first. Bad arguments throw,
 * while most runtime failures are logged with a short code and turned into null or false.
 */
using Microsoft.ConfigurationManagement.DialogFramework;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class IntegrationKitUtilities
    {

        /// <summary>
        /// Reads a Boolean property from a result object and returns false when the property is
        /// missing, is not typed Boolean, or reading it throws. A false result therefore does not
        /// tell a stored false apart from any of those cases. Null objects and null or empty
        /// property names throw ArgumentException before any provider call.
        /// </summary>
        public static bool GetROBooleanProperty( IResultObject objectName, string propertyName)
        {
            //check the parameters
            if (objectName == null)
                throw new ArgumentException(Resources.Error_InvalidParameter, "objectName");

            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException(Resources.Error_InvalidParameter, "propertyName");

            // Get() loads the object's properties before PropertyList is checked. Some result
            // object implementations throw NotImplementedException from Get(), so that exception
            // alone is swallowed and the object is read as it is.
            try
            {
                //set the object result to loaded
                try { objectName.Get(); }
                catch (NotImplementedException) { }

                //check the property containership
                if (objectName.PropertyList.ContainsKey(propertyName))
                {
                    //check the type of property
                    if (String.Compare(objectName.Properties[propertyName].DataType.ToString(), "Boolean", StringComparison.OrdinalIgnoreCase) == 0)
                        return objectName.Properties[propertyName].BooleanValue;//get the value
                    else
                        return false;
                }
                else
                    return false;
            }
            catch(System.Exception ex)
            {
                // Any other failure, such as a provider error while loading, is logged under its
                // own code and reported as false rather than rethrown.
                Log.Write(LogLevelEnum.Error, ex, "IKU-GRBP01");
                return false;
            }
        }

        /// <summary>
        /// Maps a console item to the key property that identifies it for its type and returns that
        /// property's string value. Item types with no case in the switch give an empty string, and
        /// any exception gives null, so callers can tell an unsupported type from a failed read.
        /// </summary>
        public static string GetObjectInstanceID( IResultObject itemObject,  ContainerItemType objectType)
        {
            //check the parameters
            if (itemObject == null)
                throw new ArgumentException(Resources.Error_InvalidParameter, "itemObject");
            // An enum can hold any integer, so a cast value below zero is rejected as invalid.
            // Values that are not defined but are non-negative fall through the switch and give an
            // empty string.
            if ((int)objectType < 0)
                throw new ArgumentException(Resources.Error_InvalidParameter, "objectType");

            try
            {
                // The object is loaded first so that the later GetROStringProperty calls see
                // filled-in properties. NotImplementedException from implementations without Get()
                // is ignored.
                try { itemObject.Get(); }
                catch (NotImplementedException) { }
                //get the instance id
                string instanceId = string.Empty;
                // For example, ContainerItemType.DriverPackage reaches the package group and
                // returns the object's PackageID. OperatingSystemInstallPackage has no case here,
                // so it returns the empty string set above.
                switch (objectType)
                {
                    case ContainerItemType.Advertisement:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "AdvertisementID");
                            break;
                        }
                    // Configuration items, drivers, software updates and baselines are all read
                    // through CI_UniqueID rather than a per-class ID property.
                    case ContainerItemType.ConfigurationItem:
                    case ContainerItemType.Driver:
                    case ContainerItemType.SoftwareUpdate:
                    case ContainerItemType.ConfigurationBaseline:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "CI_UniqueID");
                            break;
                        }
                    // Every package-like item type shares the PackageID key property.
                    case ContainerItemType.Package:
                    case ContainerItemType.ImagePackage:
                    case ContainerItemType.BootImagePackage:
                    case ContainerItemType.TaskSequencePackage:
                    case ContainerItemType.DeviceSettingPackage:
                    case ContainerItemType.DriverPackage:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "PackageID");
                            break;
                        }
                    case ContainerItemType.Query:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "QueryID");
                            break;
                        }
                    case ContainerItemType.Report:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "ReportID");
                            break;
                        }
                    case ContainerItemType.MeteredProductRule:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "RuleID");
                            break;
                        }
                    case ContainerItemType.StateMigration:
                        {
                            instanceId = IntegrationKitUtilities.GetROStringProperty(itemObject, "MigrationID");
                            break;
                        }
                }

                return instanceId;
            }
            catch
            {
                // The bare catch also absorbs exceptions thrown by GetROStringProperty, so null is
                // the only failure signal from this method.
                return null;
            }
        }


        /// <summary>
        /// Finds one package of the given type whose Name matches itemName and, when version is
        /// given, whose Version equals it ignoring case. The argument checks throw
        /// ArgumentNullException even for a negative enum value. Unknown package types, failed
        /// queries, no match and any exception all return null.
        /// </summary>
        public static IResultObject GetPackageByName(  WqlConnectionManager connection,  string itemName, PackageType objectType,  string version = null)
        {
            //check the parameters
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.Error_InvalidParameter);
            if (string.IsNullOrEmpty(itemName))
                throw new ArgumentNullException("itemName", Resources.Error_InvalidParameter);
            if ((int)objectType < 0)
                throw new ArgumentNullException("objectType", Resources.Error_InvalidParameter);

            try
            {
                //create custom wql query
                string wqlQuery = string.Empty;
                // The name goes into a LIKE clause, so FixWmiQueryString makes underscores literal
                // and escapes quotes and backslashes. The pattern has no % wildcards, so a row
                // must match the whole name rather than a prefix or substring.
                itemName = IntegrationKitUtilities.FixWmiQueryString(itemName);
                switch (objectType)
                {
                    case PackageType.BootImagePackage:
                        wqlQuery = "Select * From SMS_BootImagePackage Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.DeviceSettingPackage:
                        wqlQuery = "Select * From SMS_DeviceSettingPackage  Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.DriverPackage:
                        wqlQuery = "Select * From SMS_DriverPackage Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.OSImagePackage:
                        wqlQuery = "Select * From SMS_ImagePackage Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.OSInstallPackage:
                        wqlQuery = "Select * From SMS_OperatingSystemInstallPackage Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.SoftwareUpdatePackage:
                        wqlQuery = "Select * From SMS_SoftwareUpdatesPackage Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.SWDPackage:
                        wqlQuery = "Select * From SMS_Package Where Name LIKE '" + itemName + "'";
                        break;
                    case PackageType.TaskSequencePackage:
                        wqlQuery = "Select * From SMS_TaskSequencePackage Where Name LIKE '" + itemName + "'";
                        break;
                }

                //check the wql query
                if (string.IsNullOrEmpty(wqlQuery))
                    return null;

                //retrieve the results
                IResultObject results = IntegrationKitUtilities.ExecuteNullableQuery( connection, wqlQuery);

                //check the results
                if (results == null)
                    return null;

                //check the version
                if (string.IsNullOrEmpty(version))
                {
                    // Without a version, the first enumerated result that has a non-empty
                    // PackageID is returned. With several same-named packages, which one wins
                    // depends on the provider's result order.
                    foreach (IResultObject result in results)
                    {
                        if (result != null && !string.IsNullOrEmpty(IntegrationKitUtilities.GetROStringProperty(result, "PackageID")))
                            return result;
                    }
                }
                else
                {
                    // With a version, a result qualifies only if it has both a PackageID and a
                    // Version. Its Version must also equal the requested one, ignoring case.
                    foreach (IResultObject result in results)
                    {
                        string packageID = IntegrationKitUtilities.GetROStringProperty(result, "PackageID");
                        string packageVersion = IntegrationKitUtilities.GetROStringProperty(result, "Version");

                        //filter results to get the exact package
                        if (result != null && !string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(packageVersion))
                        {
                            // For example, a requested version "1.0A" matches a stored "1.0a", but
                            // not "1.0" or "1.00", because the comparison is on text rather than
                            // numbers.
                            if (string.Compare(packageVersion, version, StringComparison.OrdinalIgnoreCase) == 0)
                                return result;
                        }
                    }
                }
                // Reached when the result set is empty or nothing passes the filter for the chosen
                // branch.
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Looks up a package of the given type by exact PackageID and returns the first row found.
        /// Unknown types, failed queries, empty results and any exception all return null.
        /// </summary>
        public static IResultObject GetPackageById(  WqlConnectionManager connection,  string itemId,  PackageType objectType)
        {
            //check the parameters
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.Error_InvalidParameter);
            if (string.IsNullOrEmpty(itemId))
                throw new ArgumentNullException("itemId", Resources.Error_InvalidParameter);
            if ((int)objectType < 0)
                throw new ArgumentNullException("objectType", Resources.Error_InvalidParameter);

            try
            {
                //create custom wql query
                string wqlQuery = string.Empty;
                // An equality comparison treats underscore as an ordinary character, so only
                // quotes and backslashes are escaped here, unlike the LIKE path in
                // GetPackageByName.
                itemId = IntegrationKitUtilities.EscapeWqlValue(itemId);
                switch (objectType)
                {
                    case PackageType.BootImagePackage:
                        wqlQuery = "Select * From SMS_BootImagePackage Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.DeviceSettingPackage:
                        wqlQuery = "Select * From SMS_DeviceSettingPackage  Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.DriverPackage:
                        wqlQuery = "Select * From SMS_DriverPackage Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.OSImagePackage:
                        wqlQuery = "Select * From SMS_ImagePackage Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.OSInstallPackage:
                        wqlQuery = "Select * From SMS_OperatingSystemInstallPackage  Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.SoftwareUpdatePackage:
                        wqlQuery = "Select * From SMS_SoftwareUpdatesPackage Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.SWDPackage:
                        wqlQuery = "Select * From SMS_Package Where PackageID='" + itemId + "'";
                        break;
                    case PackageType.TaskSequencePackage:
                        wqlQuery = "Select * From SMS_TaskSequencePackage   Where PackageID='" + itemId + "'";
                        break;
                }

                //check the wql query
                if (string.IsNullOrEmpty(wqlQuery))
                    return null;

                //retrieve the results
                IResultObject results = IntegrationKitUtilities.ExecuteNullableQuery( connection, wqlQuery);

                //check the results
                if (results == null)
                    return null;

                //get the first result
                foreach (var result in results)
                {
                    // The loop returns on its first pass, so it only pulls the first element out
                    // of the enumerable result set.
                    return (IResultObject)result;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Looks up a console item by its display name. Most types are filtered in the WQL query
        /// itself, and the whole query result object is returned. For drivers, software updates,
        /// baselines and configuration items, every instance is fetched and matched on
        /// LocalizedDisplayName in code, and the single match is returned. Any failure returns
        /// null.
        /// </summary>
        public static IResultObject GetContainerItemByName(  WqlConnectionManager connection,  string itemName, ContainerItemType objectType)
        {
            //check the parameters
            if (connection == null)
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            if (string.IsNullOrEmpty(itemName))
                throw new ArgumentException(Resources.Error_InvalidParameter, "itemName");
            if ((int)objectType < 0)
                throw new ArgumentException(Resources.Error_InvalidParameter, "objectType");

            try
            {
                //create custom wql query
                string wqlQuery = string.Empty;
                // These two settings choose the in-code matching path and the property it
                // compares. The unescaped display name is kept here because the in-code comparison
                // must use the caller's text and not the WQL-escaped form.
                bool useLocalizeProperty = false;
                string propertyName = string.Empty;
                string displayName = itemName;
                itemName = IntegrationKitUtilities.EscapeWqlValue(itemName);
                switch (objectType)
                {
                    case ContainerItemType.Advertisement:
                        wqlQuery = "Select * From SMS_Advertisement  Where AdvertisementName='" + itemName + "'";
                        break;
                    case ContainerItemType.Driver:
                        // The localized-name types query the whole class with no WHERE clause, so
                        // every instance is returned and then loaded one by one below. The cost
                        // grows with the number of instances on the site.
                        wqlQuery = "Select * From SMS_Driver";
                        useLocalizeProperty = true;
                        propertyName = "LocalizedDisplayName";
                        break;
                    case ContainerItemType.SoftwareUpdate:
                        wqlQuery = "Select * From SMS_SoftwareUpdate";
                        useLocalizeProperty = true;
                        propertyName = "LocalizedDisplayName";
                        break;
                    case ContainerItemType.ConfigurationBaseline:
                        wqlQuery = "Select * From SMS_ConfigurationBaseline";
                        useLocalizeProperty = true;
                        propertyName = "LocalizedDisplayName";
                        break;
                    case ContainerItemType.ConfigurationItem:
                        wqlQuery = "Select * From SMS_ConfigurationItem";
                        useLocalizeProperty = true;
                        propertyName = "LocalizedDisplayName";
                        break;
                    case ContainerItemType.DeviceSettingPackage:
                        wqlQuery = "Select * From SMS_DeviceSettingPackage Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.ImagePackage:
                        wqlQuery = "Select * From SMS_ImagePackage Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.OperatingSystemInstallPackage:
                        wqlQuery = "Select * From SMS_OperatingSystemInstallPackage Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.DriverPackage:
                        wqlQuery = "Select * From SMS_DriverPackage Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.BootImagePackage:
                        wqlQuery = "Select * From SMS_BootImagePackage Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.Package:
                        wqlQuery = "Select * From SMS_Package Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.TaskSequencePackage:
                        wqlQuery = "Select * From SMS_TaskSequencePackage   Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.Query:
                        wqlQuery = "Select * From SMS_Query Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.Report:
                        wqlQuery = "Select * From SMS_Report Where Name='" + itemName + "'";
                        break;
                    case ContainerItemType.MeteredProductRule:
                        // Metered product rules are matched on ProductName and state migrations on
                        // SourceName, because these classes are not looked up by Name here.
                        wqlQuery = "Select * From SMS_MeteredProductRule  Where ProductName='" + itemName + "'";
                        break;
                    case ContainerItemType.StateMigration:
                        wqlQuery = "Select * From SMS_StateMigration Where SourceName='" + itemName + "'";
                        break;
                }

                //check the wql query
                if (string.IsNullOrEmpty(wqlQuery))
                    return null;

                //retrieve the results
                IResultObject results =IntegrationKitUtilities.ExecuteNullableQuery(  connection, wqlQuery);

                //check the results
                if (results == null)
                    return null;

                //check the resultset
                if (useLocalizeProperty)
                {
                    //enumerate in the result set
                    foreach (IResultObject result in results)
                    {
                        try
                        {
                            // Each instance is loaded so that its lazy LocalizedDisplayName is
                            // available. Implementations that do not support Get() throw
                            // NotImplementedException, which is ignored.
                            result.Get();
                        }
                        catch (NotImplementedException)
                        {
                        }
                        // The match uses current-culture rules and ignores case, so "Network
                        // Adapter" matches "network adapter". The first matching instance is
                        // returned.
                        if (String.Compare(IntegrationKitUtilities.GetROStringProperty(result, propertyName), displayName, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            return result;
                        }
                    }
                    // When no instance matches on the localized path the result is null. On the
                    // query-filtered path the code skips this branch and returns the raw result
                    // object, which may still be an empty set.
                    return null;
                }
                else
                    return results;
            }
            catch
            {
                // Exceptions raised while enumerating or loading instances also end up here as
                // null.
                return null;
            }
        }


        /// <summary>
        /// Returns every package of the given type as a list. Null means the type has no query, the
        /// query failed, or an exception occurred. An empty list means the query ran and found no
        /// packages.
        /// </summary>
        public static List<IResultObject> GetAllPackagesByType(  WqlConnectionManager connection,  PackageType objectType)
        {
            //check the parameters
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.Error_InvalidParameter);
            if ((int)objectType < 0)
                throw new ArgumentNullException("objectType", Resources.Error_InvalidParameter);

            try
            {
                //get the wql query based on the package type
                string wqlQuery = string.Empty;
                switch (objectType)
                {
                    case PackageType.BootImagePackage:
                        wqlQuery = "Select * From SMS_BootImagePackage";
                        break;
                    case PackageType.DeviceSettingPackage:
                        wqlQuery = "Select * From SMS_DeviceSettingPackage";
                        break;
                    case PackageType.DriverPackage:
                        wqlQuery = "Select * From SMS_DriverPackage";
                        break;
                    case PackageType.OSImagePackage:
                        wqlQuery = "Select * From SMS_ImagePackage";
                        break;
                    case PackageType.OSInstallPackage:
                        wqlQuery = "Select * From SMS_OperatingSystemInstallPackage";
                        break;
                    case PackageType.SoftwareUpdatePackage:
                        wqlQuery = "Select * From SMS_SoftwareUpdatesPackage";
                        break;
                    case PackageType.SWDPackage:
                        wqlQuery = "Select * From SMS_Package";
                        break;
                    case PackageType.TaskSequencePackage:
                        wqlQuery = "Select * From SMS_TaskSequencePackage";
                        break;
                }

                //check the wql query
                if (string.IsNullOrEmpty(wqlQuery))
                    return null;

                //get the results
                IResultObject results = IntegrationKitUtilities.ExecuteNullableQuery(  connection, wqlQuery);

                //check the results
                if (results != null)
                {
                    // Copying into a List finishes the provider enumeration now, so callers can
                    // count and index the results without keeping the query open.
                    List<IResultObject> resources = new List<IResultObject>();
                    foreach (IResultObject result in results)
                    {
                        resources.Add(result);
                    }
                    return resources;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Opens a WMI connection to a site server and returns null on SMS or access-denied errors.
        /// An empty server name connects to this machine's host name. Credentials are only passed
        /// when the target is not local and both user name and password are non-empty. Otherwise
        /// the caller's own identity is used. Other exceptions, for example from DNS resolution,
        /// are not caught here.
        /// </summary>
        public static WqlConnectionManager Connect(string serverName, string userName, string userPassword)
        {
            //connect to WMI
            try
            {
                // The connection manager is built with an empty named-values dictionary and holds
                // no context values until a caller adds them.
                SmsNamedValuesDictionary namedValues = new SmsNamedValuesDictionary();
                WqlConnectionManager connection = new WqlConnectionManager(namedValues);

                //conect to the server
                if (string.IsNullOrEmpty(serverName))
                    connection.Connect(Dns.GetHostName());
                else
                {
                    // The server counts as local if it equals the host name, ignoring case through
                    // ToUpper. It also counts as local if it equals, case-sensitively, the name
                    // DNS reports for "localhost".
                    if (Dns.GetHostName().ToUpper() == serverName.ToUpper() || string.Compare(Dns.GetHostEntry("localhost").HostName, serverName) == 0)
                    {
                        // Local connections are made without explicit credentials, since WMI
                        // refuses a user name and password on a local connection.
                        connection.Connect(serverName);
                    }
                    else
                    {
                        //check whether the username/password is specified
                        if (!String.IsNullOrEmpty(userName) && !String.IsNullOrEmpty(userPassword))
                            connection.Connect(serverName, userName, userPassword);
                        else
                            connection.Connect(serverName);
                    }
                }
                return connection;
            }
            catch(SmsException smsE)
            {
                // Connection failures are logged with separate codes for SMS errors and access
                // denial. Both return null, so callers must check the result before using it.
                Log.Write(LogLevelEnum.Error, smsE, "IKU-C01");
                return null;
            }
            catch (UnauthorizedAccessException uae)
            {
                Log.Write(LogLevelEnum.Error, uae, "IKU-C02");
                return null;
            }
        }


        /// <summary>
        /// Runs a WQL query and turns query, not-implemented and not-supported errors into a logged
        /// null. Callers can then treat "no results" and "query failed" the same way. Null
        /// arguments throw, and other exception types propagate to the caller.
        /// </summary>
        public static IResultObject ExecuteNullableQuery( WqlConnectionManager connection, string wqlQuery)
        {
            //validate parameter
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrEmpty(wqlQuery))
                throw new ArgumentNullException("wqlQuery");

            try
            {
                // The provider's result object is returned as it is and may be an empty
                // enumerable, not null, when nothing matches.
                IResultObject results = connection.QueryProcessor.ExecuteQuery(wqlQuery);
                if (results != null)
                    return results;
                else
                    return null;
            }
            catch (SmsQueryException sqEx)
            {
                Log.Write(LogLevelEnum.Error, sqEx, "IKU-ENQ01");
                return null;
            }
            catch (System.NotImplementedException nieEx)
            {
                Log.Write(LogLevelEnum.Error, nieEx, "IKU-ENQ02");
                return null;
            }
            catch (System.NotSupportedException nseEx)
            {
                Log.Write(LogLevelEnum.Error, nseEx, "IKU-ENQ03");
                return null;
            }
        }


        /// <summary>
        /// Prepares a value for a WQL LIKE pattern. An underscore is a single-character wildcard in
        /// LIKE, so it is wrapped as "[_]" to match literally. Backslashes are doubled and each
        /// single quote is prefixed with a backslash so the value cannot end the quoted literal.
        /// For example, "My_App's" becomes "My[_]App\'s".
        /// Null or empty input is returned unchanged.
        /// </summary>
        public static string FixWmiQueryString(string query)
        {
            if (!string.IsNullOrEmpty(query))
            {
                // Backslashes are doubled first, so the backslashes added before quotes are not
                // doubled again. The later replaces add no underscores, so the order keeps each
                // step from re-escaping the other's output.
                query = query.Replace("\\", "\\\\");
                query = query.Replace("_", "[_]");
                query = query.Replace("'", "\\'");
            }
            return query;
        }


        /// <summary>
        /// Escapes a value for a quoted WQL equality literal. Backslashes are doubled first so the
        /// backslash added before each quote is not doubled again. For example, O'Brien\x becomes
        /// O\'Brien\\x. Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeWqlValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }


        /// <summary>
        /// Creates a standard software distribution package, or updates the existing one with the
        /// same name and version, and returns it after it is saved. Only a missing connection,
        /// empty name or nonexistent source directory throw. Every other failure is logged and
        /// returns null, as does a save that leaves no PackageID.
        /// </summary>
        public IResultObject CreatePackage(  WqlConnectionManager connection,  string packageName,  string packageDescription,  string packageSourcePath,  string packageMfr,  string packageVersion)
        {
            //validate parameter
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.Error_InvalidParameter);
            if (string.IsNullOrEmpty(packageName))
                throw new ArgumentNullException("packageName", Resources.Error_InvalidParameter);
            // Directory.Exists returns false for a null or empty path, so a missing source path
            // throws here before any WMI work.
            if (!Directory.Exists(packageSourcePath))
                throw new DirectoryNotFoundException("Package source path does not exist");

            try
            {
                IResultObject instance = null;
                //check if it already exist
                IResultObject resultObject = IntegrationKitUtilities.GetPackageByName(connection, packageName, IntegrationKitUtilities.PackageType.SWDPackage, packageVersion);
                if (resultObject != null)
                {
                    // GetPackageByName already returns a single object. The loop takes the first
                    // element that enumerating it yields and uses that as the instance to update.
                    foreach (IResultObject result in resultObject)
                    {
                        instance = (IResultObject)result;
                        break;
                    }
                }

                //if the content already exist, just update it.
                if (instance != null)
                {
                    // The found row is fetched again by its key path with GetInstance before the
                    // edit. The edit and save then work on an instance retrieved by key rather
                    // than the query row.
                    string packageId = IntegrationKitUtilities.GetROStringProperty(instance, "PackageID");
                    if (!string.IsNullOrEmpty(packageId))
                        instance = connection.GetInstance(@"SMS_Package.PackageID='" + packageId + @"'");
                }
                else
                {
                    //create the custom package
                    instance = connection.CreateInstance("SMS_Package");
                    if (instance == null)
                        return null;
                }

                //populate the needed properties
                instance["Name"].StringValue = packageName;
                instance["Description"].StringValue = packageDescription;
                // PkgSourceFlag is set to 2 and PkgSourcePath to the caller's directory, which was
                // checked to exist above.
                instance["PkgSourceFlag"].IntegerValue = 2;
                instance["PkgSourcePath"].StringValue = packageSourcePath; //the local pkg path
                instance["Manufacturer"].StringValue = packageMfr;
                instance["Version"].StringValue = packageVersion;
                instance["PackageType"].IntegerValue = 0;   //normal SWD package
                instance["PkgFlags"].IntegerValue = 160;

                //save the changes
                instance.Put();
                // The object is reloaded after Put so that server-assigned values, including a new
                // package's PackageID, can be read back.
                instance.Get();

                // A package that still has no PackageID after saving is treated as not created,
                // and the method returns null.
                if (string.IsNullOrEmpty(IntegrationKitUtilities.GetROStringProperty(instance, "PackageID")))
                    return null;

                return instance;
            }
            catch (SmsQueryException qEx)
            {
                Log.Write(LogLevelEnum.Error, qEx, "IKU-CP01");
                return null;
            }
            catch (System.Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-CP02");
                return null;
            }
        }


        /// <summary>
        /// Deletes an SMS_Package by its PackageID and returns true once Delete is called. SMS
        /// errors are logged and return false, and other exception types propagate to the caller.
        /// </summary>
        public bool DeletePackage(WqlConnectionManager connection, string packageID)
        {
            try
            {
                // The ID is escaped because it is placed inside a quoted WMI object path.
                IResultObject instance = connection.GetInstance(@"SMS_Package.PackageID='" + IntegrationKitUtilities.EscapeWqlValue(packageID) + @"'");
                instance.Delete();
                return true;
            }
            catch (SmsException sE)
            {
                Log.Write(LogLevelEnum.Error, sE, "IKU-DP01");
                return false;
            }
        }

        /// <summary>
        /// Works like DeletePackage but targets SMS_BootImagePackage, and logs under the same code
        /// as DeletePackage.
        /// </summary>
        public bool DeleteBootPackage(WqlConnectionManager connection, string packageID)
        {
            try
            {
                IResultObject instance = connection.GetInstance(@"SMS_BootImagePackage.PackageID='" + IntegrationKitUtilities.EscapeWqlValue(packageID) + @"'");
                instance.Delete();
                return true;
            }
            catch (SmsException sE)
            {
                Log.Write(LogLevelEnum.Error, sE, "IKU-DP01");
                return false;
            }
        }


        /// <summary>
        /// Deletes the package of the given type whose name and version match and returns whether a
        /// deletion happened. When packageVersion is null no instance is chosen, so the method
        /// returns false without deleting anything.
        /// </summary>
        public bool DeletePackage(WqlConnectionManager connection,  string packageName,  PackageType packageType, string packageVersion)
        {
            try
            {
                //check and see if it already exist
                IResultObject resultObject = IntegrationKitUtilities.GetPackageByName(connection, packageName, packageType, packageVersion);
                if (resultObject == null)
                    return false;

                IResultObject instance = null;
                // The returned object is enumerated and its Version compared again ignoring case.
                // The first matching element is the one deleted.
                if (packageVersion != null)
                {
                    foreach (IResultObject result in resultObject)
                    {
                        string version = IntegrationKitUtilities.GetROStringProperty(result, "Version");
                        if (String.Compare(version, packageVersion, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            instance = result;
                            break;
                        }
                    }
                }

                if (instance == null)
                    return false;

                instance.Delete();
                return true;
            }
            catch (SmsException sE)
            {
                Log.Write(LogLevelEnum.Error, sE, "IKU-DPF01");
                return false;
            }
        }


        /// <summary>
        /// Replaces only the Description of an existing SMS_Package and saves it. SMS errors are
        /// logged and swallowed, so the caller gets no signal of success or failure.
        /// </summary>
        public void ConfigurePackageProperties(  WqlConnectionManager connection,  string existingPackageID,  string newPackageDescription)
        {
            try
            {
                IResultObject instance = connection.GetInstance(@"SMS_Package.PackageID='" + IntegrationKitUtilities.EscapeWqlValue(existingPackageID) + @"'");
                instance["Description"].StringValue = newPackageDescription;
                instance.Put();
            }
            catch (SmsException sE)
            {
                Log.Write(LogLevelEnum.Error, sE, "IKU-CPP01");
            }
        }


        /// <summary>
        /// Creates an SMS_DistributionPoint entry that links a package to the distribution point
        /// server with the given site code and server name. SMS errors are logged and swallowed
        /// without a result value.
        /// </summary>
        public void AssignPackageToDistributionPoint(  WqlConnectionManager connection,  string existingPackageID,  string siteCode,  string serverName)
        {
            try
            {
                IResultObject instance = connection.CreateInstance("SMS_DistributionPoint");
                instance["PackageID"].StringValue = existingPackageID;
                // SMS_SystemResourceList is filtered to the distribution point role on the given
                // site and server. The result supplies the NAL path that identifies that server.
                string wqlQuery = "SELECT * FROM SMS_SystemResourceList WHERE RoleName='SMS Distribution Point' AND SiteCode='" + IntegrationKitUtilities.EscapeWqlValue(siteCode) + "' AND ServerName='" + IntegrationKitUtilities.EscapeWqlValue(serverName) + "'";
                IResultObject results = connection.QueryProcessor.ExecuteQuery(wqlQuery);
                // Each matching row overwrites ServerNALPath and SiteCode, so the last row
                // enumerated is the one saved.
                foreach (IResultObject result in results)
                {
                    instance["ServerNALPath"].StringValue = result["NALPath"].StringValue;
                    instance["SiteCode"].StringValue = result["SiteCode"].StringValue;
                }
                instance.Put();
            }
            catch (SmsException sE)
            {
                Log.Write(LogLevelEnum.Error, sE, "IKU-APTDP01");
            }
        }


        /// <summary>
        /// Shows a file-open dialog and returns the whole chosen file as one string. It returns
        /// null when the user cancels or reading fails. Failures are reported to the user in a
        /// message box instead of being thrown.
        /// </summary>
        public static string ImportTextFile()
        {
            try
            {
                //import text file
                OpenFileDialog ofdOpenFile = new OpenFileDialog();

                //show openfile
                if (ofdOpenFile.ShowDialog() == DialogResult.OK)
                {
                    FileInfo fi = new FileInfo(ofdOpenFile.FileName);
                    // FileInfo.OpenText reads the file as UTF-8.
                    StreamReader strmReader = fi.OpenText();
                    return strmReader.ReadToEnd();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // ServiceNotification shows the message box on the active desktop even when the
                // process has no owning window.
                MessageBox.Show("Exception occurred when trying to import Text.\n" + ex.Message, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return null;
            }
        }

    }
}
