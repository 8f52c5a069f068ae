using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Torritix.CommonFramework.Logging;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        public enum                     InstallerReturnValue    { Success, Error, NoDataFound, InvalidParameter, IncompatibleImage, ConnectionInvalid, Exception, Other, InstallationFailure = Error, DriverPackageImported = Success };
        public enum                     NodeType                { None, Folder, Collection, Package, Program, Advertisement, Driver, DriverPackage, DriverCategory, BootImagePackage, OSInstallPackage, OSImagePackage,
                                                                 TaskSequence, TaskSequencePackage, DcmBaseline, DcmConfigurationItem, SoftwareUpdate, Report, Query }


        /// <summary>
        /// This method is currently used for defining the relative path of a given path.
        /// It supports the following roots:
        ///  (1) WaikRootDir
        ///  (2) ConfigMgrLocalInstallDir
        ///  (3) AdminUILocalInstallDir
        ///  (4) SiteUncShare
        /// </summary>

        string ParseRelativePath(string filePath, XmlNode pathNode)
        {
            string            basePath      = string.Empty;
            string            relativeFlag  = string.Empty;
            string            relativeTo    = string.Empty;
            bool              isRelativeBit = false;

            // Input validation
            //
            if (pathNode == null)
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "pathNode");

            // Get the flag that tells us if it is relative. If not, immediately return the filePath
            //
            relativeFlag = IntegrationKitUtilities.GetXmlAttribute(pathNode, "IsRelative");
            if (string.IsNullOrEmpty(relativeFlag)) return filePath;
            if (bool.TryParse(relativeFlag, out isRelativeBit) == false) return filePath;
            if (isRelativeBit == false) return filePath;

            // If it IS relative, then look at the 'RelativeTo' attribute
            //
            relativeTo = IntegrationKitUtilities.GetXmlAttribute(pathNode, "RelativeTo");
            if (string.IsNullOrEmpty(relativeTo)) return filePath;

            // Parse its value and treat accordingly. Also, append the contents of 'filepath' to the value.
            // This assumes that the filepath value is in the formart \\folder1\\folder2, so there's a leading '\\'
            // that we do not want.
            //
            try
            {
                Log.Write(LogLevelEnum.trace, "SOI-PRP01", "Path to file is relative to: '" + relativeTo + "'");

                // A single leading backslash is dropped so that joining with a base path ending in
                // '\' gives one separator, e.g. '\inf\sound' under base 'C:\Sites\' becomes
                // 'C:\Sites\inf\sound'. Only one character is removed, so a value starting with
                // two backslashes keeps one.
                if (filePath.StartsWith(@"\"))
                    filePath = filePath.Substring(1);   //this truncates the first character of a string, e.g. driver path could sometimes be stored in xml as '\\inf\\sound'

                switch (relativeTo)
                {
                    case "WaikRootDir":
                        {
                            basePath = GetWaikPath();
                            if (string.IsNullOrEmpty(basePath))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP02", "Error! WAIK directory not found!");
                                return null;
                            }
                            // GetWaikPath's result is joined to filePath with an added separator
                            // here; roots that add no separator must already end in one.
                            basePath += @"\";
                            break;
                        }

                    case "ADKRootDir":
                        {

                            TorritixIntegrationKitADKUtils torritixIntegrationKitADKUtils = new TorritixIntegrationKitADKUtils();
                            basePath = torritixIntegrationKitADKUtils.GetADKPath();
                            if (string.IsNullOrEmpty(basePath) == true)
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP03", "Error! ADK directory not found!");
                                return null;
                            }
                            break;
                        }

                    case "ConfigMgrLocalInstallDir":
                        {
                            // Both local install roots resolve to adminUIDir, so they always give
                            // the same base path.
                            if (string.IsNullOrEmpty(adminUIDir))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP04", "Error! 'adminUIDir' property is currently not set. Cannot process 'ConfigMgrLocalInstallDir' case");
                                return null;
                            }
                            basePath = adminUIDir;
                            break;
                        }

                    case "AdminUILocalInstallDir":
                        {
                            if (string.IsNullOrEmpty(adminUIDir))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP04", "Error! 'adminUIDir' property is currently not set. Cannot process 'AdminUILocalInstallDir' case");
                                return null;
                            }
                            basePath = adminUIDir;
                            break;
                        }

                    case "SiteUncShare":
                        {
                            Log.Write(LogLevelEnum.trace, "SOI-PRP05", "Server name: " + serverName);
                            Log.Write(LogLevelEnum.trace, "SOI-PRP05", "Connected site code: " + siteCode);

                            if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(siteCode))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP06", "Error! 'Server' and/or 'Site Code' proprties are currently not set. Cannot determine value for 'SiteUncShare'");
                                return null;
                            }

                            // For server 'SRV01' and site code 'ABC' the base becomes
                            // '\\SRV01\SMS_ABC\', which already ends in a separator.
                            basePath = @"\\" + serverName + @"\SMS_" + siteCode + @"\";

                            break;
                        }

                    case "SystemDir":
                        {
                            basePath = Environment.SystemDirectory;
                            if (string.IsNullOrEmpty(basePath))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP07", "Error! Could not determine value for 'SystemDir'.");
                                return null;
                            }
                            basePath += @"\";
                            break;
                        }

                    case "SystemDrive":
                        {
                            string  systemDriveVar  = Environment.GetEnvironmentVariable("SystemDrive");

                            // Only a single drive letter from C to Z followed by a colon is
                            // accepted, e.g. 'C:'; 'A:', 'B:' or a value with a trailing backslash
                            // returns null.
                            if ((string.IsNullOrEmpty(systemDriveVar)) || (Regex.IsMatch(systemDriveVar, @"^[c-zC-Z]:$") == false))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP08", "Error! Could not determine value for 'SystemDir'.");
                                return null;
                            }

                            // The pattern matches the whole value and replaces it with itself, so
                            // basePath is the drive followed by a separator, e.g. 'C:\'.
                            basePath = Regex.Replace(systemDriveVar, @"^[c-zC-Z]:$", systemDriveVar) + @"\";
                            break;
                        }

                    case "ProgramFiles":
                        {
                            basePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                            if (string.IsNullOrEmpty(basePath))
                            {
                                Log.Write(LogLevelEnum.error, "SOI-PRP09", "Error! Could not determine value for 'ProgramFiles'.");
                                return null;
                            }
                            basePath += @"\";
                            break;
                        }

                    // An unrecognised root leaves basePath empty, so the check below returns
                    // filePath unchanged rather than failing.
                    default:
                        {
                            break;
                        }

                }   //end switch statement

                // Reached only through the default case, since every named root either sets a
                // non-empty base or has already returned null.
                if (string.IsNullOrEmpty(basePath))
                {
                    Log.Write(LogLevelEnum.trace, "SOI-PRP10", "ParseRelativePath() is returning : " + filePath);
                    return filePath;
                }
                Log.Write(LogLevelEnum.trace, "SOI-PRP11", "Relative path was translated to '" + basePath + filePath + "'");
                return basePath + filePath;

            }
            catch
            {
                // Any exception, including a null filePath reaching StartsWith, becomes a null
                // result, the same as a missing root; callers cannot tell the two apart.
                Log.Write(LogLevelEnum.error, "SOI-PRP12", "Error! Exception occurred while parsing the relative path.");
                return null;
            }

        }   //ParseRelativePath

        
        
        private string GetObjectInstanceIdFromXml(string itemID, NodeType objectType)
        {
            // Input validation
            //
            if (string.IsNullOrEmpty(itemID))
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "itemID");

            // Only negative values are rejected; an undefined positive value gives a null name
            // from Enum.GetName and falls through to the default case.
            if (objectType < 0)
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "objectType");

            // Retrieve the 'ID' for this object by looking it up in the InstalledComponentsList.xml file
            //
            try
            {
                string  objectTypeString = Enum.GetName(typeof(NodeType), objectType);
                string  instanceID       = System.String.Empty;
                // itemID is put into the XPath as it is, so an ID containing a single quote makes
                // an invalid expression, which the catch below turns into null.
                string  xPath            = "//" + objectTypeString + "[@ID='" + itemID + "']";

                // Each object type stores its installed instance ID under a different child
                // element name; this picks that child under the matching log node.
                switch(objectTypeString)
                {
                    case "Folder":
                        {
                            xPath += "/ContainerNodeID";
                            break;
                        }

                    case "Advertisement":
                        {
                            xPath += "/AdvertisementID";
                            break;
                        }

                    case "Driver":
                    case "SoftwareUpdate":
                    case "DcmBaseline":
                    case "DcmConfigurationItem":
                        {
                            xPath += "/CI_UniqueID";
                            break;
                        }

                    case "OSImagePackage":
                    case "DriverPackage":
                    case "BootImagePackage":
                    case "Package":
                    case "TaskSequencePackage":
                        {
                            xPath += "/PackageID";
                            break;
                        }

                    case "Query":
                        {
                            xPath += "/QueryID";
                            break;
                        }

                    case "Report":
                        {
                            xPath += "/ReportID";
                            break;
                        }

                    case "DriverCategory":
                        {
                            xPath += "/CategoryInstance_UniqueID";
                            break;
                        }

                    case "Collection":
                        {
                            xPath += "/CollectionID";
                            break;
                        }

                    case "TaskSequence":
                        {
                            // Task sequences have no ID child listed here, so a null XPath is
                            // passed on; any resulting lookup failure or exception ends as null.
                            xPath = null;
                            break;
                        }

                    default:
                        {
                            xPath = null;
                            break;
                        }
                }

                instanceID = IntegrationKitUtilities.GetXmlNodeValue(InstalledComponentsXml, xPath);
                // An empty value is treated the same as a missing node, so callers only need to
                // check for null.
                if (string.IsNullOrEmpty(instanceID))
                    return null;

                return instanceID;

            }
            catch
            {
                return null;
            }


        }   //GetObjectInstanceIdFromXml
        
        
        /// <summary>
        /// Searches for the given folder name in (1) the Xml log from this installation, or (2) SCCM.
        /// </summary>

        private int? GetParentFolderID(string parentFolderName, IntegrationKitUtilities.ContainerItemType containerNodeType)
        {
            // A null or empty folder name skips every lookup and returns null, meaning no parent
            // folder.
            int? parentFolderID = null;
            // Parent folder group specified
            //
            if (string.IsNullOrEmpty(parentFolderName) == false)
            {
                string parentFolderXPath = "//" + NodeType.Folder.ToString() + "[@ID='" + parentFolderName + "']";
                Log.Write(LogLevelEnum.trace, "SOI-GPFI01", "Looking up parent folder in the Install Log XML: " + parentFolderXPath);

                // First, look at the installed Components Xml from this program and see if it's there
                //
                XmlNode temp = IntegrationKitUtilities.GetXmlNode(InstalledComponentsXml, parentFolderXPath);
                // The log from this run is checked first so folders created earlier in the same
                // install are found without a query to the site.
                if (temp == null)
                {
                    Log.Write(LogLevelEnum.trace, "SOI-GPFI02", "Parent folder specified was not found in the XML log from this installation: " + parentFolderName);

                    // Didn't find it in the this run's Xml, so look in SCCM.
                    //
                    IResultObject parentFolderExist = IntegrationKitUtilities.GetFolderByName(Connection, parentFolderName, containerNodeType, null);
                    if (parentFolderExist == null)
                    {
                        Log.Write(LogLevelEnum.trace, "SOI-GPFI03", "Parent folder specified was not found during ProcessFolders: " + parentFolderName);
                        
                        parentFolderID = null;
                    }

                    // This runs even when no folder was found in the site, so a null result object
                    // goes to GetROIntegerProperty; a null ID then returns null below.
                    parentFolderID = IntegrationKitUtilities.GetROIntegerProperty(parentFolderExist, "ContainerNodeID");

                    if (parentFolderID == null)
                    {
                        Log.Write(LogLevelEnum.error, "SOI-GPFI04", "Folder ID for parent driver name " + parentFolderName + " was not found!");
                        return null;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.trace, "SOI-GPFI05", "Parent folder found in the XML log from this installation");

                    int tmp = 0;
                    string tmpString = IntegrationKitUtilities.GetXmlNodeValue(temp, "ContainerNodeID");
                    if(String.IsNullOrEmpty(tmpString))
                    {
                        Log.Write(LogLevelEnum.error, "SOI-GPFI06", "Error! Parent folder node did not contain a folder ID!");
                        parentFolderID = null;
                    }

                    // An empty folder ID also fails TryParse here, so that case likewise returns
                    // null after both errors are logged.
                    if (int.TryParse(tmpString, out tmp) == false)
                    {
                        Log.Write(LogLevelEnum.error, "SOI-GPFI07", "Error! Parent folder node had a folder ID but it could not be parsed as an integer!");
                        return null;
                    }
                    Log.Write(LogLevelEnum.trace, "SOI-GPFI08", "Parent folder node has a folder ID of " + tmp);
                    parentFolderID = tmp;
                }
            }

            return parentFolderID;

        }   //GetParentFolderID
          

        private int RunCommandLineWrapper(string cmdLine, string workingDirectory, string args, int timeout, ref string output)
        {
            int status = 0;
            string outputTemp = null;

            //Perform retries as needed
            //
            for (int retryCount = 0; retryCount < Properties.Settings.Default.RETRIES_COUNT_RUNCOMMANDLINE; retryCount++)
            {
                try
                {
                    // The status of the last run that returned is given back; if every attempt
                    // throws, 0 is returned and output keeps the value passed in.
                    status = RunCommandLine.RunExe(cmdLine, workingDirectory, args, timeout, out outputTemp);

                    output = outputTemp;
                    Log.Write(LogLevelEnum.trace, "SOI-RCLW01", "RunCommandLine.RunExe: output =" + output);
                }
                catch (Exception)
                {
                    //delay and retry the task
                    System.Threading.Thread.Sleep(10);
                    continue;
                }

                //If the output is NOT empty, we are done
                if (string.IsNullOrEmpty(output) == false)
                    break;
                
                //delay and retry the task
                System.Threading.Thread.Sleep(10);
            }

            return status;

        }   //RunCommandLineWrapper


        /// <summary>
        /// Clears the intermediate progress log messages. This is typically used before and after each section,
        /// which then allows us to retrieve the most recent progress log message to relay to the user via the UI
        /// </summary>
        public void ClearProgressLog()
        {
            progressLogString.Clear();
            // Resetting the last retrieved message makes the next 'if changed' call report the
            // newest message again even when it matches the one seen before the clear.
            lastProgressLogMessageRetrieved = String.Empty;
        }


        /// <summary>
        /// Adds an intermediate progress log message.
        /// </summary>
        public void LogProgress(string message)
        {
            progressLogString.AppendLine(message);
        }


        /// <summary>
        /// Returns the last progress message that was added to the progress log.
        /// </summary>
        public string GetMostRecentProgressLogMessage()
        {
            string lastProgressLogMessage = string.Empty;

            try
            {
                // AppendLine ends each entry with "\r\n", so splitting on '\n' leaves a trailing
                // '\r' on each message; empty entries are removed so the final newline does not
                // make the last element empty.
                string[] messages = progressLogString.ToString().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (messages.Length == 0)
                {
                    Log.Write(LogLevelEnum.trace, "IDVKIT-GMR01", "Progress log is empty. Simply returning an empty string.");
                    return lastProgressLogMessage;
                }

                lastProgressLogMessage = messages[messages.Length - 1];
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.error, "IDVKIT-GMR02", "Exception occurred while trying to retrieve the most recent progress log message.\nReturning an empty string and continuing.\nError Message: " + e.Message);
            }
            return lastProgressLogMessage;
        }

        public string GetMostRecentProgressLogMessageIfChanged()
        {
            string lastProgressLogMessage = string.Empty;
            try
            {
                string temp = GetMostRecentProgressLogMessage();
                // An empty string is returned both when nothing changed and when the log is empty,
                // so callers can only treat empty as nothing new to show.
                if (!temp.Equals(lastProgressLogMessageRetrieved))
                {
                    lastProgressLogMessage = temp;
                    lastProgressLogMessageRetrieved = lastProgressLogMessage;
                }

            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.error, "IDVKIT-GMR01", "Exception occurred while trying to retrieve the most recent progress log message ('if changed').\nReturning an empty string and continuing.\nError Message: " + e.Message);
            }
            return lastProgressLogMessage;
        }



  
        /// <summary>
        /// Looks up all of the fields/values from the result object and returns an Xml version of them.
        /// </summary>

        private XmlNode CreateXmlFromObject(IResultObject itemObject)
        {
            try
            {
                // Input validation
                //
                if (itemObject == null)
                    throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "itemObject");

                XmlElement retDoc = this.InstalledComponentsXml.CreateElement("TopElement");

                // Get all of the fields available for this object and add their values to the existing Xml node
                //
                itemObject.AutoCommit	= true;
                itemObject.AutoRefresh	= true;

                itemObject.Get();
                
                foreach (string propertyName in itemObject.PropertyNames)
                {
                    XmlElement xmnode = this.InstalledComponentsXml.CreateElement(propertyName);

                    // The embedded-array marker is written first, but the switch below can
                    // overwrite it when the data type is one of the handled types.
                    if(itemObject[propertyName].IsArray || String.Compare(itemObject[propertyName].GetType().ToString(),"IResultObject", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        xmnode.InnerText = "[CONTAINS EMBEDDED ARRAY OF ITEMS]";
                    }                    

                    ManagementClassPropertyDescription.TypeOfData dataType = itemObject[propertyName].DataType;
                    String dataTypeName = Enum.GetName(typeof(ManagementClassPropertyDescription.TypeOfData), dataType);
                   
                    try
                    {
                        switch (dataType)
                        {
                            case ManagementClassPropertyDescription.TypeOfData.String: 
                                String stringValue = itemObject[propertyName].StringValue;
                                if(!String.IsNullOrEmpty(stringValue) && stringValue.Contains("<"))
                                {
                                    // The value is stored in a CDATA section.
                                    xmnode.InnerText = String.Empty;
                                    xmnode.AppendChild(this.InstalledComponentsXml.CreateCDataSection(stringValue));
                                }
                                else
                                {
                                    xmnode.InnerText = stringValue;
                                }
                                break;
                            case ManagementClassPropertyDescription.TypeOfData.Int16:
                            case ManagementClassPropertyDescription.TypeOfData.Int32:
                            case ManagementClassPropertyDescription.TypeOfData.Int64:
                            case ManagementClassPropertyDescription.TypeOfData.UInt32:
                                xmnode.InnerText = itemObject[propertyName].IntegerValue.ToString();
                                break;
                            case ManagementClassPropertyDescription.TypeOfData.Bool:
                                xmnode.InnerText = itemObject[propertyName].BooleanValue.ToString();
                                break;
                            case ManagementClassPropertyDescription.TypeOfData.DateTime:
                                xmnode.InnerText = itemObject[propertyName].DateTimeValue.ToString();
                                break;
                            default:
                                Log.Write(LogLevelEnum.error, "SOI-CXFO01", "\n\n-----------------------------------------------------------------\n\n");
                                Log.Write(LogLevelEnum.error, "SOI-CXFO01", "  Unknown data type in object property: " + dataType);
                                Log.Write(LogLevelEnum.error, "SOI-CXFO01", "  Property name: '" + propertyName + "' ");
                                Log.Write(LogLevelEnum.error, "SOI-CXFO01", "\n\n---------------------------------------------------------------------\n\n");
                                break;
                        }
                        
                    }
                    catch(Exception)
                    {
                    }

                    //Record data type of the field
                    xmnode.SetAttribute("Type", dataTypeName);

                    // Append the property name/value to the Xml
                    //
                    retDoc.AppendChild(xmnode);
                                        
                }   //end foreach statement

                XmlNode itemXml = retDoc;
                // An object with no properties gives null, which WriteXmlLog treats as a failure
                // and does not log the object.
                if (itemXml.HasChildNodes == false)
                    return null;

                return itemXml;

            }
            catch(SmsQueryException e)
            {
                Log.Write(LogLevelEnum.error, "SOI-CXFO02", "Exception occurred " + e.ExtendStatusErrorCode.ToString() + "\n" + e.Details + "\n" + e.Data + "\n" + e.TargetSite + "\n" + e.InnerException + "\n" + e.Message + "\n" + e.StackTrace);
                return null;      
            }
            catch(Exception e)
            {
                Log.Write(LogLevelEnum.error, "SOI-CXFO03", "Exception occured " + e.Message);
                return null;
            }
        }
        
        
        
        /// <summary>
        /// For each "object" (e.g. D/P, Collection, TS, etc. etc.), write out an Xml log file which will be used
        /// in 'verify' mode so that the 'verifyInstalledComponents' method can iterate through the components
        /// it installed via the Xml log file, and then perform SCCM lookups to make sure whatever it installed is
        /// still there and has the proper attributes assigned.
        /// </summary>
        
        private void WriteXmlLog(NodeType nodeType, IResultObject nodeObject, string objectID)
        {
            // Look up the top-level element and add this package node to it
            //
            XmlNode installationLogNode = IntegrationKitUtilities.GetXmlNode(InstalledComponentsXml, "//InstallationLog");

            // Validate parameters
            //
            if(installationLogNode == null)
            {
                Log.Write(LogLevelEnum.error, "SOI-WXL01", "InstalledComponentsXml not found");
                return;
            }

            if(String.IsNullOrEmpty(objectID))
            {
                Log.Write(LogLevelEnum.error, "SOI-WXL02", "objectID was null");
                return;
            }
        
            if (nodeObject == null)
            {
                Log.Write(LogLevelEnum.error, "SOI-WXL03", "nodeObject was null");
                return;
            }

            string objectTypeString = Enum.GetName(typeof(NodeType), nodeType);

            // Create the Xml node itself
            //
            XmlElement infoNode = this.InstalledComponentsXml.CreateElement(objectTypeString);
            infoNode.SetAttribute("ID", objectID);
            
            XmlNode retObject = infoNode;

            // To simply the Xml and make sure that only the certain fields are in the node, we create a new node first,
            // iterate/retrieve values into it from the SMS Object, then copy the new resulting node into the this one.
            // This is because, for example, the 'name' of a driver package embedded in a TS program could be null_<driverpkg_name>,
            // if the objects come from the UI. This ensures all the data in the Xml is clean and predictable.

            XmlNode newNode = CreateXmlFromObject(nodeObject);
            if (newNode == null || newNode.HasChildNodes == false)
            {
                if (newNode == null)
                {
                    Log.Write(LogLevelEnum.error, "SOI-WXL04", "The node returned from CreateXmlFromObject() was invalid. It was null\n\n");
                    return;
                }
                else
                {
                    Log.Write(LogLevelEnum.error, "SOI-WXL05", "The node returned from CreateXmlFromObject() was invalid. It had no child nodes\n\n");
                    return;
                }
               
            }
            else
            {
                // Children are moved rather than copied, so the source list shrinks with each
                // append; walking from the end keeps the indices valid but writes the properties
                // in reverse order.
                for(int i = newNode.ChildNodes.Count-1; i >= 0; i--)
                {
                    retObject.AppendChild(newNode.ChildNodes[i]);
                }
            }

            // objectID is placed into the XPath as it is, so an ID containing a single quote makes
            // the lookup expression invalid.
            string objectXPath = "//" + objectTypeString + "[@ID='" + objectID + "']";

            // Check to see if it already exists, so we overwrite/update it if it's already in the Xml
            //
            XmlNode existingNodeUnderInstallationLog = IntegrationKitUtilities.GetXmlNode(installationLogNode, objectXPath);
            // An existing node with the same type and ID is replaced rather than duplicated, so
            // each object has at most one record in the log.
            if (existingNodeUnderInstallationLog == null)
            {
                installationLogNode.AppendChild(infoNode);
            }
            else
            {
                // retObject and infoNode are the same element, so the add and replace branches
                // insert the same node.
                installationLogNode.ReplaceChild(retObject, existingNodeUnderInstallationLog);
            }

        }   //WriteXmlLog


        
        /// <summary>
        /// Looks up the supplied object name/id {SiteCode, PackageId} by examining the InstalledComponentsXml
        /// installation log xml. This is used by the 'install' mode.
        /// </summary>
        
        private XmlNode LookupObjectFromXmlLog(NodeType nodeType, string objectID)
        {
            XmlNode installationLogNode = IntegrationKitUtilities.GetXmlNode(InstalledComponentsXml, "//InstallationLog");

            // Validate parameters
            //
            if (installationLogNode == null)
            {
                Log.Write(LogLevelEnum.error, "SOI-LOFXL01", "Error! InstalledComponentsXml object was null!");
                return null;
            }

            string tempString = Enum.GetName(typeof(NodeType), nodeType);

            // The leading '//' searches the whole document, not only children of InstallationLog,
            // so a matching node anywhere is returned.
            XmlNode existingNodeUnderInstallationLog = IntegrationKitUtilities.GetXmlNode(installationLogNode, "//" + tempString + "[@ID='" + objectID + "']");

            if (existingNodeUnderInstallationLog == null)
            {
                Log.Write(LogLevelEnum.error, "SOI-LOFXL02", "//" + tempString + "[@ID='" + objectID + "']  was not found in the installed components list");
                return null;
            }

            Log.Write(LogLevelEnum.trace, "SOI-LOFXL03", "Found the Xml node in the installed components list. Returning.");
            return existingNodeUnderInstallationLog;

        }   //LookupObjectFromXmlLog


        void SaveLogToFile(string fileName, string textString, System.IO.FileMode mode)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    return;

                // The file is opened with an 8-byte buffer and asynchronous mode, and other
                // processes may read and write it at the same time.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(new System.IO.FileStream(fileName, mode, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite, 8, true));
                sw.Write(textString);
                // The writer is closed only on success; if Write throws, the stream is left open
                // until it is finalised.
                sw.Close();
            }
            catch (System.IO.IOException)
            {
                System.Windows.Forms.MessageBox.Show("Unable to open log file : " + fileName);
            }
        }

        void SetStatusMessage(string section, string statusMessage, InstallerReturnValue statusType, int pctComplete)
        {
            InstallerStatus status = new InstallerStatus();

            status.CurrentSection = section;
            status.PercentComplete = pctComplete;
            status.StatusMessage = statusMessage;
            status.StatusValue = statusType;

            // A new status object is assigned each time, so a holder of an earlier Status value
            // does not see later changes.
            this.Status = status;
        }


    }   //end class
}   //end namespace
