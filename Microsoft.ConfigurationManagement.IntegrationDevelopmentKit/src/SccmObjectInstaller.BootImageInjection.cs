using System;
using System.IO;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Torritix.CommonFramework.Logging;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
	/// <summary>
	/// This class defines the main interface for installing SCCM object packages for the wrappers
	/// </summary>
	public partial class SccmObjectInstaller
	{
		#region Methods
		/// <summary>
		/// handles BootImagePackage_InjectChanges requests
		/// </summary>
		/// <param name="bootImageNode"></param>
		/// <returns>InstallerReturnValue</returns>
		public InstallerReturnValue ProcessBootImageInjection(XmlNode bootImageNode)
		{
			if (bootImageNode == null)
			{
				// error state!
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII01", "ProcessBootImageInjection: bootImageNode element passed in was null. Cannot continue.");
				return InstallerReturnValue.InvalidParameter;
			}
			// Only a BootImagePackage_InjectChanges element, matched in any case, is accepted, so
			// a node meant for a different request is not processed.
			if (String.Compare(bootImageNode.Name, "BootImagePackage_InjectChanges", StringComparison.OrdinalIgnoreCase) != 0)
			{
				// error state!
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII02", "ProcessBootImageInjection: node element passed in was invalid. Cannot continue.");
				return InstallerReturnValue.InvalidParameter;
			}

			string strLogXmlId = IntegrationKitUtilities.GetXmlAttribute(bootImageNode, "ID");

			// get ID for base boot image package
			string strBootImageID = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//PackageToModify");

			IResultObject objConfigMgrBootImagePackage = null;
			// try to lookup instance ID directly to XML document
			string strConfigMgrBootImangePackageID = this.GetObjectInstanceIdFromXml(strBootImageID, NodeType.BootImagePackage);
			// An empty instance ID means the package was not created by this installer run. The
			// value is then treated as a log entry's name or as a display name and looked up in
			// Configuration Manager by name.
			if (String.IsNullOrEmpty(strConfigMgrBootImangePackageID))
			{
				// Failed locate boot image in XML installer. 
				// See if they entered the display name in their package 
				// definitions rather than the unique ID
				Log.Write(LogLevelEnum.TRACE, "SOI-PBII03", "ProcessBootImageInjection: Unable to locate boot image package by ID in the current installer XML: " + strBootImageID);
				// go to more trouble, look this up by name in the XML
				XmlNode nodeBootImage = this.LookupObjectFromXmlLog(NodeType.BootImagePackage, strBootImageID);
				if (nodeBootImage != null)
				{
					// found the entry
					Log.Write(LogLevelEnum.TRACE, "SOI-PBII04", "ProcessBootImageInjection: Found the boot image info in the installer XML. Getting the display name.");
					// When the entry exists, its Name replaces the ID for the lookup by name. When
					// it does not, the original value is tried as a display name as it stands.
					strBootImageID = IntegrationKitUtilities.GetXmlNodeValue(nodeBootImage, "Name");
				}
				// failed, but we can continue… This will work - 
				// if the image entered is a display name already
				IResultObject riPackage = IntegrationKitUtilities.GetPackageByName(this.Connection, strBootImageID, IntegrationKitUtilities.PackageType.BootImagePackage, null);
				if (riPackage == null)
				{
					// uh oh! could not locate image!
					Log.Write(LogLevelEnum.ERROR, "SOI-PBII05", "ProcessBootImageInjection: Unable to locate boot image package by name in Config Manager either. Cannot continue.");
					return InstallerReturnValue.InvalidParameter;
				}
				// Only the first match is taken. If there are several packages with the same name,
				// which one is chosen depends on the query's order.
				foreach (IResultObject target in riPackage)
				{
					// this is just a trick to get one result and drop out
					objConfigMgrBootImagePackage = target;
					break;
				}
			}
			else
			{
				// found this package by ID… get the instance now
				objConfigMgrBootImagePackage = this.Connection.GetInstance("SMS_BootImagePackage.PackageID='" + strConfigMgrBootImangePackageID + "'");
				if (objConfigMgrBootImagePackage == null)
				{
					// uh oh!
					Log.Write(LogLevelEnum.ERROR, "SOI-PBII06", "ProcessBootImageInjection: Unable to locate boot image package by PackageID: " + strConfigMgrBootImangePackageID);
					return InstallerReturnValue.InvalidParameter;
				}
			}

			// found it!
			Log.Write(LogLevelEnum.TRACE, "SOI-PBII07", "ProcessBootImageInjection: Found the boot image package");
			// get the uNC path to the boot image

			String strUncBootImagePath;
			strUncBootImagePath = IntegrationKitUtilities.GetROStringProperty(objConfigMgrBootImagePackage, "ImagePath");
			if (String.IsNullOrEmpty(strUncBootImagePath))
			{
				// uh oh! Did not have a value for the package source
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII08", "ProcessBootImageInjection: The target package properties did not have a value for ImagePath. Cannot continue.");
				return InstallerReturnValue.InvalidParameter;
			}
			// got image path
			Log.Write(LogLevelEnum.TRACE, "SOI-PBII09", "ProcessBootImageInjection: UNC path to the boot image: " + strUncBootImagePath);
			FileInfo wimFile = new FileInfo(strUncBootImagePath);

			// Define the destination folder
			string strMountPointDirectory = this.CreateTempMountPointDir();
			if (String.IsNullOrEmpty(strMountPointDirectory))
			{
				// uh-oh!
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII10", "ProcessBootImageInjection: Could not create a temp directory to use to mount the WIM image. Cannot continue.");
				return InstallerReturnValue.Error;
			}
			Log.Write(LogLevelEnum.TRACE, "SOI-PBII11", "ProcessBootImageInjection: Boot image will be mounted to: " + strMountPointDirectory);

			String wimFileName = wimFile.Name;

			// Index 1 is both read for its architecture and mounted, so any other image inside the
			// WIM is ignored.
			int nWimIndex = 1;
			// get the architecture of the WIM image
			string strWimArchType = GetWimArchitecture(wimFile.FullName, nWimIndex);

			// Mount the wim file
			InstallerReturnValue ret = this.MountWimFile(strUncBootImagePath, strMountPointDirectory, nWimIndex);
			if (ret != InstallerReturnValue.Success)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII12", "ProcessBootImageInjection: Could not mount the WIM image. Cannot continue.");
				return InstallerReturnValue.Error;
			}
			Log.Write(LogLevelEnum.TRACE, "SOI-PBII13", "ProcessBootImageInjection: Mounted the boot image.");

			// The order is files, then registry, then drivers. Registry imports need the mounted
			// Windows\system32\config\SYSTEM hive to exist, and the first failing step discards
			// every change made so far.
			ret = this.CopyFilesIntoWim(bootImageNode, strMountPointDirectory);
			if (ret != InstallerReturnValue.Success)
			{
				// On any failure after mounting, the image is unmounted without saving (false) and
				// the temporary folder is removed. This keeps the half-changed image out of the
				// package and frees the mount point.
				this.UnMountWimFile(strMountPointDirectory, false);
				this.DeleteTempMountPointDir();
				return InstallerReturnValue.Error;
			}

			ret = this.UpdateRegistryInWim(bootImageNode, strMountPointDirectory);
			if (ret != InstallerReturnValue.Success)
			{
				this.UnMountWimFile(strMountPointDirectory, false);
				this.DeleteTempMountPointDir();
				return InstallerReturnValue.Error;
			}

			ret = this.ImportDriversIntoWim(bootImageNode, strMountPointDirectory, strWimArchType);
			if (ret != InstallerReturnValue.Success)
			{
				this.UnMountWimFile(strMountPointDirectory, false);
				this.DeleteTempMountPointDir();
				return InstallerReturnValue.Error;
			}

			// done making changes – unmount and save changes
			Log.Write(LogLevelEnum.TRACE, "SOI-PBII14", "ProcessBootImageInjection: Committing and unmounting the mounted WinPE boot image");
			// The image is committed (true) only after all three steps have succeeded. The
			// temporary folder is deleted whether or not the commit succeeds.
			ret = this.UnMountWimFile(strMountPointDirectory, true);
			this.DeleteTempMountPointDir();

			if (ret != InstallerReturnValue.Success)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-PBII15", "ProcessBootImageInjection: Could not unmount and commit the WIM image. Cannot continue.");
				return InstallerReturnValue.Error;
			}

			// now refresh the configuration manager object
			if (String.IsNullOrEmpty(strConfigMgrBootImangePackageID))
			{
				strConfigMgrBootImangePackageID = IntegrationKitUtilities.GetROStringProperty(objConfigMgrBootImagePackage, "PackageID");
			}
			if (!String.IsNullOrEmpty(strConfigMgrBootImangePackageID))
			{
				// found it!
				Log.Write(LogLevelEnum.TRACE, "SOI-PBII16", "ProcessBootImageInjection: Refreshing the image package in ConfigMgr.");
				IntegrationKitUtilities.RefreshImagePackage(this.connection, strConfigMgrBootImangePackageID);
			}
			this.WriteXmlLog(NodeType.BootImagePackage, objConfigMgrBootImagePackage, strLogXmlId);
			return InstallerReturnValue.Success;
		}


		/// <summary>
		/// This method imports any and all drivers listed under the bootImageNode XML element into the given WIM's mount path
		/// </summary>
		/// <param name="bootImageNode">xml element containing the instructions for this boot image</param>
		/// <param name="tempPath">the path the WIM file has been mounted to</param>
		/// <returns></returns>
		private InstallerReturnValue ImportDriversIntoWim(System.Xml.XmlNode bootImageNode, string tempPath)
		{
			// This overload assumes x86 for callers that give no architecture.
			return ImportDriversIntoWim(bootImageNode, tempPath, ARCHITECTURE_STRING_X86);
		}

		private InstallerReturnValue ImportDriversIntoWim(System.Xml.XmlNode bootImageNode, string tempPath, string archType)
		{
			if (bootImageNode == null)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-IDIW01", "bootImageNode parameter was null");
				return InstallerReturnValue.InvalidParameter;
			}

			// used for logging
			if (String.IsNullOrEmpty(tempPath) || !Directory.Exists(tempPath))
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-IDIW02", "tempPath parameter (" + tempPath + ") was invalid.");
				return InstallerReturnValue.InvalidParameter;
			}

			XmlNodeList nodeListImportDrivers = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, ".//ImportDriver");
			// No ImportDriver elements means there is nothing to do, and that counts as success.
			// This check comes before architecture and tool validation, so an invalid architecture
			// is harmless when no drivers are listed.
			if (nodeListImportDrivers == null || nodeListImportDrivers.Count == 0)
			{
				Log.Write(LogLevelEnum.TRACE, "SOI-IDIW03", "No importDriverNodes to process");
				return InstallerReturnValue.Success;
			}

			if (!IsWaikArchStringValid(archType))
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-IDIW04", "architecture type specified (" + archType + ") was invalid.");
				return InstallerReturnValue.InvalidParameter;
			}

			string imagingToolPath = GetImagingToolPath();

			if (String.IsNullOrEmpty(imagingToolPath))
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-IDIW05", "Error! Could not get the path to the imaging utilities.");
				return InstallerReturnValue.Error;
			}

			Log.Write(LogLevelEnum.TRACE, "SOI-IDIW06", "path to imaging utilities: " + imagingToolPath);

			Version toolVersion = GetImagingToolVersion();

			Log.Write(LogLevelEnum.TRACE, "SOI-IDIW07", "Importing " + nodeListImportDrivers.Count.ToString() + " drivers into the WIM file.");
			for (int j = 0; j < nodeListImportDrivers.Count; j++)
			{
				try
				{
					Log.Write(LogLevelEnum.TRACE, "SOI-IDIW08", "Importing driver [" + j.ToString() + "] of [" + nodeListImportDrivers.Count.ToString() + "]");

					XmlNode driverSourceXmlNode = IntegrationKitUtilities.GetXmlNode(nodeListImportDrivers[j], "./DriverSourcePath");
					string driverSourceFile = IntegrationKitUtilities.GetXmlNodeValue(nodeListImportDrivers[j], "./DriverSourcePath");

					Log.Write(LogLevelEnum.TRACE, "SOI-IDIW08", "Source file from XML: " + driverSourceFile);
					driverSourceFile = this.ParseRelativePath(driverSourceFile, driverSourceXmlNode);
					Log.Write(LogLevelEnum.TRACE, "SOI-IDIW08", "Source file after parsing: " + driverSourceFile);

					if (String.IsNullOrEmpty(driverSourceFile))
					{
						// uh oh
						Log.Write(LogLevelEnum.ERROR, "SOI-IDIW09", "Invalid source file or error when parsing: " + driverSourceFile);
						return InstallerReturnValue.Error;
					}

					if (!File.Exists(driverSourceFile))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-IDIW10", "Source file not found: " + driverSourceFile);
						return InstallerReturnValue.Error;
					}

					// optional parameter for path into image
					string destPath = IntegrationKitUtilities.GetXmlNodeValue(nodeListImportDrivers[j], "./CopyToWimPath");
					// CopyToWimPath is relative to the mount root. When it is empty, drivers go to
					// the image root, and the directory must already exist because it is not
					// created here.
					if (String.IsNullOrEmpty(destPath))
					{
						destPath = tempPath;
					}
					else
					{
						destPath = Path.Combine(tempPath, destPath);
					}

					Log.Write(LogLevelEnum.TRACE, "SOI-IDIW11", "Destination path is set to: " + destPath);

					if (!Directory.Exists(destPath))
					{
						// error
						Log.Write(LogLevelEnum.ERROR, "SOI-IDIW12", "Destination directory not found: " + destPath);
						return InstallerReturnValue.Error;
					}

					// Build the command line
					string driverSourceFileToImport = "\"" + driverSourceFile + "\"";
					string tempPath1 = "\"" + tempPath + "\"";

					string wimToolPath = string.Empty;
					string commandLineArgs = string.Empty;

					// The tool version picks both the executable and the syntax. 6.0 uses peimg
					// with /inf and the mount path. 6.1 uses the DISM that matches the image
					// architecture. 6.2, 6.3 and 10.0 use the default DISM path. Every other
					// version is rejected.
					if (toolVersion.Major == 6 && toolVersion.Minor == 0)
					{
						wimToolPath = this.GetPeImgPath();
						commandLineArgs = "/inf=\"" + driverSourceFile + "\" \"" + tempPath + "\"";
					}
					else if (toolVersion.Major == 6 && toolVersion.Minor == 1)
					{
						wimToolPath = this.GetDismPath(archType);

						// /ForceUnsigned lets unsigned drivers be added. Both paths are quoted so
						// that spaces in the mount or driver path survive on the command line.
						commandLineArgs = "/image:" + tempPath1 + " /Add-Driver /driver:" + driverSourceFileToImport + " /ForceUnsigned";
					}
					else if (toolVersion.Major == 6 && toolVersion.Minor == 2 || toolVersion.Major == 6 && toolVersion.Minor == 3 || toolVersion.Major == 10 && toolVersion.Minor == 0)
					{
						// Win8/8.1/10

						wimToolPath = this.GetDismPath();

						commandLineArgs = "/image:" + tempPath1 + " /Add-Driver /driver:" + driverSourceFileToImport + " /ForceUnsigned";
					}
					else
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-IDIW13", "WAIK version is not supported");
						return InstallerReturnValue.Error;
					}

					// validate that the file exists
					if (!File.Exists(wimToolPath))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-IDIW14", "Could not find the WAIK utility at : " + wimToolPath);
						return InstallerReturnValue.Error;
					}

					string workingPath = this.GetFileParentDirectory(wimToolPath);
					string strStdOut = string.Empty;

					// Each driver import is given 30000 as its timeout, and any nonzero result
					// from the wrapper stops the whole run, leaving the remaining drivers
					// unprocessed.
					if (this.RunCommandLineWrapper(wimToolPath, workingPath, commandLineArgs, 30000, ref strStdOut) != 0)
					{
						return InstallerReturnValue.Error;
					}
				}
				catch (Exception e)
				{
					// An exception here is logged and stops the run with a failure, leaving the
					// remaining drivers unprocessed. Only the inner
					// exception is written out, and when there is none the log line carries no
					// detail.
					Log.Write(LogLevelEnum.ERROR, "SOI-IDIW15", "Exception:" + e.InnerException?.ToString());
					return InstallerReturnValue.Error;
				}
			}

			return InstallerReturnValue.Success;
		}

		/// <summary>
		/// This method imports any and all registry updates listed under the 
		/// bootImageNode XML element into the given WIM's mount path
		/// </summary>
		/// <param name="bootImageNode">xml element containing the instructions 
		///	for this boot image</param>
		/// <param name="mountPath">the path the WIM file has been mounted to</param>
		/// <returns></returns>
		private InstallerReturnValue UpdateRegistryInWim(XmlNode bootImageNode, string mountPath)
		{
			Log.Write(LogLevelEnum.TRACE, "SOI-URIW01", "Updating the registry hives in the WIM");
			InstallerReturnValue result = InstallerReturnValue.Success;

			if (bootImageNode == null)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-URIW02", "bootImageNode was null");
				return InstallerReturnValue.InvalidParameter;
			}

			XmlNodeList nodeListRegistryUpdates = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, ".//RegistryUpdate");
			if (nodeListRegistryUpdates == null || nodeListRegistryUpdates.Count == 0)
			{
				Log.Write(LogLevelEnum.TRACE, "SOI-URIW03", "No updateRegNodes to process");
				return InstallerReturnValue.Success;
			}

			Log.Write(LogLevelEnum.TRACE, "SOI-URIW04", "There are [" + nodeListRegistryUpdates.Count.ToString() + "] registry updates to process.");

			string regEditPath = Path.Combine(Environment.SystemDirectory, "reg.exe");
			for (int i = 0; i < nodeListRegistryUpdates.Count; i++)
			{
				XmlNode registryUpdateNode = nodeListRegistryUpdates[i];
				string strHiveName = IntegrationKitUtilities.GetXmlAttribute(registryUpdateNode, "HiveName");

				if (String.IsNullOrEmpty(strHiveName))
				{
					Log.Write(LogLevelEnum.ERROR, "SOI-URIW05", "Hive name was null");
					return InstallerReturnValue.InvalidParameter;
				}

				// A double quote in the hive name would end the quoted reg.exe argument early, so
				// such names are refused before they reach the command line.
				if (strHiveName.IndexOf('"') >= 0)
				{
					Log.Write(LogLevelEnum.ERROR, "SOI-URIW05", "Hive name was invalid: " + strHiveName);
					return InstallerReturnValue.InvalidParameter;
				}

				if (!registryUpdateNode.HasChildNodes)
				{
					// No regEdit templates were specified for updates
					Log.Write(LogLevelEnum.ERROR, "SOI-URIW06", "Error! There are no child nodes to process.");
					return InstallerReturnValue.InvalidParameter;
				}

				// ChildNodes counts every child, including comments and whitespace nodes. Each
				// child is read as a file path, and one that resolves to empty or to a missing
				// file fails the whole update.
				for (int j = 0; j < registryUpdateNode.ChildNodes.Count; j++)
				{
					string strRegEditFileValue = IntegrationKitUtilities.GetXmlNodeValue(registryUpdateNode.ChildNodes[j], ".");
					strRegEditFileValue = this.ParseRelativePath(strRegEditFileValue, registryUpdateNode.ChildNodes[j]);

					if (String.IsNullOrEmpty(strRegEditFileValue))
					{
						// uh oh
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW07", "Invalid source file or error when parsing: " + strRegEditFileValue);
						return InstallerReturnValue.Error;
					}

					if (!File.Exists(strRegEditFileValue))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW08", "Source file not found: " + strRegEditFileValue);
						return InstallerReturnValue.Error;
					}

					Log.Write(LogLevelEnum.TRACE, "SOI-URIW09", "Running regedit to mount the hive for editing: " + strHiveName);

					string strStdOut = string.Empty;

					// Only the SYSTEM hive of the mounted image is ever loaded, whatever name the
					// HiveName attribute gives.
					string systemHivePath = Path.Combine(mountPath, "Windows" + Path.DirectorySeparatorChar + "system32" + Path.DirectorySeparatorChar + "config" + Path.DirectorySeparatorChar + "SYSTEM");

					if (!File.Exists(systemHivePath))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW10", "Unable to find the system hive at: " + systemHivePath);
						return InstallerReturnValue.Error;
					}

					// The SYSTEM hive of the mounted image is loaded under the HiveName key plus
					// "\hiv". The .reg file being imported has to address keys beneath that same
					// path for its values to land in the image.
					if (RunCommandLineWrapper(regEditPath, "", "load \"" + strHiveName + "\\hiv\" \"" + systemHivePath + "\"",
						5000, ref strStdOut) != 0)
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW11", "n error occurred mounting the hive : " + strHiveName);
						return InstallerReturnValue.InvalidParameter;
					}
					Log.Write(LogLevelEnum.TRACE, "SOI-URIW12", "Successfully mounted the hive.");
					Log.Write(LogLevelEnum.TRACE, "SOI-URIW12", "Running regedit to import the registry info from file: " + strRegEditFileValue);

					strStdOut = string.Empty;

					// A failed import is recorded but does not return at once, so the hive below
					// still gets unloaded. Leaving it loaded would hold the hive file open and
					// block the later unmount of the image.
					if (this.RunCommandLineWrapper(regEditPath, "", "import \"" + strRegEditFileValue + "\"",
						5000, ref strStdOut) != 0)
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW13", "An error occurred importing the registry file");
						result = InstallerReturnValue.InvalidParameter;
					}

					Log.Write(LogLevelEnum.TRACE, "SOI-URIW14", "Closing the registry hive: " + strHiveName);

					strStdOut = string.Empty;

					// The hive is loaded and unloaded once for every child file, not once per
					// RegistryUpdate node. An unload failure returns straight away, which can
					// leave the hive loaded.
					if (this.RunCommandLineWrapper(regEditPath, "", "unload \"" + strHiveName + "\\hiv\"",
						5000, ref strStdOut) != 0)
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-URIW15", "An error occurred unmounting the hive");
						return InstallerReturnValue.InvalidParameter;
					}
				}
			}

			Log.Write(LogLevelEnum.TRACE, "SOI-URIW16", "Done with registry imports");
			return result;
		}


		private InstallerReturnValue CopyFilesIntoWim(XmlNode bootImageNode, string mountPath)
		{
			if (bootImageNode == null)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-CFIW01", "bootImageNode was null");
				return InstallerReturnValue.InvalidParameter;
			}

			if (String.IsNullOrEmpty(mountPath) || !Directory.Exists(mountPath))
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-CFIW02", "mountPath parameter specified (" + mountPath + ") was invalid.");
				return InstallerReturnValue.InvalidParameter;
			}
			XmlNodeList nodeListCopyFilesToBootImage = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, ".//CopyFileToWim");
			if (nodeListCopyFilesToBootImage == null || nodeListCopyFilesToBootImage.Count == 0)
			{
				Log.Write(LogLevelEnum.TRACE, "SOI-CFIW03", "No copyFilesNodes to process");
				return InstallerReturnValue.Success;
			}

			Log.Write(LogLevelEnum.TRACE, "SOI-CFIW04", "Copying files into WIM");
			// loop through each of the specified source directory locations
			for (int i = 0; i < nodeListCopyFilesToBootImage.Count; i++)
			{
				XmlNode copyFilesToBootImageNode = nodeListCopyFilesToBootImage[i];

				// Only an IsDirectory value of "true" (any case) copies a whole directory tree.
				// Any other value, including a missing attribute, copies a single file.
				string strDependsOnDriver = IntegrationKitUtilities.GetXmlAttribute(copyFilesToBootImageNode, "IsDirectory");
				// get the source path of the directory to copy from
				string configMgrDirectory = IntegrationKitUtilities.GetXmlNodeValue(copyFilesToBootImageNode, "./CopyFromPath");
				// optional parameter for path into image
				string destPath = IntegrationKitUtilities.GetXmlNodeValue(copyFilesToBootImageNode, "./CopyToWimPath");
				configMgrDirectory = this.ParseRelativePath(configMgrDirectory, IntegrationKitUtilities.GetXmlNode(copyFilesToBootImageNode, "./CopyFromPath"));
				Log.Write(LogLevelEnum.TRACE, "SOI-CFIW05", "configMgrDirectory is set to: " + configMgrDirectory);
				if (String.IsNullOrEmpty(destPath))
				{
					destPath = mountPath;
				}
				else
				{
					// When CopyToWimPath is missing, the destination is the image root. For
					// example, a mount at C:\m with "Windows\Temp" gives C:\m\Windows\Temp.
					destPath = Path.Combine(mountPath, destPath);
				}
				Log.Write(LogLevelEnum.TRACE, "SOI-CFIW06", "Destination path is set to: " + destPath);
				if (String.Compare(strDependsOnDriver, "true", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// the source file is actually a directory, so we should copy the directory and all sub-directories into the bootimage
					if (!Directory.Exists(configMgrDirectory))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-CFIW07", "The source directory to be copied was not found: " + configMgrDirectory);
						return InstallerReturnValue.Error;
					}

					IntegrationKitUtilities.CopyDirectory(configMgrDirectory, destPath);
					Log.Write(LogLevelEnum.TRACE, "SOI-CFIW08", "Copied all files from '" + configMgrDirectory + "' into WIM");
				}
				else
				{
					if (!File.Exists(configMgrDirectory))
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-CFIW09", "The source file to be copied was not found: " + configMgrDirectory);
						return InstallerReturnValue.Error;
					}
					FileInfo copyFromFile = new FileInfo(configMgrDirectory);
					if (copyFromFile == null)
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-CFIW10", "Error creating Fileinfo object for file: " + configMgrDirectory);
						return InstallerReturnValue.Error;
					}

					try
					{
						// Existing files in the image are overwritten.
						File.Copy(configMgrDirectory, Path.Combine(destPath, copyFromFile.Name), true);
						Log.Write(LogLevelEnum.TRACE, "SOI-CFIW11", "Copied file '" + copyFromFile.Name + "' into WIM");
					}
					catch (Exception e)
					{
						Log.Write(LogLevelEnum.ERROR, "SOI-CFIW12", "Exception encountered while copying file: " + configMgrDirectory + "\n\n" + e.Message);
						return InstallerReturnValue.Error;
					}
				}
			}

			Log.Write(LogLevelEnum.TRACE, "SOI-CFIW13", "Finished copying files into WIM");
			return InstallerReturnValue.Success;
		}

		/// <summary>
		/// This method installs any WinPE Optional components packages listed under the 
		/// bootImageNode XML element into the given WIM's mount path
		/// </summary>
		/// <param name="bootImageNode">xml element containing the instructions 
		///	for this boot image</param>
		/// <param name="mountPath">the path the WIM file has been mounted to</param>
		/// <returns></returns>
		private InstallerReturnValue InstallWinPePackagesIntoWim(XmlNode bootImageNode, string mountPath)
		{
			try
			{
				if (bootImageNode == null)
				{
					Log.Write(LogLevelEnum.ERROR, "SOI-IWPPIW01", "bootImageNode was null");
					return InstallerReturnValue.InvalidParameter;
				}

				XmlNodeList nodeListWinPeAddPackages = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, ".//AddPackage");
				if (nodeListWinPeAddPackages == null || nodeListWinPeAddPackages.Count == 0)
				{
					Log.Write(LogLevelEnum.TRACE, "SOI-IWPPIW02", "No AddPackage nodes to process");
					return InstallerReturnValue.Success;
				}

				string waikPath = this.GetWaikPath();

				if (String.IsNullOrEmpty(waikPath))
				{
					Log.Write(LogLevelEnum.ERROR, "SOI-IWPPIW03", "Could not locate WAIK path");
					return InstallerReturnValue.Error;
				}

				// verify that waik path exists
				DirectoryInfo dirInfoWaik = new DirectoryInfo(waikPath);
				if (dirInfoWaik == null)
				{
					Log.Write(LogLevelEnum.ERROR, "SOI-IWPPIW04", "Could not get directory info from WAIK path. Does directory exist?");
					return InstallerReturnValue.Error;
				}

				for (int i = 0; i < nodeListWinPeAddPackages.Count; i++)
				{
					string strWinPePackage = IntegrationKitUtilities.GetXmlNodeValue(nodeListWinPeAddPackages[i], ".");
					Log.Write(LogLevelEnum.TRACE, "SOI-IWPPIW05", "Adding WinPE Package: " + strWinPePackage);

					// path to peimg.exe
					waikPath = Path.Combine(dirInfoWaik.FullName,
						"Tools" + Path.DirectorySeparatorChar + "PETools");

					string wimPeImgExePath = Path.Combine(waikPath, "peimg.exe");

					// target file param
					string peimgCommandLineArgs = "/install=" + strWinPePackage + " \"" + mountPath + Path.DirectorySeparatorChar + "Windows\"";
					string strStdOut = string.Empty;

					// log the command line we are about to run
					Log.Write(LogLevelEnum.TRACE, "SOI-IWPPIW06", "Running PEIMG.EXE command line:");

					// execute the command line
					int nRetCode = this.RunCommandLineWrapper(wimPeImgExePath, waikPath, peimgCommandLineArgs, 300, ref strStdOut);

					// log StdOut
					Log.Write(LogLevelEnum.TRACE, "SOI-IWPPIW06", strStdOut);

					if (nRetCode != 0)
					{
						// uh oh
						Log.Write(LogLevelEnum.ERROR, "SOI-IWPPIW07", "Error returned from running peimg.exe: " + nRetCode.ToString());
						return InstallerReturnValue.Error;
					}
					Log.Write(LogLevelEnum.TRACE, "SOI-IWPPIW08", "Successfully added package");
				}
				return InstallerReturnValue.Success;
			}
			catch (Exception e)
			{
				Log.Write(LogLevelEnum.ERROR, "SOI-IWPPIW09", "Error! Exception occurred while trying to install WinPE packages." + e.Message);
				return InstallerReturnValue.Exception;
			}
		}


		#region WinPE mount commands
		/// <summary>
		/// This method mounts the first image of the given WIM file to the given temp folder
		/// </summary>
		/// <param name="wimFile">full UNC path to WIM file to be mounted</param>
		/// <param name="tempPath">temp path the WIM is mounted to</param>
		protected InstallerReturnValue MountWimFile(string wimFile, string tempPath)
		{
			// Image index 1 is the default used by the two-argument overload.
			return this.MountWimFile(wimFile, tempPath, 1);
		}
		#endregion

		#endregion
	}
}
