/*
 * Matches an INF or OEM driver description file against drivers already stored on the site server,
 * and adds, enables, deletes and categorizes drivers through a WqlConnectionManager.
 * GetMatchingDriver converts the file to XML and finds candidate SMS_Driver instances by INF file
 * name. It then compares the SHA1 hash of the catalog file, or of the source file itself, with the
 * same-named file in each candidate's ContentSourcePath. AddDriverToCategory goes through
 * CreateDriverCategory, which calls GetCategoryID, so a category is looked up by localized name
 * and created only when no ID comes back. The methods catch SMS or general exceptions, log them
 * and return null or false instead of throwing.
 */
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Check for a matching driver already in ConfigMgr. The search is based on the INF filename and the catalog file. 
        /// The catalog file will not necessarily have the same filename, but it SHOULD contain a key for description which matches
        /// that of the INF, which is how we find the catalog filename. 
        /// The .cat file itself will be hashed with SHA1 and this hash value will be compared against the .cat files in the DriverSource 
        /// folders of all existing drivers that have a matching INF filename.
        /// </summary>
        /// <param name="connection">The ConfigMgr connection object to use for querying.</param>
        /// <param name="sourceInf">The INF file to use for matching.</param>
        /// <returns></returns>
        public static IResultObject GetMatchingDriver(WqlConnectionManager connection, FileInfo sourceInf)
        {
            // These checks sit outside the try block, so any exception they raise reaches the
            // caller instead of becoming a null result.
            ArgumentNotNull(connection, "connection");
            ArgumentNotNull(sourceInf, "sourceInf");
            IResultObject existingDriver = null;
            IResultObject driver = null;
            XmlDocument doc = null;
            XmlNode catalogNode = null;
            string catalogFile = string.Empty;
            string query = string.Empty;
            
            try
            {
                doc = new XmlDocument();
                // The file is converted and loaded before its extension is examined, so a file
                // that fails conversion ends in the general catch below and yields null.
                doc.LoadXml(ConvertInfToXml(sourceInf.FullName));

                Log.Write(LogLevelEnum.Trace, "IKU-GMD1", "Converted " + sourceInf.Name + " to XML format.");

                query = string.Empty;
                existingDriver = null;
                driver = null;
                catalogNode = null;
                catalogFile = string.Empty;
                // Extension includes the dot, e.g. ".INF" lowercases to ".inf" and ends with
                // "inf"; ".oem" takes the second branch, and any other extension returns null
                // further down.
                if (sourceInf.Extension.ToLowerInvariant().EndsWith("inf"))
                {
                    // The file name is placed inside a quoted WQL literal, so it passes through
                    // EscapeWqlValue first.
                    query = "Select * From SMS_Driver Where DriverINFFile=\'" + EscapeWqlValue(sourceInf.Name) + "\'";
                    Log.Write(LogLevelEnum.Trace, "IKU-GMD2", "Running query: " + query);
                    // A null result means no SMS_Driver has this INF file name; otherwise the
                    // result set is enumerated later, one candidate per item.
                    driver = ExecuteNullableQuery(connection, query);
                    if (driver == null)
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD3", "No matching drivers found.");
                        return null;
                    }

                    Log.Write(LogLevelEnum.Trace, "IKU-GMD4", "GetMatchingDriver: Query returned an object: " + driver.GetType().FullName);

                    // XPath 1.0 has no lower-case function, so translate maps A-Z to a-z on the
                    // Name attribute to match "CatalogFile", "CATALOGFILE" and similar; the search
                    // spans every Key in the document.
                    catalogNode = GetXmlNode(doc, "//Key[translate(@Name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'catalogfile']");
                    if (catalogNode != null) //catalog file is defined
                    {
                        // If the key exists but its Value is empty, catalogFile stays empty and
                        // the fallback to hashing the source file applies below.
                        catalogFile = GetXmlAttribute(catalogNode, "Value");
                        if (!string.IsNullOrEmpty(catalogFile))
                        {
                            Log.Write(LogLevelEnum.Trace, "IKU-GMD05", "Found catalog file info. File name is : " + catalogFile);
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD06", "Catalog file name not found in the INF file");
                    }
                }
                else if (sourceInf.Extension.ToLowerInvariant().EndsWith("oem"))
                {
                    // The same case-folding trick matches a key named "inf" in any letter case.
                    XmlNode node = GetXmlNode(doc, "//Key[translate(@Name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') ='inf']");
                    if (node != null)
                    {
                        string infFile = GetXmlAttribute(node, "Value");

                        // Format is like C:\Intel\ServerOS\x64\ISMBUS.INF, PV.inf...
                        var tokens = infFile.Split(',');
                        // The first token containing ".inf" in any case wins, e.g.
                        // "C:\Intel\ServerOS\x64\ISMBUS.INF, PV.inf" yields
                        // "C:\Intel\ServerOS\x64\ISMBUS.INF"; if no token qualifies, infFile keeps
                        // the whole untrimmed value.
                        foreach (string t in tokens)
                        {
                            if (t.ToLower().Contains(".inf"))
                            {
                                infFile = t.Trim();
                                break;
                            }
                        }

                        // The query matches on the file name of the value taken from the OEM
                        // file, since drivers store the bare INF file name.
                        query = "Select * From SMS_Driver Where DriverINFFile=\'" + EscapeWqlValue(Path.GetFileName(infFile)) + "\'";
                        Log.Write(LogLevelEnum.Trace, "IKU-GMD07", "Running query: " + query);
                        driver = ExecuteNullableQuery(connection, query);
                        if (driver == null)
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GMD08", "No matching drivers found.");
                            return null;
                        }

                        Log.Write(LogLevelEnum.Trace, "IKU-GMD09", "GetMatchingDriver: Query returned an object: " + driver.GetType().FullName);

                        // Unlike the INF branch, the catalog key is searched only among the Key
                        // children of the node that holds the "inf" key, so a "catalog" key
                        // elsewhere in the OEM file is not used.
                        catalogNode = GetXmlNode(node.ParentNode, "./Key[translate(@Name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz') = 'catalog']");
                        if (catalogNode != null)
                        {
                            catalogFile = GetXmlAttribute(catalogNode, "Value");

                            if (!string.IsNullOrEmpty(catalogFile))
                            {
                                // Format is like C:\Intel\ServerOS\Win2008x64\ISMBUSb2k8x64rv1.5.0.40.cat, PV.cat
                                var catTokens = catalogFile.Split(',');
                                // Only the first token containing ".cat" is kept. For example,
                                // "a\b.cat, PV.cat" becomes "a\b.cat". Path.Combine below then
                                // discards the source directory when the token is rooted, such as
                                // "C:\...\x.cat"; existing drivers are checked for its file name.
                                foreach (string t in catTokens)
                                {
                                    if (t.ToLower().Contains(".cat"))
                                    {
                                        catalogFile = t.Trim();
                                        break;
                                    }
                                }

                                Log.Write(LogLevelEnum.Trace, "IKU-GMD10", "Found catalog file info. File name is : " + catalogFile);
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.Debug, "IKU-GMD11", "Catalog file name not found in the OEM file");
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GMD12", "Could not find 'catalog' key for this file. Will revert to hashing OEM file.");
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD13", "Could not find key name 'inf' containing the file name '" + sourceInf.Name + "'");
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GMD14", "File extension was not INF or OEM. This is not valid.");
                    return null;
                }
                // Path.Combine returns catalogFile unchanged when it is rooted and returns the
                // directory itself when catalogFile is empty; with no catalog, fileToHash is the
                // source directory, File.Exists is false for a directory, and the fallback below
                // is taken.
                string fileToHash = Path.Combine(sourceInf.DirectoryName, catalogFile);
                Log.Write(LogLevelEnum.Trace, "IKU-GMD15", "Checking for existence of file to hash (" + fileToHash + ")");

                // A catalog that is named in the file but absent on disk is treated the same as no
                // catalog, by clearing both names.
                if (!File.Exists(fileToHash))
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GMD16", "Could not find the catalog file to hash (" + fileToHash + ")");
                    catalogFile = string.Empty;
                    fileToHash = string.Empty;
                }

                if (string.IsNullOrEmpty(catalogFile))
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GMD17", "Could not find a catalog file for the driver. Will revert to hashing the " + sourceInf.Name + " file.");
                    // Fallback: the source INF or OEM file itself is hashed, and catalogFile now
                    // holds its name, so that name is what gets looked for in each existing
                    // driver's source folder.
                    catalogFile = sourceInf.Name;
                    fileToHash = Path.Combine(sourceInf.DirectoryName, catalogFile);
                    // If the source file is missing too, there is nothing to compare and null is
                    // returned.
                    if (!File.Exists(fileToHash))
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD18", "Could not find the file to hash (" + fileToHash + ")");
                        return null;
                    }
                }

                // If we were unable to find a matching file to compare, no sense doing further work
                if (string.IsNullOrEmpty(fileToHash))
                {
                    return null;
                }

                // Hash the catalog file
                string hashValue = GenerateSHA1Hash(fileToHash);

                // Stays null unless some candidate's file hash equals the source hash; the first
                // match ends the loop, so later candidates with the same hash are not considered.
                int? CI_ID = null;
                // Check for other drivers with the same INF
                foreach (IResultObject existingDriverListItem in driver)
                {
                    existingDriverListItem.AutoRefresh = true;
                    string existingDriverPath = GetROStringProperty(existingDriverListItem, "ContentSourcePath");
                    // A candidate without a readable ContentSourcePath is logged and skipped, and
                    // the search continues with the next one.
                    if (string.IsNullOrEmpty(existingDriverPath))
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD19", "Could not get the path to the existing driver directory");
                    }
                    else
                    {
                        // Only the file name part is used, so a rooted catalog path from an OEM
                        // file such as "C:\x\a.cat" is looked for as "a.cat" inside the existing
                        // driver's ContentSourcePath.
                        string existingCatPath = Path.Combine(existingDriverPath, Path.GetFileName(catalogFile));
                        if (!File.Exists(existingCatPath))
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GMD20", "Could not get the path to the existing file to hash : " + existingCatPath);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Trace, "IKU-GMD21", "GetMatchingDriver: Existing driver path = " + existingCatPath);

                            // The existing copy goes through the same hashing helper as the source
                            // file, so the two strings are directly comparable.
                            string HashOfExisting = GenerateSHA1Hash(existingCatPath);
                            Log.Write(LogLevelEnum.Trace, "IKU-GMD22", "GetMatchingDriver: Hash value of existing file = '" + HashOfExisting + "'");
                            Log.Write(LogLevelEnum.Trace, "IKU-GMD23", "GetMatchingDriver: Hash value of source file   = '" + hashValue + "'");

                            // The comparison is ordinal and case-insensitive, so hash strings that
                            // differ only in letter case still count as a match.
                            if (String.Compare(hashValue, HashOfExisting, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                Log.Write(LogLevelEnum.Trace, "IKU-GMD24", "GetMatchingDriver: Found the matching driver");

                                // GetROIntegerProperty yields int?, so a match whose CI_ID cannot
                                // be read leaves CI_ID null; the method then takes the no-match
                                // path and returns null.
                                CI_ID = GetROIntegerProperty(existingDriverListItem, "CI_ID");
                                Log.Write(LogLevelEnum.Trace, "IKU-GMD25", "GetMatchingDriver: Returning CI_ID=" + CI_ID.ToString());
                                break;
                            }
                        }
                    }
                }


                // Try to get the driver instance for update using CI_ID
                // return the existing driver object for update
                if (CI_ID.HasValue == true)
                {
                    // retrieve new driver instance for update
                    Log.Write(LogLevelEnum.Trace, "IKU-GMD26", "GetMatchingDriver: Getting the driver instance from SCCM for CI_ID=" + CI_ID.ToString());

                    // The matched CI_ID is recorded in one of two lists chosen by DriverArchFlags:
                    // exactly "x86" (case-sensitive) selects the x86 list, and any other value
                    // selects the x64 list. This happens before GetInstance, so the ID is recorded
                    // even if the instance cannot be opened.
                    if (DriverArchFlags == "x86")
                    {
                        DriverCI_IDsAddedx86.Add(CI_ID.Value);
                    }
                    else
                    {
                        DriverCI_IDsAddedx64.Add(CI_ID.Value);
                    }

                    // The driver is opened as a single instance by its key path, e.g.
                    // "SMS_Driver.CI_ID=16777300", and this object is what the caller receives.
                    existingDriver = connection.GetInstance("SMS_Driver.CI_ID=" + CI_ID);
                    if (existingDriver != null)
                    {
                        Log.Write(LogLevelEnum.Trace, "IKU-GMD27", "GetMatchingDriver: Existing driver object instance opened for editing.");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-GMD28", "GetMatchingDriver: Driver object was still null after GetInstance.");
                    }
                }
                else
                {
                    // Reached when no candidate matched by hash; null tells the caller that no
                    // existing driver matches this file.
                    Log.Write(LogLevelEnum.Debug, "IKU-GMD29", "GetMatchingDriver: Unable to get memberID from object. Resetting the object so a new one will be created.");
                    existingDriver = null;
                }

                return existingDriver;
            }
            catch (SmsQueryException ex)
            {
                // Query failures and any other exception both end in a null return, which callers
                // see the same as no matching driver.
                Log.Write(LogLevelEnum.Debug, "IKU-GMD30", "Exception occurred in GetMatchingDriver() : " + ex.ExtendStatusErrorCode + "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-GMD30");
                return null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-GMD31", "Exception occured in GetMatchingDriver().\n" + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-GMD31");
                return null;
            }

        }

        /// <summary>
        /// Delete a driver from SCCM.
        /// </summary>
        /// <param name="connection">The SCCM connection object to use in the query.</param>
        /// <param name="driverId">The CI_ID of the driver to delete</param>
        /// <param name="force">Remove the driver even if it's still in use.</param>
        /// <returns></returns>
        public static bool DeleteDriver(WqlConnectionManager connection, int driverId, bool force)
        {
            // These checks sit outside the try, so any exception they raise reaches the caller
            // rather than turning into false.
            ArgumentNotNull(connection, "connection");
            ArgumentGreaterThanZero(driverId, "driverId");
            try
            {
                Log.Write(LogLevelEnum.Trace, "IKU-DD1", "Now in DeleteDriver()");

                // With force false, the driver is kept when GetPackagesContainingDriver or
                // GetBootImagesContainingDriver returns a non-empty collection. Both paths return
                // true, so true means either deleted or kept because it is referenced.
                if (!force)
                {
                    if (GetPackagesContainingDriver(connection, driverId).Count > 0)
                    {
                        Log.Write(LogLevelEnum.Trace, "IKU-DD2", "This driver is still associated with one or more packages. Not deleting the driver.");
                        return true;
                    }

                    if (GetBootImagesContainingDriver(connection, driverId).Count > 0)
                    {
                        Log.Write(LogLevelEnum.Trace, "IKU-DD3", "This driver is still associated with one or more packages. Not deleting the driver.");
                        return true;
                    }
                }
                // false comes only from an instance that cannot be opened or from an SmsException;
                // other exception types propagate to the caller.
                IResultObject driver = connection.GetInstance("SMS_Driver.CI_ID=" + driverId);
                if (driver == null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-DD4", "Could not get an instance of the driver, ID # " + driverId);
                    return false;
                }
                Log.Write(LogLevelEnum.Debug, "IKU-DD05", "Deleting driver " + driverId);
                driver.Delete();
                return true;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-DD06", "Failed to delete driver: " + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-DD06");
                return false;
            }
        }

        /// <summary>
        /// Delete a driver from SCCM. The driver will be removed even if it's still referenced by packages.
        /// </summary>
        /// <param name="connection">The SCCM connection object to use in the query.</param>
        /// <param name="driverId">The CI_ID of the driver to delete</param>
        /// <returns></returns>
        public static bool DeleteDriver(WqlConnectionManager connection, int driverId)
        {
            // This overload always forces deletion, so package and boot image references are not
            // checked.
            return DeleteDriver(connection, driverId, true);
        }

        /// <summary>
        /// Enable a driver for use in OS Deployment.
        /// </summary>
        /// <param name="connection">The ConfigMgr connection to use for querying.</param>
        /// <param name="driverId">The CI_ID of the driver to enable</param>
        public static void EnableDriver(WqlConnectionManager connection, int driverId, bool enableDriver)
        {
            // No argument checks are made here, and only SmsException is caught, so other
            // exception types reach the caller.
            try
            {
                // A CI_ID that does not resolve to an instance is logged and changes nothing.
                IResultObject driver = connection.GetInstance("SMS_Driver.CI_ID=" + driverId);
                if (driver == null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-ED02", "Could not get an instance of the driver, ID # " + driverId);
                    return;
                }
                // IsEnabled is set to the given flag either way, so the same call both enables and
                // disables a driver.
                driver["IsEnabled"].BooleanValue = enableDriver;
                driver.AutoCommit = true;
                driver.Put();
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-ED01", "Failed: " + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-ED01");
            }
        }

        /// <summary>
        /// Create a category for drivers. A new category can only be created if it doesn't already exist.
        /// </summary>
        /// <param name="connection">The SCCM connection to use for querying.</param>
        /// <param name="categoryName">The name of the category to create.</param>
        /// <returns></returns>
        public static IResultObject CreateDriverCategory(WqlConnectionManager connection, string categoryName)
        {
            try
            {
                // These checks throw inside the try, so the general catch below logs them and the
                // caller receives null instead of an exception.
                if (string.IsNullOrEmpty(categoryName))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "categoryName");
                }

                if (connection == null)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
                }


                Log.Write(LogLevelEnum.Trace, "IKU-CDD1", "Now in CreateDriverCategory()");

                IResultObject oCategory = null;

                // Get-or-create: an existing category with this localized name is returned as is.
                // GetCategoryID does not filter on category type, and it returns null both on no
                // match and on a caught error; either null leads to creating a new instance.
                int? categoryId = GetCategoryID(connection, categoryName);

                if (categoryId.HasValue)
                {
                    Log.Write(LogLevelEnum.Trace, "IKU-CDD2", "Category already exists");
                    // The instance is opened by key path, e.g.
                    // "SMS_CategoryInstance.CategoryInstanceID=42".
                    oCategory = connection.GetInstance("SMS_CategoryInstance.CategoryInstanceID=" + categoryId);
                    if (oCategory == null)
                    {
                        Log.Write(LogLevelEnum.Debug, "IKU-CDD3", "Unable to retrieve category!");
                        return null;
                    }
                    else
                    {
                        return oCategory;
                    }
                }

                oCategory = connection.CreateInstance("SMS_CategoryInstance");

                if (oCategory == null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-CDD4", "Category item object was still null after CreateInstance.");
                    return null;
                }

                Log.Write(LogLevelEnum.Trace, "IKU-CDD05", "New Category item object instance created.");

                // "DriverCategories" is the type DeleteDriverCategory filters on, and the same
                // string prefixes the unique ID below.
                oCategory["CategoryTypeName"].StringValue = "DriverCategories";
                oCategory["ParentCategoryInstanceID"].IntegerValue = 0; // only one level supported
                // A fresh GUID makes every created category's unique ID distinct, in the form
                // "DriverCategories:" followed by the GUID text; AddDriverToCategory stores this
                // string in a driver's CategoryInstance_UniqueIDs.
                oCategory["CategoryInstance_UniqueID"].StringValue = "DriverCategories:" + Guid.NewGuid().ToString();

                // The display name lives in an embedded object inside the LocalizedInformation
                // array; the array is read, extended by one entry and written back, and this is
                // where categoryName is stored.
                List<IResultObject> locInfo = oCategory.GetArrayItems("LocalizedInformation");
                IResultObject loc = connection.CreateEmbeddedObjectInstance("SMS_Category_LocalizedProperties");

                loc["CategoryInstanceName"].StringValue = categoryName;
                // The locale ID is fixed, so the name is stored under a single locale.
                loc["LocaleID"].IntegerValue = 1033;
                locInfo.Add(loc);

                oCategory.SetArrayItems("LocalizedInformation", locInfo);

                // Put saves the new instance; Get then reloads it with AutoRefresh on, so the
                // returned object reflects what was stored.
                oCategory.AutoCommit = true;
                oCategory.Put();
                oCategory.AutoRefresh = true;
                oCategory.Get();

                return oCategory;
            }
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-CDD06", "Exception occurred in CreateDriverCategory() : " + ex.ExtendStatusErrorCode + "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-CDD06");
                return null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-CDD07", "Exception occured in CreateDriverCategory().\n" + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-CDD07");
                return null;
            }
        }

        /// <summary>
        /// This overload does not force, so categories still referenced by drivers are kept.
        /// </summary>
        public static bool DeleteDriverCategory(WqlConnectionManager connection, string categoryName)
        {
            return DeleteDriverCategory(connection, categoryName, false);
        }

        public static bool DeleteDriverCategory(WqlConnectionManager connection, string categoryName, bool force)
        {
            try
            {
                // These are thrown inside the try, so they end in the catch below and the method
                // returns false.
                if (string.IsNullOrEmpty(categoryName))
                {
                    throw new ArgumentNullException("categoryName", Resources.Error_InvalidParameter);
                }

                if (connection == null)
                {
                    throw new ArgumentNullException("connection", Resources.Error_InvalidParameter);
                }

                // Unlike GetCategoryID, this query restricts results to the DriverCategories type;
                // several categories can share the name, and each one is handled in turn by the
                // loop.
                string query = "SELECT * From SMS_CategoryInstance WHERE CategoryTypeName = 'DriverCategories' AND LocalizedCategoryInstanceName = '" + EscapeWqlValue(categoryName) + "'";
                IResultObject categories = ExecuteNullableQuery(connection, query);
                if (categories == null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-DDC01", "Category does not exist!");
                    return false;
                }

                foreach (IResultObject category in categories)
                {
                    int? categoryId = GetROIntegerProperty(category, "CategoryInstanceID");
                    if (categoryId.HasValue)
                    {
                        // The CategoryInstanceID is written into a quoted literal, e.g. '42'; any
                        // returned row is treated as the category still being in use.
                        query = "SELECT * From SMS_CIAllCategories  WHERE CIAllCategories  = '" + categoryId + "'";
                        IResultObject drivers = ExecuteNullableQuery(connection, query);
                        if (drivers == null)
                        { // Category is not in use, delete
                            category.Delete();
                        }
                        else
                            if (force == true)
                        { // Category still contains drivers, but we've expressed the option to delete anyway.
                            Log.Write(LogLevelEnum.Debug, "IKU-DDC02", "Category is in use by some drivers, but 'force' option is true. Deleting the category.");
                            category.Delete();
                        }
                        else
                        { // Category still contains drivers, and we're not instructed to delete
                            Log.Write(LogLevelEnum.Debug, "IKU-DDC03", "Category is in use by some drivers. Not removing.");
                        }
                    }
                }
                // true is returned once the loop finishes, even if every category was kept because
                // it was in use; false means no category was found or an exception occurred.
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-DDC04", "Failed to delete the category" + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-DDC04");
                return false;
            }
        }

        /// <summary>
        /// Add the provided driver to the categoryName.
        /// This will create the category if it doesn't already exist.
        /// Existing category assignments are preserved. This only adds to the category assignment.
        /// </summary>
        /// <param name="connection">The SCCM connection object to use for the query.</param>
        /// <param name="driver">The driver to update.</param>
        /// <param name="categoryName">The category name to be added. Will be created if it doesn't exist.</param>
        /// <returns></returns>
        public static IResultObject AddDriverToCategory(
            WqlConnectionManager connection,
            IResultObject driver,
            string categoryName)
        {
            try
            {
                // These ArgumentExceptions are not SmsExceptions, so unlike in
                // CreateDriverCategory they reach the caller.
                if (connection == null)
                    throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
                if (string.IsNullOrEmpty(categoryName))
                    throw new ArgumentException(Resources.Error_InvalidParameter, "categoryName");
                if (driver == null)
                    throw new ArgumentException(Resources.Error_InvalidParameter, "driver");

                Log.Write(LogLevelEnum.Trace, "IKU-ADTC1", "Now in AddDriverToCategory\n");

                var driverCategory = string.Empty;
                // Creates the category if needed; null here covers both a failed lookup and a
                // failed create.
                var oCategoryInstance = CreateDriverCategory(connection, categoryName);
                if (oCategoryInstance == null)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-ADTC2", "Unable to create category\n");
                    return null;
                }
                // A driver's CategoryInstance_UniqueIDs array holds this unique ID string, not the
                // numeric CategoryInstanceID.
                driverCategory = GetROStringProperty(oCategoryInstance, "CategoryInstance_UniqueID");
                if (string.IsNullOrEmpty(driverCategory))
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-ADTC3", "Unable to create category\n");
                    return null;
                }

                Log.Write(LogLevelEnum.Trace, "IKU-ADTC4", "Categories assigned to this driver already:");
                ArrayList al = new ArrayList(driver["CategoryInstance_UniqueIDs"].StringArrayValue);
                foreach (string s in al)
                {
                    Log.Write(LogLevelEnum.Trace, "IKU-ADTC05", " >> " + s);
                    // The comparison is exact and case-sensitive; if the category is already
                    // assigned, the driver is returned without a Put, so repeating the call causes
                    // no write.
                    if (driverCategory == s)
                    {
                        Log.Write(LogLevelEnum.Trace, "IKU-ADTC06", "Already exists\n");
                        return driver;
                    }
                }

                // Append new category to end of array
                al.Add(driverCategory);
                Log.Write(LogLevelEnum.Trace, "IKU-ADTC07", "Adding '" + driverCategory + "' = to the driver\n");
                // ArrayList.ToArray(Type) returns Array, hence the cast; e.g.
                // {"DriverCategories:a"} becomes {"DriverCategories:a", "DriverCategories:b"}.
                driver["CategoryInstance_UniqueIDs"].StringArrayValue = (string[])al.ToArray(typeof(string));

                // The driver object passed in is itself modified, saved and returned, so a caller
                // holding it sees the new assignment.
                driver.AutoCommit = true;
                driver.Put();
                driver.Get();
                driver.AutoRefresh = true;
                return driver;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-ADTC08", "Failed to add the category" + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-ADTC08");
                return null;
            }

        }

        /// <summary>
        /// Get the CategoryInstanceID for the provided category name
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public static int? GetCategoryID(WqlConnectionManager connection, string categoryName)
        {
            // The whole body, argument checks included, is under a catch of Exception, so any
            // failure returns null, which CreateDriverCategory cannot tell apart from a missing
            // category.
            try
            {
                if (connection == null)
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "connection");
                }

                if (string.IsNullOrEmpty(categoryName))
                {
                    throw new ArgumentException(Resources.Error_InvalidParameter, "categoryName");
                }


                Log.Write(LogLevelEnum.Trace, "IKU-GCID01", "Now in AddDriverToCategory\n");

                // Matches on the localized name across every category type.
                string query = "SELECT * From SMS_CategoryInstance WHERE LocalizedCategoryInstanceName = '" + EscapeWqlValue(categoryName) + "'";
                IResultObject categories = ExecuteNullableQuery(connection, query);

                int? categoryID = null;
                if (categories != null)
                {
                    // Only the first enumerated result is used; if its CategoryInstanceID cannot
                    // be read, null is returned even when other results exist.
                    foreach (IResultObject cat in categories)
                    {
                        categoryID = GetROIntegerProperty(cat, "CategoryInstanceID");
                        break;
                    }
                }
                if (!categoryID.HasValue)
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GCID02", "Category not found in master list\n");
                    return null;
                }

                Log.Write(LogLevelEnum.Trace, "IKU-GCID03", "Category ID found : " + categoryID + "\n");
                return categoryID.Value;
            }
            catch (SmsQueryException ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-GCID04", "Exception occurred in ImportInfDriver() : " + ex.ExtendStatusErrorCode + "\n" + ex.Details + "\n" + ex.Data + "\n" + ex.TargetSite + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.StackTrace);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-GCID04");
                return null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Debug, "IKU-GCID05", "Exception occured in ImportInfDriver().\n" + ex.Message);
                Log.Write(LogLevelEnum.Debug, ex, "IKU-GCID05");
                return null;
            }
        }
    }
} // end of namespace
