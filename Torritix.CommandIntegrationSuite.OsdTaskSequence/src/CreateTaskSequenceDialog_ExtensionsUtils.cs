/*
 * Updates a task sequence XML document and a configuration XML document using the newest site
 * package whose name matches a resource name. The client-toolkit package is tried first and the
 * DCCP package is the fallback. AddResultCodesFromCCTK loads the ResultCode elements from the
 * error-codes file in that package's source folder, then copies them into the matching task
 * sequence variables through Replace and into the configuration's ResultCodes elements through
 * ReplaceConfig. FixCCTKPackageReference rewrites the package ID in the task sequence text and
 * sets one step's command line from the package's program. Both public methods change the passed
 * documents in place and return the same instances.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.Collections.Generic;

using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.SccmUtils.Common;
using Torritix.CommonFramework.Logging;

using Torritix.CommandIntegrationSuite.OsdTaskSequence.Properties;

namespace Torritix.CommandIntegrationSuite.OsdTaskSequence
{
    class CreateTaskSequenceDialog_ExtensionsUtils
    {
        /// <summary>
        /// Scans every Program-type package and keeps those whose Name contains PackageName as an
        /// ordinal, case-sensitive substring, folding them through GetRecent. For example, matches
        /// with versions 1.2, 4.10 and 4.2 yield the 4.10 package. Returns null when nothing
        /// matches.
        /// </summary>
        IResultObject GetLatestPackage(WqlConnectionManager Connection, string PackageName)
        {
            Log.Write(LogLevelEnum.Info, "GetLatestPackage.buttonDefault_Click", "Entering with " + PackageName);
            List<IResultObject> pkgs = IntegrationKitUtilities.GetAllPackagesByType(Connection, IntegrationKitUtilities.PackageType.Program);
            IResultObject ret = null;

            foreach (IResultObject obj in pkgs)
            {
                // Packages without a Name are skipped rather than matched.
                string name = IntegrationKitUtilities.GetROStringProperty(obj, "Name");
                if (name != null && name.Contains(PackageName))
                {
                    // The running best is passed as obj2, so on a version tie the earlier match
                    // stays.
                    ret = GetRecent(obj, ret);
                }

            }
            if (ret != null)
            {
                Log.Write(LogLevelEnum.Info, "GetLatestPackage.buttonDefault_Click", ("Returning " + ret.ToString()));
            }

            return ret;
        }

        /// <summary>
        /// Returns whichever object is non-null when the other is null. Versions compare
        /// numerically per component, so "4.10" beats "4.2". On equal versions obj2 is kept. A
        /// missing or empty Version ranks lowest; any other Version string that cannot be parsed
        /// throws.
        /// </summary>
        IResultObject GetRecent(IResultObject obj1, IResultObject obj2)
        {
            Log.Write(LogLevelEnum.Info, "GetLatestPackage.IResultObject", "Entering");

            if (obj2 == null)
            {
                return obj1;
            }

            if (obj1 == null)
            {
                return obj2;
            }
            string str1 = IntegrationKitUtilities.GetROStringProperty(obj1, "Version");
            string str2 = IntegrationKitUtilities.GetROStringProperty(obj2, "Version");
            // Version(string) needs at least major.minor, so a one-part value such as "5" also
            // throws here.
            System.Version ver1 = string.IsNullOrEmpty(str1) ? new Version(0, 0) : new Version(str1);
            System.Version ver2 = string.IsNullOrEmpty(str2) ? new Version(0, 0) : new Version(str2);

            if (ver1 > ver2)
            {
                return obj1;
            }
            return obj2;
        }

        /// <summary>
        /// Returns an empty string for a null package, otherwise the error-codes file name joined
        /// to the package source path.
        /// </summary>
        string GetErrorCodesXMLPath(IResultObject package)
        {
            Log.Write(LogLevelEnum.Info, "GetLatestPackage.GetErrorCodesXMLPath", "Entering");

            if (package == null)
            {
                return String.Empty;
            }
            // Path.Combine throws if PkgSourcePath comes back null.
            string ret = Path.Combine(IntegrationKitUtilities.GetROStringProperty(package, "PkgSourcePath"), Resources.TorritixCCTKErrorCodesFileName);
            Log.Write(LogLevelEnum.Info, "GetLatestPackage.GetErrorCodesXMLPath", "returning " + ret);

            return ret;
        }

        /// <summary>
        /// Each destination node holds a serialized XML fragment as its content. Its ResultCodes
        /// children are replaced with deep copies of the source nodes, and the result is written
        /// back as escaped text. The returned list is the same one passed in, changed in place.
        /// </summary>
        XmlNodeList Replace(XmlNodeList xmlSource, XmlNodeList xmlDestination)
        {
            Log.Write(LogLevelEnum.Info, "CreateTaskSequenceDialog_ExtensionsUtils.Replace", "Entering");

            foreach (XmlNode node in xmlDestination)
            {
                //
                // Temporarily insert into a dummy root node if the node contains
                // xml format as the inner xml in its inner text
                //
                XmlElement tmpNode = node.OwnerDocument.CreateElement("Temp");
                string outerXml = "";
                // With no text content, the node's child markup is taken instead and wrapped in an
                // A root, because it may hold several sibling elements that LoadXml would reject
                // without one.
                if (string.IsNullOrEmpty(node.InnerText))
                {
                    tmpNode.InnerText = node.InnerXml;
                    outerXml = tmpNode.InnerText;
                    outerXml = "<A>" + outerXml + "</A>";
                }
                else
                {
                    // Text content is parsed as-is, so it must already be a single-rooted XML
                    // document.
                    tmpNode.InnerText = node.InnerText;
                    outerXml = tmpNode.InnerText;

                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(outerXml);
                
                // The parsed fragment must contain a ResultCodes element somewhere; only the first
                // one found is rewritten.
                XmlNode rootNode = doc.SelectSingleNode("//ResultCodes");

                // The count is captured first because ChildNodes is live and shrinks with each
                // removal.
                int cnt = rootNode.ChildNodes.Count;
                for (int i = 0; i < cnt; i++)
                {
                    rootNode.RemoveChild(rootNode.ChildNodes[0]);
                }

                for (int i = 0; i < xmlSource.Count; i++)
                {
                    //
                    // Copy the child to the destination node
                    //
                    XmlNode newResultCodeNode = rootNode.OwnerDocument.ImportNode(xmlSource[i], true);
                    rootNode.AppendChild(newResultCodeNode);
                }

                System.IO.StringWriter stringWriter = new System.IO.StringWriter();
                XmlTextWriter textWriter = new XmlTextWriter(stringWriter);
                doc.WriteTo(textWriter);

                outerXml = stringWriter.ToString();

                // Assigning InnerText replaces any former child elements with a single escaped
                // text node, including the A wrapper when one was added.
                node.InnerText = outerXml;
                doc = null;

                rootNode = null;
                tmpNode = null;
            }
            return xmlDestination;
        }

        /// <summary>
        /// Unlike Replace, this works on the element tree directly: all children, including text
        /// and comments, are removed, then deep copies of the source nodes are appended.
        /// </summary>
        XmlNodeList ReplaceConfig(XmlNodeList xmlSource, XmlNodeList xmlDestination)
        {
            Log.Write(LogLevelEnum.Info, "CreateTaskSequenceDialog_ExtensionsUtils.ReplaceConfig", "Entering");

            foreach (XmlNode node in xmlDestination)
            {
                int cnt = node.ChildNodes.Count;
                for (int i = 0; i < cnt; i++)
                {
                    node.RemoveChild(node.ChildNodes[0]);
                }

                for (int i = 0; i < xmlSource.Count; i++)
                {
                    XmlNode newResultCodeNode = node.OwnerDocument.ImportNode(xmlSource[i], true);
                    node.AppendChild(newResultCodeNode);
                }

            }
            
            return xmlDestination;
        }
        public XmlDocument AddResultCodesFromCCTK(WqlConnectionManager Connection, XmlDocument taskSequenceXml, XmlDocument ConfigXml)
        {
            Log.Write(LogLevelEnum.Info, "CreateTaskSequenceDialog_ExtensionsUtils.AddResultCodesFromCCTK", "Entering");

            // The client-toolkit package takes priority; the DCCP package is only looked up when
            // no client-toolkit package matches.
            IResultObject CctkPacakge = GetLatestPackage(Connection, Resources.ClientToolKit);
            if (CctkPacakge == null)
            {
                CctkPacakge = GetLatestPackage(Connection, Resources.DCCPPackageName);
            }

            Log.Write(LogLevelEnum.Info, "CreateTaskSequenceDialog_ExtensionsUtils.AddResultCodesFromCCTK", "starting");
            
            if (CctkPacakge != null)
            {
                string strErrorCodesXMLPath = GetErrorCodesXMLPath(CctkPacakge);
                if (strErrorCodesXMLPath == null)
                {
                    return taskSequenceXml;
                }

                XmlDocument XmlDocErrorCodesFile = new XmlDocument();
                // Without a resolver, no external DTDs or entities referenced by the file are
                // fetched.
                XmlDocErrorCodesFile.XmlResolver = null;
                try
                {
                    XmlDocErrorCodesFile.Load(strErrorCodesXMLPath);
                }
                catch(Exception)
                {
                    return taskSequenceXml;
                }

                // Collects ResultCode elements at any depth of the file.
                XmlNodeList resultCodesGetFromCCTK = XmlDocErrorCodesFile.SelectNodes("//ResultCode");

                // Only TorritixClientClientActions variables under steps whose name contains
                // 'Configure BIOS' are touched. XPath contains is case-sensitive.
                XmlNodeList setVars = taskSequenceXml.SelectNodes("//step[contains(@name,'Configure BIOS')]/defaultVarList/variable[@name='TorritixClientClientActions']");

                XmlNodeList configVars = ConfigXml.SelectNodes("//ResultCodes");

                // The reassignments have no further use; the edits land directly in
                // taskSequenceXml and ConfigXml.
                setVars = Replace(resultCodesGetFromCCTK, setVars);
                configVars = ReplaceConfig(resultCodesGetFromCCTK, configVars);
                return taskSequenceXml;

            }
            return taskSequenceXml;
      }

        /// <summary>
        /// Handles the first Package entry in the reboot-options replacement list whose Title
        /// equals the client-toolkit or DCCP name, ignoring case, and returns right after rewriting
        /// it. Entries that find no site package fall through to the next entry.
        /// </summary>
        public XmlDocument FixCCTKPackageReference(WqlConnectionManager Connection, XmlDocument taskSequenceXml, XmlDocument configXml)
        {
            Log.Write(LogLevelEnum.Info, "CreateTaskSequenceDialog_ExtensionsUtils.FixCCTKPackageReference", "Entering");

            //get all the packages in Reboot Options
            XmlNodeList programListinConfigSCE = IntegrationKitUtilities.GetXmlNodeList(configXml, "//CustomRebootOptions/PackageIdReplacement/Package");

            foreach (XmlNode node in programListinConfigSCE)
            {
                string curreptPackage = IntegrationKitUtilities.GetXmlAttribute(node, "ID");
                string packageName = IntegrationKitUtilities.GetXmlAttribute(node, "Title");

                if (string.Compare(Resources.ClientToolKit, packageName, true) == 0
                    || string.Compare(Resources.DCCPPackageName, packageName, true) == 0 //DCCP
                      )
                {
                    string strtaskSequenceXML = taskSequenceXml.OuterXml;
                    IResultObject CctkPacakge = GetLatestPackage(Connection, Resources.ClientToolKit);
                    if (CctkPacakge == null)
                    {
                        CctkPacakge = GetLatestPackage(Connection, Resources.DCCPPackageName);
                        if (CctkPacakge == null)
                        {
                            MessageBox.Show("No configuration package has been detected. Please import the configuration SCE to be able to change BIOS configuration.");
                            // The target is the first child of the second child node of the second
                            // step under sequence/group/group. In this no-package case it is set
                            // to the configuration wrapper file name.
                            if (taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild != null)
                            {
                                taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild.InnerText = CCTKPackageUtils.CONFIGURATION_WRAPPER_FILE_NAME;
                            }
                        }

                    }

                    if (CctkPacakge != null)
                    {

                        string CCTKPackageID = IntegrationKitUtilities.GetROStringProperty(CctkPacakge, "PackageID");
                        // Plain text replacement swaps every occurrence of the old ID anywhere in
                        // the document, in attributes and text alike. For example, "ABC00012"
                        // becomes "ABC00034" throughout.
                        strtaskSequenceXML = strtaskSequenceXML.Replace(curreptPackage, CCTKPackageID);
                        // Reloading into the same instance keeps the caller's reference valid
                        // while replacing its whole content.
                        taskSequenceXml.RemoveAll();
                        taskSequenceXml.LoadXml(strtaskSequenceXML);

                        // Backslashes and apostrophes are escaped so the ID stays inside the
                        // quoted WQL string literal.
                        string escapedPackageID = (CCTKPackageID ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                        IResultObject prog = Connection.QueryProcessor.ExecuteQuery("Select CommandLine From SMS_Program Where PackageID='" + escapedPackageID + "'");
                        if (prog != null)
                        {
                            // Each program overwrites the same step text, so the last program
                            // returned by the query wins.
                            foreach (IResultObject obj in prog)
                            {
                                if (taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild != null)
                                {
                                    taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild.InnerText = obj["CommandLine"].StringValue;
                                }
                            }

                        }

                        return taskSequenceXml;

                    }

                }
            }

            // Reached when no replacement entry matches or no package was found for any of them.
            return taskSequenceXml;
        }



    }
}
