/*
 * Wraps SMS Provider calls made through a WqlConnectionManager to export the default boot image to
 * a file, refresh an image package's source, import drivers from INF or OEM files, and find an
 * existing driver. The two import methods create the driver with CreateFromINF or CreateFromOEM,
 * enable it, add a localized display name (the caller's or one from GetDriverName) and save it
 * with Put and Get. When the provider reports status 183 they fall back to GetMatchingDriver, and
 * on query failures caught around creation they store the extended status in the shared
 * DriverImportStatusCode. Most failures are logged and reported as null or a non-zero code, while
 * some argument checks throw to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;

using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

using Torritix.CommonFramework.Logging;
using Log = Torritix.CommonFramework.Logging.Log;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// Public static methods for supporting Driver Packages and Building a Native Mode Boot WIM.
    /// </summary>
    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Exports the Boot WIM from WAIK.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="exportImagePath">This can be a path that will be created. If it exists, the image will be overwritten.</param>
        /// <param name="imageIndex">Index of the image to export. Usually 1.</param>
        /// <param name="architecture">"x86", "x64" or "ia64"</param>
        /// <returns>FileInfo if succeed. Otherwise, null.</returns>
        public static FileInfo ExportBootWimFromWaik(WqlConnectionManager connection, string exportImagePath, Int32 imageIndex, string architecture)
        {
            /* Everything starts with a connection.*/
            if (connection == null)
            {
                // Null connection and empty path are rejected before the try block, so these
                // ArgumentExceptions reach the caller instead of becoming a null return.
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(exportImagePath))
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "exportImagePath");
            }

            // Only SmsQueryException and SmsException are caught below; an ArgumentException for
            // the architecture or an exception while building the directory path still propagates
            // to the caller.
            try
            {
                // Parameter checking and standardization.
                if (imageIndex < 1)
                {
                    // Any index below 1 is clamped, so 0 or -3 both become 1 and the provider
                    // never receives a non-positive index.
                    imageIndex = 1;
                }

                if (string.IsNullOrEmpty(architecture))
                {
                    // A null or empty architecture defaults to x86.
                    architecture = "x86";
                }
                else
                {
                    // The comparison ignores case, so "X64" passes, but the string is forwarded to
                    // the provider with the caller's casing unchanged.
                    if (   string.Compare(architecture, "x86", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(architecture, "x64", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(architecture, "ia64", StringComparison.OrdinalIgnoreCase) != 0 )
                    {
                        throw new ArgumentException(Resources.Error_InvalidParameter, "architecture");
                    }
                }

                // Takes everything before the last backslash as the target folder, e.g.
                // C:\Images\boot.wim gives C:\Images. A path with no backslash makes LastIndexOf
                // return -1 and Substring throw ArgumentOutOfRangeException, which none of the
                // catch blocks here handle.
                string destinationDirectory = exportImagePath.Substring(0, exportImagePath.LastIndexOf("\\"));

                DirectoryInfo x = new DirectoryInfo(destinationDirectory);
                if (!x.Exists)
                {
                    // Directory.CreateDirectory also creates any missing parent folders, so a deep
                    // new path is built in one call.
                    x = Directory.CreateDirectory(destinationDirectory);

                    if (x == null)
                    {
                        return null;
                    }
                }
                Log.Write(LogLevelEnum.Debug, "IKU-EBWFW1", "Directory for WIM file: " + x.FullName);


                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Architecture", architecture);
                parameters.Add("ImageIndex", imageIndex);
                // The full file path is passed to the provider, so the File.Exists check below
                // looks for the exported file at exportImagePath.
                parameters.Add("ExportImagePath", exportImagePath);

                Log.Write(LogLevelEnum.Debug, "IKU-EBWFW2", "Architecture:    " + architecture);
                Log.Write(LogLevelEnum.Debug, "IKU-EBWFW3", "ImageIndex:      " + imageIndex.ToString());
                Log.Write(LogLevelEnum.Debug, "IKU-EBWFW4", "ExportImagePath: " + x.FullName);

                // ExportDefaultBootImage is invoked on the SMS_BootImage class rather than on an
                // instance; a null result is treated as failure.
                if (connection.ExecuteMethod("SMS_BootImage", "ExportDefaultBootImage", parameters) == null)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-EBWFW05", "Error occurred when exporting boot image");
                    return null;
                }

                // A returned provider call is not taken as proof of success: the file must
                // actually exist at exportImagePath before a FileInfo is handed back.
                if (File.Exists(exportImagePath) == false)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-EBWFW06", "Error occurred when exporting boot image. File not found: " + exportImagePath);
                    return null;
                }

                FileInfo exportedWim = new FileInfo(exportImagePath);
                if (exportedWim == null)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-EBWFW07", "Error getting FileInfo data on WIM file: " + exportImagePath);
                    return null;
                }

                return exportedWim;
            }
            catch (SmsQueryException smsQueryExeption)
            {
                // Caught ahead of the general SmsException handler so query failures also log
                // their Details, Data and inner exception.
                Log.Write(LogLevelEnum.Error, "IKU-EBWFW08", "Failed to export the boot image. Error: " + smsQueryExeption.Message + "\n"
                            + smsQueryExeption.Details + "\n" + smsQueryExeption.Data?.ToString() + "\n" + smsQueryExeption.InnerException?.ToString());
                Log.Write(LogLevelEnum.Error, smsQueryExeption, "IKU-EBWFW08");
                return null;
            }
            catch (SmsException smsException)
            {
                // Any other provider error yields null with only its message and the exception
                // itself logged.
                Log.Write(LogLevelEnum.Error, "IKU-EBWFW09", "Failed to export the boot image. Error: " + smsException.Message);
                Log.Write(LogLevelEnum.Error, smsException, "IKU-EBWFW09");
                return null;
            }
        }


        /// <summary>
        /// Refresh an existing image package for Native Mode Boot WIMs.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="imagePackageId">PackageID of the image package.</param>
        /// <returns>0 means success. non-zero value means error.</returns>
        public static int RefreshImagePackage(WqlConnectionManager connection, string imagePackageId)
        {
            /* Everything starts with a connection.*/
            if (connection == null)
            {
                // Both arguments are checked before the try, so these exceptions reach the caller
                // rather than turning into the return code.
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            }
            if (string.IsNullOrEmpty(imagePackageId))
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "imagePackageId");
            }

            try
            {
                // Backslashes are doubled before quotes are escaped; reversing the order would
                // double the backslash just added in front of each quote. For example ab'c becomes
                // ab\'c, and a\b becomes a\\b.
                string escapedPackageId = imagePackageId.Replace("\\", "\\\\").Replace("'", "\\'");
                // Binds directly to the instance through its PackageID key path rather than
                // running a query.
                IResultObject imagePackage = connection.GetInstance("SMS_ImagePackage.PackageID='" + escapedPackageId + "'");
                // With AutoCommit set, Put writes the package back to the provider before
                // RefreshPkgSource is invoked on it.
                imagePackage.AutoCommit = true;
                imagePackage.Put();
                imagePackage.ExecuteMethod("RefreshPkgSource", null);
            }
            catch (SmsException smsExeption)
            {
                // Only SmsException is caught; any other exception escapes the method instead of
                // producing the non-zero code.
                Log.Write(LogLevelEnum.Error, "IKU-RIP01", "Exception during RefreshImagePackage(): " + smsExeption.Message);
                Log.Write(LogLevelEnum.Error, smsExeption, "IKU-RIP01");
                return 1;
            }

            // Return success is all pieces succeed.
            return 0;
        }

        /// <summary>
        /// Imports an INF driver and enables it.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="path">The path on the drive</param>
        /// <param name="name">The filename</param>
        /// <param name="driverName">When not empty, Name to use to refer to the driver itself</param>
        /// <returns></returns>
        public static IResultObject ImportInfDriver(WqlConnectionManager connection, string path, string name, string driverName)
        {
            // The argument checks sit inside this try, so the ArgumentExceptions they throw are
            // caught by the final catch block and the caller receives null plus a log entry rather
            // than an exception.
            try
            {
                // Sanity checks for the input
                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "path");
                }

                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "name");
                }

                if (connection == null)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
                }
                // The file is checked on this machine as path, a backslash and name joined, e.g.
                // D:\Drivers\Nic and net.inf give D:\Drivers\Nic\net.inf.
                if (File.Exists(path + "\\" + name) == false)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter + " " + path + "\\" + name, "path\\name");
                }

                Log.Write(LogLevelEnum.Debug, "IKU-IID1", "Now in ImportInfDriver():");

                // Create the driver parameters
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The folder and the file name go to CreateFromINF as separate parameters.
                parameters.Add("DriverPath", path);
                parameters.Add("INFFile", name);


                // Create the driver
                IResultObject result = null;
                // returnObject stays null unless creation succeeds or the 183 recovery finds a
                // driver; it is the value tested and returned below.
                IResultObject returnObject = null;

                FileInfo driverInfoNeeded = new FileInfo(path + "\\" + name);
                if (driverInfoNeeded == null)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-IID2", "Could not get INF file info. Cannot continue");
                    return null;
                }

                if (returnObject == null)
                {
                    try
                    {
                        // CreateFromINF is executed on the SMS_Driver class; its result carries
                        // the new driver as an embedded object under Driver.
                        result = connection.ExecuteMethod("SMS_Driver", "CreateFromINF", parameters);

                        if (result == null)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IID3", "Error occurred during CreateFromINF");
                            return null;
                        }

                        // CreateInstance wraps that embedded object so its properties can be set
                        // and saved with Put further down.
                        returnObject = connection.CreateInstance(result["Driver"].ObjectValue);
                        if (returnObject == null)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IID4", "Error occurred during CreateInstance(result[\"Driver\".ObjectValue");
                            return null;
                        }
                    }
                    catch (SmsQueryException sqe)
                    {
                        result = null;
                        // The extended status code is kept in DriverImportStatusCode for every
                        // query failure caught here, including codes that have no message below.
                        DriverImportStatusCode = sqe.ExtendStatusErrorCode;
                        if (DriverImportStatusCode == 13L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IID05", "The driver specified was invalid");
                        }
                        if (DriverImportStatusCode == 1633L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IID06", "The driver does not support any platforms supported by Configuration Manager");
                        }
                        if (DriverImportStatusCode == 2L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IID07", "The SMS Provider cannot access the network share");
                        }
                        if (DriverImportStatusCode == 183L)
                        {
                            // Only status 183 has a recovery path: GetMatchingDriver is given the
                            // INF file's FileInfo to look up the existing driver, and whatever it
                            // returns is enabled and named below like a new one. For the other
                            // codes returnObject stays null.
                            Log.Write(LogLevelEnum.Error, "IKU-IID08", "Driver already exists...but could not retrieve the existing driver. Trying again to get a driver to return.");
                            returnObject = GetMatchingDriver(connection, driverInfoNeeded);
                            Log.Write(LogLevelEnum.Debug, "IKU-IID09", "Potential matching driver: " + GetROStringProperty(returnObject, "LocalizedDisplayName"));
                        }
                    }
                }

                // Null here means creation failed without a 183 recovery, or the recovery found
                // nothing; nothing is saved in that case.
                if (returnObject == null)
                {
                    return returnObject;
                }
                // Set user settings.
                returnObject["IsEnabled"].BooleanValue = true;
                // End Set user settings.


                // Driver has been 'Created' or imported, already exists, or some error occurred.

                // Set the driver Name
                List<IResultObject> localizedInformation = returnObject.GetArrayItems("LocalizedInformation");
                // A new SMS_CI_LocalizedProperties entry is appended to the driver's existing list
                // rather than replacing it, so the list written back holds any entries the driver
                // already had plus this one.
                IResultObject localizedName = connection.CreateEmbeddedObjectInstance("SMS_CI_LocalizedProperties");
                Log.Write(LogLevelEnum.Debug, "IKU-IID10", "Calling GetDriverName()");

                // Give the IKU user the option of naming the driver in ConfigMgr in the InjectDrivers node when setting up a task sequence..
                if (!string.IsNullOrEmpty(driverName))
                {
                    // A caller-supplied name wins; otherwise GetDriverName reads one from the
                    // driver's SDM package XML, falling back to its CI_UniqueID.
                    localizedName["DisplayName"].StringValue = driverName;
                }
                else
                {
                    localizedName["DisplayName"].StringValue = GetDriverName(returnObject);
                }

                localizedName["LocaleID"].IntegerValue = 1033; //enu
                localizedName["Description"].StringValue = "";
                Log.Write(LogLevelEnum.Debug, "IKU-IID11", "DisplayName" + localizedName["DisplayName"].StringValue);
                // add new node
                localizedInformation.Add(localizedName);
                // set node in sdm
                returnObject.SetArrayItems("LocalizedInformation", localizedInformation);


                Log.Write(LogLevelEnum.Debug, "IKU-IID12", "Saving changes to driver");

                // Put writes the IsEnabled flag and the new localized name to the provider; Get
                // then reloads the instance so the returned object reflects what was stored.
                returnObject.AutoCommit = true;
                returnObject.Put();
                returnObject.Get();


                return returnObject;
            }
            catch (SmsQueryException sqe_inv_argument)
            {
                // Query failures outside the inner try, such as from the 183 recovery, Put or Get,
                // land here with full diagnostic details and produce null.
                Log.Write(LogLevelEnum.Error, "IKU-IID13", "Exception occurred in ImportInfDriver() : " + sqe_inv_argument.ExtendStatusErrorCode.ToString() + "\n"
                                                                            + sqe_inv_argument.Details + "\n" + sqe_inv_argument.Data?.ToString() + "\n" + sqe_inv_argument.TargetSite?.ToString() + "\n"
                                                                            + sqe_inv_argument.InnerException?.ToString() + "\n" + sqe_inv_argument.Message + "\n" + sqe_inv_argument.StackTrace);
                Log.Write(LogLevelEnum.Error, sqe_inv_argument, "IKU-IID13");
                return null;
            }
            catch (Exception exc)
            {
                // Every other exception, including the argument checks above and XML parsing
                // errors from GetDriverName, is logged and turned into null.
                Log.Write(LogLevelEnum.Error, "IKU-IID14", "Exception occured in ImportInfDriver().\n" + exc.Message);
                Log.Write(LogLevelEnum.Error, exc, "IKU-IID14");
                return null;
            }
        }

        /// <summary>
        /// Imports an OEM driver and enables it.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="path">The path on the drive</param>
        /// <param name="name">The filename</param>
        /// <param name="driverName">When not empty, Name to use to refer to the driver itself</param>
        /// <returns>The driver created, or null on error</returns>
        public static IResultObject ImportOemDriver(WqlConnectionManager connection, string path, string name, string driverName)
        {
            // As in ImportInfDriver, argument errors thrown here are caught by the final catch
            // block and become a logged null.
            try
            {
                // Sanity checks for the input
                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "path");
                }

                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "name");
                }

                if (connection == null)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
                }
                if (File.Exists(path + "\\" + name) == false)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter + " " + path + "\\" + name, "path\\name");
                }

                Log.Write(LogLevelEnum.Debug, "IKU-IOD1", "Now in ImportOemDriver()");

                // Create the driver parameters
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("DriverPath", path);
                // The OEM file is passed under OEMFile instead of INFFile; the rest of the setup
                // matches the INF import.
                parameters.Add("OEMFile", name);


                // Create the driver
                IResultObject result = null;
                IResultObject returnObject = null;

                FileInfo driverInfoNeeded = new FileInfo(path + "\\" + name);
                if (driverInfoNeeded == null)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-IOD2", "Could not get OEM file info. Cannot continue");
                    return null;
                }

                if (returnObject == null)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-IOD3", "GetDriverByPathAndFile returned null");
                    try
                    {
                        // CreateFromOEM returns an array of embedded driver objects under Drivers
                        // rather than a single Driver.
                        result = connection.ExecuteMethod("SMS_Driver", "CreateFromOEM", parameters);

                        if (result == null)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IOD4", "Error occurred during CreateFromOEM");
                            return null;
                        }

                        Log.Write(LogLevelEnum.Debug, "IKU-IOD05", "CreateFromOem returned an object: " + result.GetType().FullName);
                        // The loop returns from inside its first pass, so only the first driver in
                        // the array is enabled, named and returned; an empty array skips the loop
                        // and the method returns null at the end.
                        foreach (object theDriver in result["Drivers"].ObjectArrayValue)
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-IOD06", "Processing a driver");
                            returnObject = connection.CreateInstance(theDriver);
                            if (returnObject == null)
                            {
                                Log.Write(LogLevelEnum.Error, "IKU-IOD07", "Error occurred during CreateInstance(result[\"Driver\"].ObjectValue");
                                return null;
                            }
                            Log.Write(LogLevelEnum.Debug, "IKU-IOD08", "CreateInstance returned an object: " + returnObject.GetType().FullName);

                            Log.Write(LogLevelEnum.Debug, "IKU-IOD09", "Now setting driver properties");
                            // Set user settings.
                            returnObject["IsEnabled"].BooleanValue = true;
                            // End Set user settings.

                            // Set the driver Name
                            List<IResultObject> localizedInformation = returnObject.GetArrayItems("LocalizedInformation");
                            // A fresh localized-properties entry is appended to the driver's
                            // existing list, as in ImportInfDriver.
                            IResultObject localizedName = connection.CreateEmbeddedObjectInstance("SMS_CI_LocalizedProperties");
                            Log.Write(LogLevelEnum.Debug, "IKU-IOD10", "Calling GetDriverName()");

                            // Give the IKU user the option of naming the driver in ConfigMgr in the InjectDrivers node when setting up a task sequence..
                            if (!string.IsNullOrEmpty(driverName))
                            {
                                localizedName["DisplayName"].StringValue = driverName;
                            }
                            else
                            {
                                localizedName["DisplayName"].StringValue = GetDriverName(returnObject);
                            }

                            localizedName["LocaleID"].IntegerValue = 1033; //enu
                            localizedName["Description"].StringValue = "";
                            Log.Write(LogLevelEnum.Debug, "IKU-IOD11", "DisplayName" + localizedName["DisplayName"].StringValue);
                            localizedInformation.Add(localizedName);
                            returnObject.SetArrayItems("LocalizedInformation", localizedInformation);


                            Log.Write(LogLevelEnum.Debug, "IKU-IOD12", "Saving changes to driver");

                            // Put saves the enabled flag and name, and Get reloads the object
                            // before it is returned.
                            returnObject.AutoCommit = true;
                            returnObject.Put();
                            returnObject.Get();

                            return returnObject;
                        }
                    }
                    catch (SmsQueryException sqe)
                    {
                        // This handler also catches query failures from CreateInstance, Put and
                        // Get inside the loop, so those set DriverImportStatusCode too, and a 183
                        // from any of them starts the lookup.
                        result = null;
                        DriverImportStatusCode = sqe.ExtendStatusErrorCode;

                        if (DriverImportStatusCode == 13L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IOD13", "The driver specified was invalid");
                        }
                        if (DriverImportStatusCode == 1633L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IOD14", "The driver does not support any platforms supported by Configuration Manager");
                        }
                        if (DriverImportStatusCode == 2L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IOD15", "The SMS Provider cannot access the network share");
                        }
                        if (DriverImportStatusCode == 183L)
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-IOD16", "Driver already exists...but could not retrieve the existing driver. Trying again to get a driver to return.");
                            // On status 183 the driver found by GetMatchingDriver is returned as
                            // it is: unlike ImportInfDriver, this path does not set IsEnabled or
                            // add a display name.
                            returnObject = GetMatchingDriver(connection, driverInfoNeeded);
                            Log.Write(LogLevelEnum.Debug, "IKU-IOD17", "Potential matching driver: " + GetROStringProperty(returnObject, "LocalizedDisplayName"));
                        }
                    }
                }

                // Reached with null after any non-183 failure or an empty Drivers array, and with
                // the looked-up driver after a 183 recovery.
                return returnObject;
            }
            catch (SmsQueryException sqe)
            {
                // Query failures raised outside the inner try, such as inside the 183 recovery,
                // are logged here and give null.
                Log.Write(LogLevelEnum.Error, "IKU-IOD18", "Exception occurred in ImportOemDriver() : " + sqe.ExtendStatusErrorCode.ToString() + "\n"
                                                                            + sqe.Details + "\n" + sqe.Data?.ToString() + "\n" + sqe.TargetSite?.ToString() + "\n"
                                                                            + sqe.InnerException?.ToString() + "\n" + sqe.Message + "\n" + sqe.StackTrace);
                Log.Write(LogLevelEnum.Error, sqe, "IKU-IOD18");
                return null;
            }
            catch (Exception exc)
            {
                // Other exceptions, including the argument checks, are logged and become null.
                Log.Write(LogLevelEnum.Error, "IKU-IOD19", "Exception occured in ImportOemDriver().\n" + exc.Message);
                Log.Write(LogLevelEnum.Error, exc, "IKU-IOD19");
                return null;
            }
        }

        /// <summary>
        /// Retrieves the driver name
        /// </summary>
        /// <param name="driver">The driver IResultObject</param>
        /// <returns></returns>
        public static string GetDriverName(IResultObject driver)
        {
            // Unlike the import methods, this throws to its caller for a null driver.
            if (driver == null)
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "driver");
            }

            XmlDocument spkgFile = new XmlDocument();

            // The driver's SDMPackageXML is parsed whole; LoadXml throws an XmlException if the
            // string is not well-formed XML.
            spkgFile.LoadXml(driver.Properties["SDMPackageXML"].StringValue);

            // GetElementsByTagName searches the whole document in document order, so the first
            // DisplayName element with a non-empty Text attribute wins. For example, with Text=""
            // followed by Text="Intel NIC", the result is Intel NIC.
            XmlNodeList xDisplayNames = spkgFile.GetElementsByTagName("DisplayName");

            foreach (XmlNode item in xDisplayNames)
            {
                if (   item != null
                    && item.Attributes["Text"] != null
                    && !string.IsNullOrEmpty(item.Attributes["Text"].Value))
                {
                    return item.Attributes["Text"].Value;
                }
            }
            // If no DisplayName carries text, the CI_UniqueID property is used so a name is still
            // taken from the driver object.
            return driver["CI_UniqueID"].StringValue;
        }

        /// <summary>
        /// Determines if the driver exists by searching for SourcePath && Filename
        /// </summary>
        /// <param name="connection">On object that allows us to communciate with SCCM</param>
        /// <param name="sourcePath">The content source path of the driver</param>
        /// <param name="fileName">Should be an INF file name</param>
        /// <returns>On error, retuns null. 
        /// On not found, returns null.
        /// On other exception, returns null.
        /// If found, returns the driver has an in-SCCM configured object.</returns>
        public static IResultObject GetDriverByPathAndFile(WqlConnectionManager connection, string sourcePath, string fileName)
        {
            // Sanity checks for the input
            if (connection == null)
            {
                // These checks run before the try block, so invalid arguments throw to the caller
                // rather than returning null.
                throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "sourcePath");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(Resources.Error_InvalidParameter, "fileName");
            }

            try
            {
                // Create the query
                string escapedFileName = fileName.Replace("\\", "\\\\").Replace("'", "\\'");
                // The file name is escaped as in RefreshImagePackage, backslashes first and then
                // single quotes, so a quote in the name cannot end the WQL string literal. Only
                // the file name filters the query; the source path is matched in code below.
                string driverQuery = @"Select * From SMS_Driver Where DriverINFFile='" + escapedFileName + @"'";
                Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF1", "Running query: " + driverQuery);


                // Get the driver from SCCM
                IResultObject driver = null;

                // The Query will return 0 or more driver object instances
                IResultObject query = ExecuteNullableQuery(connection, driverQuery);

                // A null from ExecuteNullableQuery is treated as no matching driver at all.
                if (query != null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF2", "Query returned an object: " + query.GetType().FullName);

                    int? resultCiID = null;
                    string ContentSourcePath;

                    // Loop through the returned driver(s) and see if the passed in path matches
                    foreach (IResultObject item in query)
                    {
                        item.AutoRefresh = true;

                        ContentSourcePath = GetROStringProperty(item, "ContentSourcePath");
                        if (string.IsNullOrEmpty(ContentSourcePath) == false)
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF3", "Existing driver path = " + ContentSourcePath);
                            // Paths are compared ordinally ignoring case and must otherwise match
                            // exactly, so \\srv\Drivers\NIC matches \\SRV\drivers\nic, but a
                            // trailing backslash on only one side does not. The first matching row
                            // wins and the loop stops.
                            if (string.Compare(ContentSourcePath, sourcePath, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF4", "Existing driver path matches target");
                                resultCiID = GetROIntegerProperty(item, "CI_ID");

                                Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF05", "Returning CI_ID=" + resultCiID.ToString());
                                break;
                            }
                        }
                    }

                    // When no row matched, resultCiID is still null and the else branch leaves the
                    // result null.
                    if (resultCiID != null)
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF06", "Getting the driver instance from SCCM for CI_ID=" + resultCiID.ToString());
                        // CI_ID is numeric, so the key is written without quotes; the instance is
                        // bound directly by key instead of reusing the query row.
                        driver = connection.GetInstance(@"SMS_Driver.CI_ID=" + resultCiID.ToString());

                        if (driver != null)
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GDBPAF07", "Existing driver object instance opened for editing.");
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-GDBPAF08", "Driver object was still null after GetInstance.");
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Error, "IKU-GDBPAF09", "Unable to get memberID from object. Resetting the object so a new one will be created.");
                        driver = null;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "IKU-GDBPAF10", "No matching drivers found.");
                }


                // The result is null for no rows, no path match, or a failed GetInstance.
                return driver;
            }
            catch (SmsQueryException sqe)
            {
                // Exceptions inside the try are logged and reported as null, the same value as a
                // missing driver, so callers cannot tell the two apart from the return value.
                Log.Write(LogLevelEnum.Error, "IKU-GDBPAF11", "Exception occurred in GetDriverByPathAndFile() : " + sqe.ExtendStatusErrorCode.ToString() + "\n"
                                                                            + sqe.Details + "\n" + sqe.Data?.ToString() + "\n" + sqe.TargetSite?.ToString() + "\n"
                                                                            + sqe.InnerException?.ToString() + "\n" + sqe.Message + "\n" + sqe.StackTrace);
                Log.Write(LogLevelEnum.Error, sqe, "IKU-GDBPAF11");
                return null;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GDBPAF12", "Exception occured in GetDriverByPathAndFile().\n" + exc.Message);
                Log.Write(LogLevelEnum.Error, exc, "IKU-GDBPAF12");
                return null;
            }
        }
    }
}
