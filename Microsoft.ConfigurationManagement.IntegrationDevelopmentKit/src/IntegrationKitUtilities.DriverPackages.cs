/*
 * Manages Configuration Manager driver packages and boot image packages through the WQL provider
 * connection passed to each method, and can trim a driver's category memberships. Driver packages
 * are found by name or created, then given their source settings. Drivers are added to or removed
 * from a driver package by looking up the driver's content IDs in SMS_CIToContent and passing them
 * to the package's AddDriverContent or RemoveDriverContent method. Boot image packages are edited
 * by copying their ReferencedDrivers array, changing the copy, and writing it back before Put.
 * Provider failures are mostly logged under a short code and turned into null, false or 1, while
 * some argument checks throw to the caller.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Diagnostics;
using System.ComponentModel;

using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.DragDrop;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.SdkUtilities.IO;
using Microsoft.ConfigurationManagement.SdkUtilities.Collections;
using Microsoft.ConfigurationManagement.SdkUtilities.Text;

using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    using Log = Torritix.CommonFramework.Logging.Log; 
    using LogLevelEnum = Torritix.CommonFramework.Logging.LogLevelEnum;

    public partial class IntegrationKitUtilities
    {

        /// <summary>
        /// Public method for removing a driver from a category
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="driver"></param> 
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public static int RemoveDriverFromCategory(WqlConnectionManager connection, IResultObject driver, string categoryName)
        {
            // Only SmsException is caught here, so the ArgumentExceptions thrown just below, and
            // any non-provider failure, reach the caller instead of becoming a return code of 1.
            try
            {
                if (string.IsNullOrEmpty(categoryName))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "categoryName");
                }
                if (driver == null)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "driver");
                }

                // The name is placed inside single quotes, so it is escaped for an = comparison
                // first.
                string wqlQuery = "SELECT * From SMS_CategoryInstance " +
                        "WHERE LocalizedCategoryInstanceName = '" + EscapeWqlValue(categoryName) + "'";

                // Several category instances can share one localized name, and every instance
                // returned is stripped from the driver below. A null result leaves the membership
                // list unchanged, yet the driver is still written back.
                IResultObject configurations = IntegrationKitUtilities.ExecuteNullableQuery(connection, wqlQuery);

                // drivers can have multiple category memberships
                var categoryMemberShips = new ArrayList(driver["CategoryInstance_UniqueIDs"].StringArrayValue);
                if (configurations != null)
                foreach (IResultObject categoryMember in configurations)
                {
                    // ArrayList.Remove drops only the first matching entry and does nothing when
                    // the ID is absent; for example, memberships A, B, C with a matching instance
                    // B become A, C.
                    categoryMemberShips.Remove(categoryMember["CategoryInstance_UniqueID"].StringValue);
                }
                // The edited list replaces the property as a new string array. The stored driver
                // does not change until the Put below.
                driver["CategoryInstance_UniqueIDs"].StringArrayValue = (string[])categoryMemberShips.ToArray(typeof(string));

                driver.AutoCommit = true;
                driver.Put();

                // 0 means the driver was written; 1 means a provider exception was logged.
                return 0;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-RDFC1", "Failed to remove category :" + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-RDFC1");
                return 1;
            }
        }

        /// <summary>
        /// Public method adding a new driver package to CM.  It will index over the drivers currently in the package
        /// and add new drivers and overwrite changed drivers based on driver content ID.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="packageName"></param>
        /// <param name="packageDescription"></param>
        /// <param name="packageSourcePath"></param>
        /// <param name="packageMfr"></param>
        /// <param name="packageVersion"></param>
        /// <returns></returns>
        public static IResultObject CreateDriverPackage(WqlConnectionManager connection, string packageName, string packageDescription,
            string packageSourcePath, string packageMfr, string packageVersion)
        {
            // The catch-all handler at the end also catches the ArgumentNullExceptions thrown by
            // these checks, so a null connection or an empty name is logged and returns null
            // rather than throwing.
            try
            {
                if (connection == null) { throw new ArgumentNullException("connection", Resources.Error_InvalidParameter); }
                if (string.IsNullOrEmpty(packageName)) { throw new ArgumentNullException("packageName", Resources.Error_InvalidParameter); }

                // A missing source path, or a null one, returns null without logging and before
                // any provider call.
                if (!Directory.Exists(packageSourcePath)) { return null; }

                // Names longer than 50 characters are cut to their first 50; for example, a
                // 64-character name keeps characters 0 through 49. A name of exactly 50 characters
                // is kept as it is.
                if (packageName.Length > 50)
                {
                    Log.Write(LogLevelEnum.error, "IKU-CDP1", "Package name must be less than 50 characters. Truncating...");
                    packageName = packageName.Remove(50);
                }

                IResultObject driverPackage = null;
                // Only the first package returned for this name is used. When several driver
                // packages share the name, the others are left untouched.
                IResultObject driverPackagesByName = GetPackageByName
                    (connection, packageName, PackageType.DriverPackage, null);
                if (driverPackagesByName != null)
                {
                    foreach (IResultObject pack in driverPackagesByName)
                    {
                        driverPackage = pack;
                        break;
                    }
                }

                if (driverPackage != null)
                {
                    // If the match has a PackageID, the package is fetched again through
                    // GetInstance by that key, and that instance is the one edited. Without a
                    // PackageID, the query result object itself is edited.
                    string strPackageID = GetROStringProperty(driverPackage, "PackageID");
                    if (!string.IsNullOrEmpty(strPackageID))
                    {
                        Log.Write(LogLevelEnum.info, "IKU-CDP2", "Existing package will be updated.");
                        driverPackage = connection.GetInstance("SMS_DriverPackage.PackageID='" + strPackageID + "'");
                    }
                }
                else
                {
                    // No match by name means a new SMS_DriverPackage object is created, and it is
                    // stored only by the Put below.
                    driverPackage = connection.CreateInstance("SMS_DriverPackage");
                    if (driverPackage == null)
                    {
                        Log.Write(LogLevelEnum.error, "IKU-CDP3", "new package object was null after CreateInstance.");
                        return null;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.error, "IKU-CDP4", "New package object instance created.");
                    }
                }

                // These fields are overwritten on both new and existing packages, so updating an
                // existing package also replaces its description, source path, manufacturer and
                // version with the values passed in.
                driverPackage["Name"].StringValue = packageName;
                driverPackage["Description"].StringValue = packageDescription;
                driverPackage["PkgSourceFlag"].IntegerValue = 2;
                driverPackage["PkgSourcePath"].StringValue = packageSourcePath;
                driverPackage["Manufacturer"].StringValue = packageMfr;
                driverPackage["Version"].StringValue = packageVersion;

                //The following settings are from SMS_PackageBase.PackageType
                driverPackage["PackageType"].IntegerValue = 3;

                // Like PkgSourceFlag and PackageType above, PkgFlags is written as a fixed number
                // on every call, replacing whatever an existing package held.
                driverPackage["PkgFlags"].IntegerValue = 160;

                // Put stores the package, and Get then reads it back, so the returned object
                // reflects what the provider stored rather than only the local edits.
                driverPackage.Put();

                driverPackage.Get();

                return driverPackage;
            }
            catch (SmsQueryException ex)
            {
                // This handler comes before the general one so that provider query failures log
                // their extended status code and details under their own code.
                Log.Write(LogLevelEnum.error, "IKU-CDP05", "Exception occurred in CreateDriverPackage() : " + ex.ExtendStatusErrorCode.ToString()
                    + "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.error, ex, "IKU-CDP05");

                return null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-CDP06", "Exception occured in CreateDriverPackage().\n" + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-CDP06");

                return null;
            }
        }

        /// <summary>
        /// Calls the SMSDriverPackage.AddDriverContent method to add a driver to that driver package
        /// </summary>
        /// <param name="driver">An SMS_Driver object. Get this by using the <param ref="connection" /> to call GetInstance()</param>
        /// <param name="driverPackage">An SMS_DriverPackage object. Get this by using the <param ref="connection" /> to call GetInstance()</param>
        public static IResultObject AddDriverToDriverPackage(WqlConnectionManager connection, IResultObject driver, IResultObject driverPackage)
        {
            // These checks sit outside the try block, so their ArgumentExceptions always reach the
            // caller.
            if (connection == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            }
            if (driver == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "driver");
            }
            if (driverPackage == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "driverPackage");
            }

            try
            {
                Log.Write(LogLevelEnum.info, "IKU-ADTDP1", "Now in AddDriverToDriverPackage() ");

                // A driver with no CI_ID skips every provider call, and the method returns null at
                // the else branch below.
                int? driverId = GetROIntegerProperty(driver, "CI_ID");

                // add the driver's list of contentIds, which are the test that need to be in the driver package
                if (driverId.HasValue)
                {
                    // build an array using the list (there isn't another way to do this) that contains the contentIds of the driver we're adding
                    List<int> contentIds = new List<int>();

                    // SMS_CIToContent links the driver's CI_ID to its content rows. A null query
                    // result stops the method with null before AddDriverContent is called.
                    string query = "Select * from SMS_CIToContent where CI_ID=" + driverId.Value.ToString();
                    IResultObject contents = ExecuteNullableQuery(connection, query);
                    if (contents == null)
                    {
                        Log.Write(LogLevelEnum.error, "IKU-ADTDP2", "Select * from SMS_CIToContent where CI_ID='" + driverId.ToString() + "' failed to get an object");
                        return null;
                    }

                    // Each content row contributes its ContentID to the array; rows without a
                    // ContentID are skipped.
                    foreach (IResultObject content in contents)
                    {
                        int? contentId = GetROIntegerProperty(content, "ContentID");

                        if (contentId.HasValue)
                        {
                            contentIds.Add(contentId.Value);
                            Log.Write(LogLevelEnum.info, "IKU-ADTDP3", "Added ContentID '" + contentId.ToString() + "' to the list");
                        }
                    }
                    // AddDriverContent receives one source path, the driver's ContentSourcePath,
                    // alongside all of the driver's content IDs.
                    List<string> source = new List<string>();

                    string driverSourcePath = GetROStringProperty(driver, "ContentSourcePath");
                    source.Add(driverSourcePath);

                    Log.Write(LogLevelEnum.info, "IKU-ADTDP4", "Added contentSourcePath : " + driverSourcePath);


                    // bRefreshDPs is passed as false, so this call does not ask for a distribution
                    // point refresh.
                    Dictionary<string, object> inParams = new Dictionary<string, object>();
                    inParams.Add("bRefreshDPs", false);
                    inParams.Add("ContentIDs", contentIds.ToArray());
                    inParams.Add("ContentSourcePath", source.ToArray());

                    Log.Write(LogLevelEnum.info, "IKU-ADTDP05", "Starting driverPackage.ExecuteMethod(\"AddDriverContent\", inParams)");

                    // The provider method runs against the package passed in. That same instance
                    // is returned without being read back.
                    driverPackage.ExecuteMethod("AddDriverContent", inParams);

                    Log.Write(LogLevelEnum.info, "IKU-ADTDP06", "Added driver to package");

                    return driverPackage;
                }
                else
                {
                    return null;
                }
            }
            catch (SmsQueryException ex)
            {
                // Only SmsQueryException and SmsException are turned into null; any other
                // exception propagates to the caller.
                Log.Write(LogLevelEnum.error, "IKU-ADTDP07", "SmsQueryException trying to add driver to driver package. ExtendStatusErrorCode: " + ex.ExtendStatusErrorCode.ToString());
                Log.Write(LogLevelEnum.error, "IKU-ADTDP07", "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTDP07");
                return null;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-ADTDP08", "Failed to add driver to driver package. Error: " + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTDP08");
                return null;
            }
        }

        /// <summary>
        /// Calls the SMSDriverPackage.RemoveDriverContent method to remove a driver from that driver package
        /// </summary>
        /// <param name="driver">An SMS_Driver object. Get this by using the <param ref="connection" /> to call GetInstance()</param>
        /// <param name="driverPackage">An SMS_DriverPackage object. Get this by using the <param ref="connection" /> to call GetInstance()</param>
        public static Boolean DeleteDriverFromDriverPackage(WqlConnectionManager connection, IResultObject driver, IResultObject driverPackage)
        {
            // As in AddDriverToDriverPackage, the argument checks run outside the try block and
            // throw to the caller.
            if (connection == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            }
            if (driver == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "driver");
            }
            if (driverPackage == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "driverPackage");
            }

            try
            {
                Log.Write(LogLevelEnum.info, "IKU-DDFDP1", "Now in AddDriverToDriverPackage() ");

                // add the driver's list of contentIds, which are the test that need to be in the driver package
                int? driverId = GetROIntegerProperty(driver, "CI_ID");
                // A driver with no CI_ID returns false without any provider call.
                if (driverId.HasValue)
                {
                    // build an array using the list (there isn't another way to do this) that contains the contentIds of the driver we're adding
                    List<int> contentIds = new List<int>();

                    // This is the same SMS_CIToContent lookup as in AddDriverToDriverPackage.
                    // RemoveDriverContent needs only the content IDs, not a source path.
                    string query = "Select * from SMS_CIToContent where CI_ID=" + driverId.Value.ToString();
                    IResultObject contents = ExecuteNullableQuery(connection, query);

                    if (contents == null)
                    {
                        Log.Write(LogLevelEnum.error, "IKU-DDFDP2", "Select * from SMS_CIToContent where CI_ID='" + driverId.ToString() + "' failed to get an object");
                        return false;
                    }

                    foreach (IResultObject content in contents)
                    {
                        int? contentId = GetROIntegerProperty(content, "ContentID");

                        if (contentId.HasValue)
                        {
                            contentIds.Add(contentId.Value);
                            Log.Write(LogLevelEnum.info, "IKU-DDFDP3", "Added ContentID '" + contentId.ToString() + "' to the list");
                        }
                    }

                    Dictionary<string, object> inParams = new Dictionary<string, object>();
                    inParams.Add("ContentIDs", contentIds.ToArray());
                    // bRefreshDPs is false here as well, matching the add path.
                    inParams.Add("bRefreshDPs", false);

                    driverPackage.ExecuteMethod("RemoveDriverContent", inParams);

                    Log.Write(LogLevelEnum.info, "IKU-DDFDP4", "Removed driver from package");

                    // true means RemoveDriverContent returned without an exception. false covers a
                    // missing CI_ID, a null content query and any caught provider exception.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-DDFDP05", "SmsQueryException trying to add driver to driver package. ExtendStatusErrorCode: " + ex.ExtendStatusErrorCode.ToString());
                Log.Write(LogLevelEnum.error, "IKU-DDFDP05", "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.error, ex, "IKU-DDFDP05");
                return false;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-DDFDP06", "Failed to add driver to driver package. Error: " + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-DDFDP06");
                return false;
            }
        }

        /// <summary>
        /// Deletes a driver package looked up by its PackageID. A package GetInstance cannot find
        /// and a logged provider exception both return false, so the result alone does not tell the
        /// two apart.
        /// </summary>
        public static Boolean DeleteDriverPackage(WqlConnectionManager connection, string packageId)
        {
            try
            {
                // The ID is escaped before it goes between the single quotes of the object path
                // key.
                IResultObject query = connection.GetInstance("SMS_DriverPackage.packageId='" + EscapeWmiKeyValue(packageId) + "'");
                if (query == null)
                {
                    return false;
                }

                query.Delete();

                return true;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-DDP01", "Failed to delete driver package: " + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-DDP01");
                return false;
            }
        }

        /// <summary>
        /// Given a CI_ID of a driver, this method returns a list of packageIds for packages that contain that driver
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="driverId"></param>
        /// <returns></returns>
        public static List<string> GetPackagesContainingDriver(WqlConnectionManager connection, int driverId)
        {
            // These helper checks run outside any try block, so whatever they throw reaches the
            // caller.
            ArgumentNotNull(connection, "connection");
            ArgumentGreaterThanZero(driverId, "driverId");

            List<string> packageIDs = new List<string>();

            // The inner join yields one row per pairing of a package with one of this driver's
            // content items. A package holding several of those items appears once per item, and
            // its PackageID is added that many times, because the list is not deduplicated.
            string query = "Select * from " +
                "SMS_PackageToContent as pkg " +
                "INNER JOIN SMS_CIToContent as ci " +
                "ON pkg.ContentID = ci.ContentID " +
                "where ci.CI_ID = " + driverId.ToString();


            IResultObject packageToContents = null;

            // The bare catch turns any query failure into null, which callers can tell apart from
            // an empty list.
            try
            {
                packageToContents = ExecuteNullableQuery(connection, query);
            }
            catch
            {
                Log.Write(LogLevelEnum.error, "IKU-GPCD1", "Select * from SMS_PackageToContent as pkg "
                          + "INNER JOIN SMS_CIToContent as ci ON pkg.ContentID = ci.ContentID where ci.CI_ID = " + driverId.ToString() + "' caused an exception");
                return null;
            }
            if (packageToContents == null)
            {
                Log.Write(LogLevelEnum.error, "IKU-GPCD2", "Select * from SMS_PackageToContent as pkg "
                          + "INNER JOIN SMS_CIToContent as ci ON pkg.ContentID = ci.ContentID where ci.CI_ID = " + driverId.ToString() + "' failed to get an object");

                return null;
            }

            string packageID = string.Empty;
            // When the result has child rows, each row is read in turn; for example, two rows for
            // packages P1 and P2 give the list P1, P2.
            if (GetNumberOfChildObjects(packageToContents) > 0)
            {
                foreach (IResultObject pkg in packageToContents)
                {
                    packageID = GetROStringProperty(pkg, "PackageID");

                    if (!string.IsNullOrEmpty(packageID))
                    {
                        packageIDs.Add(packageID);
                        Log.Write(LogLevelEnum.info, "IKU-GPCD3", "Added PackageID '" + packageID + "' to the list");
                    }
                }
            }
            else
            {
                // A result reporting no child objects is read as a single row, which yields at
                // most one ID.
                packageID = GetROStringProperty(packageToContents, "PackageID");
                if (!string.IsNullOrEmpty(packageID))
                {
                    packageIDs.Add(packageID);
                    Log.Write(LogLevelEnum.info, "IKU-GPCD4", "Added PackageID '" + packageID + "' to the list");
                }
            }

            // Rows with a missing or empty PackageID are skipped, so on this path the list may be
            // empty but is never null.
            return packageIDs;
        }

        /// <summary>
        /// Add a driver to the SMS_BootImagePackage.ReferencedDrivers list
        /// </summary>
        /// <param name="driverId"></param>
        /// <param name="bootImagePackageId"></param>
        /// <returns></returns>
        public static IResultObject AddDriverToBootImagePackage(WqlConnectionManager connection, int driverId, string bootImagePackageId)
        {
            // No arguments are checked in this overload. The package ID is escaped for the object
            // path, while driverId goes into the driver path as a plain number.
            try
            {
                // get the boot image package, get the SMS_Driver_Details from the SMS_BootImagePackage.ReferencedDrivers
                IResultObject bootImagePackage = connection.GetInstance("SMS_BootImagePackage.packageId='" + EscapeWmiKeyValue(bootImagePackageId) + "'");
                if (bootImagePackage == null)
                {
                    Log.Write(LogLevelEnum.error, "IKU-ADTBIP1", "AddDriverToBootImagePackage - unable to get an instance of the boot image package");
                    return null;
                }

                // get the driver so we can look up the content source path
                IResultObject driver = connection.GetInstance("SMS_Driver.CI_ID=" + driverId.ToString());
                if (driver == null)
                {
                    // A driver ID that GetInstance cannot resolve returns null before the boot
                    // image package is changed.
                    Log.Write(LogLevelEnum.error, "IKU-ADTBIP2", "AddDriverToBootImagePackage - unable to get an instance of the driver");
                    return null;
                }

                // get the items from the boot image package, this will get a copy of the existing referenced drivers as well
                List<IResultObject> referencedDrivers = bootImagePackage.GetArrayItems("ReferencedDrivers");
                Log.Write(LogLevelEnum.info, "IKU-ADTBIP3", "Created the referencedDrivers list");

                // create a new driver details, populate it with the driverId, and the content source path
                IResultObject driversDetails = connection.CreateEmbeddedObjectInstance("SMS_Driver_Details");
                Log.Write(LogLevelEnum.info, "IKU-ADTBIP4", "Created the driverDetails list");

                // The new entry pairs the driver's CI_ID with the ContentSourcePath read from the
                // driver instance fetched above.
                driversDetails["ID"].IntegerValue = driverId;
                driversDetails["SourcePath"].StringValue = GetROStringProperty(driver, "ContentSourcePath");

                Log.Write(LogLevelEnum.info, "IKU-ADTBIP05", "driverDetails.ID         = " + driversDetails["ID"].IntegerValue.ToString());
                Log.Write(LogLevelEnum.info, "IKU-ADTBIP06", "driverDetails.SourcePath = " + driversDetails["SourcePath"].StringValue);

                // add the new driver details into the referenced drivers list
                referencedDrivers.Add(driversDetails);
                // No check is made for an entry with the same ID, so calling this twice for one
                // driver leaves two entries in the list.
                Log.Write(LogLevelEnum.info, "IKU-ADTBIP07", "Added the driver to the referencedDrivers list. Total items: " + referencedDrivers.Count.ToString());

                // set the boot image package with the new referenced drivers list
                bootImagePackage.SetArrayItems("ReferencedDrivers", referencedDrivers);
                Log.Write(LogLevelEnum.info, "IKU-ADTBIP08", "Added the referencedDrivers list to the boot image package");

                // This overload calls only Put. Unlike the overload that takes objects, it neither
                // runs RefreshPkgSource nor reads the package back, so the returned object is the
                // locally edited instance.
                bootImagePackage.Put();

                return bootImagePackage;
            }
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-ADTBIP09", "Exception occurred in AddDriverToBootImagePackage() : " + ex.ExtendStatusErrorCode.ToString()
                + "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTBIP09");
                return null;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-ADTBIP10", "Exception occurred in AddDriverToBootImagePackage() : \n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTBIP10");
                return null;
            }
        }

        /// <summary>
        /// Add a driver to the SMS_BootImagePackage.ReferencedDrivers list
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="bootImagePackage"></param>
        /// <returns></returns>
        public static IResultObject AddDriverToBootImagePackage(WqlConnectionManager connection, IResultObject driver, IResultObject bootImagePackage)
        {
            // These checks throw inside the try block, but only provider exceptions are caught, so
            // the ArgumentExceptions, which have empty messages, reach the caller.
            try
            {
                // if there is a problem
                if (connection == null)
                {
                    throw new ArgumentException("", "connection");
                }

                // if there is a problem
                if (driver == null)
                {
                    throw new ArgumentException("", "driver");
                }

                // if there is a problem
                if (bootImagePackage == null)
                {
                    throw new ArgumentException("", "bootImagePackage");
                }

                // get the items from the boot image package, this will get a copy of the existing referenced drivers as well
                List<IResultObject> referencedDrivers = bootImagePackage.GetArrayItems("ReferencedDrivers");

                // create a new driver details, populate it with the driverId, and the content source path
                IResultObject driversDetails = connection.CreateEmbeddedObjectInstance("SMS_Driver_Details");
                // Casting the nullable result throws InvalidOperationException when the driver has
                // no CI_ID, and that exception is not caught here.
                driversDetails["ID"].IntegerValue = (int)GetROIntegerProperty(driver, "CI_ID");
                driversDetails["SourcePath"].StringValue = GetROStringProperty(driver, "ContentSourcePath");

                // add the new driver details into the referenced drivers list
                referencedDrivers.Add(driversDetails);

                // set the boot image package with the new referenced drivers list
                bootImagePackage.SetArrayItems("ReferencedDrivers", referencedDrivers);
                bootImagePackage.AutoCommit = true;

                // commit the boot image package
                bootImagePackage.Put();

                // RefreshPkgSource is invoked only after Put has stored the new ReferencedDrivers
                // list. Get then reads the package back, so the returned object reflects the
                // provider's state after both calls.
                bootImagePackage.ExecuteMethod("RefreshPkgSource", null);

                bootImagePackage.Get();

                return bootImagePackage;
            }

            // handle errors with SMS exceptions
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-ADTBIP01", "Exception occurred during AddDriverToBootImagePackage. ExtendStatusErrorCode : " + ex.ExtendStatusErrorCode.ToString());
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTBIP01");
                return null;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-ADTBIP02", "Exception occurred during AddDriverToBootImagePackage. " + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-ADTBIP02");
                return null;
            }
        }

        /// <summary>
        /// Removes one driver entry, matched by driver ID, from a boot image package's
        /// ReferencedDrivers, then stores the list and runs RefreshPkgSource. false means the
        /// package was not found or a provider exception was logged. A driver ID that is not in the
        /// list still returns true.
        /// </summary>
        public static Boolean DeleteDriverFromBootImagePackage(WqlConnectionManager connection, int driverId, string bootImagePackageId)
        {
            try
            {
                // get the boot image package, get the SMS_Driver_Details from the SMS_BootImagePackage.ReferencedDrivers
                IResultObject bootImagePackage = connection.GetInstance("SMS_BootImagePackage.packageId='" + EscapeWmiKeyValue(bootImagePackageId) + "'");
                if (bootImagePackage == null)
                {
                    Log.Write(LogLevelEnum.error, "IKU-DDFBIP03", "DeleteDriverFromBootImagePackage - unable to get an instance of the boot image package");
                    return false;
                }
                // The list is a copy of the embedded SMS_Driver_Details entries. Edits to it reach
                // the package only after SetArrayItems and Put.
                List<IResultObject> referencedDrivers = bootImagePackage.GetArrayItems("ReferencedDrivers");

                // go through the list until we find a driver we want to remove, then remove it
                foreach (IResultObject driver in referencedDrivers)
                {
                    // Only the first entry with this ID is removed. The break is also needed
                    // because changing a List during foreach makes the next MoveNext throw
                    // InvalidOperationException.
                    if (driver["ID"].IntegerValue == driverId)
                    {
                        referencedDrivers.Remove(driver);
                        break;
                    }
                }

                // set the boot image package with the newest referenced driver list
                bootImagePackage.SetArrayItems("ReferencedDrivers", referencedDrivers);
                // The list is written back and the package refreshed even when no entry matched,
                // so an absent ID still costs a Put and a refresh.
                bootImagePackage.AutoCommit = true;

                // commit the change
                bootImagePackage.Put();

                // RefreshPkgSource runs after Put so that it acts on the stored list. Its result
                // is not inspected, and the package is not read back before true is returned.
                bootImagePackage.ExecuteMethod("RefreshPkgSource", null);

                return true;
            }
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-DDFBIP01", "Exception occurred during DeleteDriverFromBootImagePackage. ExtendStatusErrorCode : " + ex.ExtendStatusErrorCode.ToString());
                Log.Write(LogLevelEnum.error, ex, "IKU-DDFBIP01");
                return false;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.error, "IKU-DDFBIP02", "Exception occurred during DeleteDriverFromBootImagePackage. " + ex.Message);
                Log.Write(LogLevelEnum.error, ex, "IKU-DDFBIP02");
                return false;
            }
        }

        // escapes backslashes and single quotes in a value placed inside a quoted WMI object path key
        private static string EscapeWmiKeyValue(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled again; for example, a\b'c becomes a\\b\'c. A null value
            // passes through as null.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
