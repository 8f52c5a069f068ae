/*
 * Turns ConfigMgr (SCCM) administration into calls that report success or failure through a return
 * code or bool instead of throwing. It covers packages, folders, task sequences, applications,
 * collections and hardware inventory classes. Most public methods open their own SmsOperations
 * connection inside a using block, with the credentials passed to them. They make one or a few
 * calls on it, log the outcome under a short code, and turn exceptions into Failure or false in
 * their catch. Nothing is kept between calls except the injected logger. Task sequences are built
 * from an embedded XML template whose placeholders are filled in a fixed order before
 * CreateTaskSequenceFromXml runs, so a failed substitution leaves nothing on the server. The
 * hardware inventory part edits the local ConfigMgr MOF file between marker texts, and imports or
 * removes inventory classes identified by their Class_ID qualifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;

using PackageType = Microsoft.ConfigurationManagement.ManagementProvider.PackageType;

using System.Linq;
using ServiceContracts.Logging;
using ServiceContracts.Sccm;

using ServiceContracts.Security;

namespace SccmServices
{
	/// <summary>
	/// The only instance field is the logger; the constants below are shared by the XML and MOF
	/// helpers. Each public method therefore builds everything it needs from its arguments, and one
	/// instance can serve any sequence of calls without reset or ordering rules.
	/// </summary>
	public class SccmService : ServiceContracts.Sccm.ISccmService
	{
		/// <summary>
		/// Absolute XPath from the SmsTaskSequencePackage root. If a template has a different root,
		/// SelectSingleNode returns null and the helper that uses the path fails through its catch
		/// instead of editing the wrong element.
		/// </summary>
		private const string DESCRIPTION_ELEMENT = "/SmsTaskSequencePackage/Description";
		private const string NAME_ELEMENT = "/SmsTaskSequencePackage/Name";
		/// <summary>
		/// The leading // selects defaultVarList/variable elements at any depth of the template.
		/// The token helpers scan this whole set and tell steps apart only by the variable's name
		/// attribute and by marker text inside it.
		/// </summary>
		private const string NODE_EXPRESSION = "//defaultVarList/variable";
		/// <summary>
		/// Attribute read on every candidate variable node. A node lacking it makes the Attributes
		/// lookup null, and the following Value access throws; each helper catches that and returns
		/// false.
		/// </summary>
		private const string ATTRIBUTE_NAME = "name";
		/// <summary>
		/// Name-attribute value that marks the variables whose entire text is overwritten with the
		/// real package ID. The comparison is ordinal, so the case must match exactly.
		/// </summary>
		private const string PACKAGE_ID_ATTRIBUTE = "PackageID";
		/// <summary>
		/// Placeholder that must appear inside a PackageID variable before it is rewritten. Nodes
		/// with the right attribute but without this text are left untouched.
		/// </summary>
		private const string PACKAGE_ID_TOKEN = "$PACKAGEID$";
		/// <summary>
		/// Name-attribute value of command-line variables. The three command-line helpers only ever
		/// edit variables carrying this name.
		/// </summary>
		private const string COMMAND_LINE_ATTRIBUTE = "CommandLine";
		/// <summary>
		/// Marker searched for, never replaced. It picks out the command-line variable whose
		/// trusted-host placeholder gets filled.
		/// </summary>
		private const string TRUSTED_HOSTS = "TrustedHosts";
		/// <summary>
		/// Placeholder for the trusted host in the WinRM command line, filled from
		/// SccmConfigureTaskSequenceData.TrustedHost.
		/// </summary>
		private const string SCCM_SERVER_FQDN_TOKEN = "$SCCM_SERVER_FQDN$";
		/// <summary>
		/// Placeholder for the WMI password; it is only substituted when the converted password
		/// string is not blank.
		/// </summary>
		private const string PASSWORD_TOKEN = "$PASSWORD$";
		/// <summary>
		/// Placeholder for the WMI user name, filled from the WMIUser field of the task sequence
		/// data.
		/// </summary>
		private const string ADMINUSER_TOKEN = "$ADMINUSER$";
		/// <summary>
		/// Placeholder for the profile. Only the Configure command-line helper fills it; the
		/// Unconfigure helper leaves it as it is.
		/// </summary>
		private const string PROFILE_TOKEN = "$PROFILE$";
		/// <summary>
		/// Placeholder for the RCS address, filled by both command-line helpers before any other
		/// placeholder.
		/// </summary>
		private const string SERVER_TOKEN = "$SERVER$";


		//Hardware Inventory Mof file setings

		private const string HARDWARE_INVENTORY_REPORT_ID = "{00000000-0000-0000-0000-000000000001}";

		/// <summary>
		/// Composite-format WMI namespace for one site. With site code P01 it becomes
		/// root\sms\site_P01; it carries no server part.
		/// </summary>
		private const string SMS_SITE_PATH = "root\\sms\\site_{0}";
		/// <summary>
		/// WMI class whose ImportInventoryReport method receives the MOF text. The parameter and
		/// result names that follow are used as indexer keys on the in and out parameter objects.
		/// </summary>
		private const string SMS_INVENTORY_REPORT = "SMS_InventoryReport";
		private const string IMPORT_INVENTORY_REPORT = "ImportInventoryReport";
		private const string IMPORT_TYPE = "ImportType";
		private const string MOF_BUFFER = "MofBuffer";
		private const string STATUS_CODE = "StatusCode";
		private const string INVENTORY_REPORT_ID = "InventoryReportID";
		/// <summary>
		/// Marker that identifies the Unconfigure command-line variable. The trailing space is part
		/// of the match, so the text must contain the word followed by a space; the word alone at
		/// the end of the text does not match.
		/// </summary>
		private const string UNCONFIGURE_ATTRIBUTE = "Unconfigure ";

		//Hardware Inventory Mof file setings

		// Logger
		private IProvisioningLogger _logger;

        /// <summary>
        /// The logger is the only dependency. It is handed on to every SmsOperations created later,
        /// so their messages land in the same log as this class's own entries.
        /// </summary>
        public SccmService(IProvisioningLogger logger)
		{
			this._logger = logger;
		}


		/// <summary>
		/// Gets SMS UNC share name
		/// </summary>
		/// <param name="serverData">Logon credentials</param>
		/// <param name="uncShare">UNC Share</param>
		/// <see cref="SccmPrimitives.ISccmService.GetSmsUncShare"/>
		public SccmReturnCodes GetSmsUncShare(SccmServerData serverData, out string uncShare)
		{
			// Starts as Success and only the catch changes it. uncShare is cleared first so that a
			// failed connect or read hands the caller an empty string.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;
			uncShare = string.Empty;
			try
			{
				// A new connection for this single read. The using block disposes it whether
				// Connect succeeds, fails or the property read throws.
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(serverData.ServerName, serverData.ServerUserName, serverData.ServerPassword);
					// The share is read while the connection is still open, before Dispose runs at
					// the end of the block.
					uncShare = smsOperations.UncShare;
				}
			}
			catch (Exception ex)
			{
				// Each failure writes two entries under the same code: a readable message, then
				// the exception object with its details.
				this._logger.Log(LogLevelEnum.Error,"SS-GSUS01", "Exception encountered while trying to get the SMS UNC share name");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GSUS01");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Gets Torritix SMS UNC share name
		/// </summary>
		/// <param name="serverData">Logon credentials</param>
		/// <param name="torritixUncShare">UNC Share</param>
		/// <see cref="SccmPrimitives.ISccmService.GetSmsUncShare"/>
		public SccmReturnCodes GetTorritixSmsUncShare(SccmServerData serverData, out string torritixUncShare)
		{
			// Same pattern as GetSmsUncShare, but it reads the connection's second UNC share
			// property. On failure the out value stays empty and Failure is returned.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;
			torritixUncShare = string.Empty;
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(serverData.ServerName, serverData.ServerUserName, serverData.ServerPassword);
					// Read before the using block disposes the connection. An empty string after
					// Success simply means the property itself was empty.
					torritixUncShare = smsOperations.TorritixUncShare;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GDSUS01", "Exception encountered while trying to get the Torritix SMS UNC share name");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GDSUS01");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Gets SMS site code
		/// </summary>
		/// <param name="serverData">Logon credentials</param>
		/// <param name="siteCode">Site code</param>
		/// <see cref="SccmPrimitives.ISccmService.GetSmsUncShare"/>
		public SccmReturnCodes GetSmsSiteCode(SccmServerData serverData, out string siteCode)
		{
			// Same connect-read-dispose pattern. siteCode stays empty on any exception, so callers
			// should test the return code rather than the string.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;
			siteCode = string.Empty;
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(serverData.ServerName, serverData.ServerUserName, serverData.ServerPassword);
					// Read while connected. The site code feeds other calls such as
					// ImportHWInventoryClass, which requires a non-blank site code.
					siteCode = smsOperations.SiteCode;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error,"SS-GSSC01", "Exception encountered while trying to get the SMS site code");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GSSC01");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}


		/// <summary>
		/// Get SMS primary site server name
		/// </summary>
		/// <param name="serverData">Logon credentials</param>
		/// <param name="serverName">Primary site server name</param>
		/// <see cref="SccmPrimitives.ISccmService.GetPrimarySite"/>
		public SccmReturnCodes GetPrimarySite(SccmServerData serverData, out string serverName)
		{
			// Starts as Failure and becomes Success only after the primary site's server name has
			// been read. Any exception in between leaves Failure.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;
			serverName = string.Empty;

			// Initialize SccmPrimitives
			SmsOperations sccmOps = new SmsOperations(this._logger);

			// The connection is created before the try and released in the finally below, which
			// matches the using blocks elsewhere. An exception from the constructor itself is not
			// caught by this method.
			try
			{
				// This Connect overload takes the whole SccmServerData rather than its three
				// separate fields.
				sccmOps.Connect(serverData);

				// If GetPrimarySite returns null, the next line throws NullReferenceException. The
				// first catch below reports that case under its own log code.
				SccmServices.ConfigMgrWmiApi.CimObjects.Site primarySite = sccmOps.GetPrimarySite();
				serverName = primarySite.ServerName;

				returnCode = SccmReturnCodes.Success;
			}
			catch (System.NullReferenceException nullEx)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GPS01", "Error: NullReferenceException encountered while trying to get primary site name.");
				this._logger.Log(LogLevelEnum.Error, nullEx, "SS-GPS01");
				returnCode = SccmReturnCodes.Failure;
			}
			catch (Microsoft.ConfigurationManagement.ManagementProvider.SmsException smsEx)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GPS02","Error: SmsException encountered while trying to get primary site name.");
				// SmsException is logged through its Details text rather than the exception
				// object. The more specific catches must stay above the general Exception catch,
				// or they would never run.
				this._logger.Log(LogLevelEnum.Error, "SS-GPS02", smsEx.Details);
				returnCode = SccmReturnCodes.Failure;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GPS03", "Error: Exception encountered while trying to get the Site Server Name");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GPS03");
				returnCode = SccmReturnCodes.Failure;
			}
			finally
			{
				// Close SccmPrimitives
				sccmOps.Dispose();
			}

			return returnCode;
		}

		/// <summary>
		/// Create deployment package
		/// </summary>
		/// <param name="packageData">Deployment package data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreatePackage"/>
		public SccmReturnCodes CreatePackage(SccmPackageData packageData)
		{
			// Failure unless the package, and the program when one is requested, are both created.
			// An already existing package also ends as Failure.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				// Default package data if not specified
				if (string.IsNullOrWhiteSpace(packageData.PackageName))
				{
					// Defaults are written back into packageData, so after the call the caller's
					// object holds the defaulted name, version and description.
					packageData.PackageName = SccmConstants.DefaultPackageName;
				}
				if (string.IsNullOrWhiteSpace(packageData.PackageVersion))
				{
					packageData.PackageVersion = SccmConstants.DefaultPackageVersion;
				}
				if (string.IsNullOrWhiteSpace(packageData.PackageDescription))
				{
					// A whitespace-only description is normalised to an empty string before it is
					// sent.
					packageData.PackageDescription = string.Empty;
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// Connects with the three separate credential fields carried on the package
					// data itself.
					smsOperations.Connect(packageData.ServerName, packageData.ServerUserName, packageData.ServerPassword);

					// Check if package already exists
					if (!smsOperations.PackageExists(packageData.PackageName, Microsoft.ConfigurationManagement.ManagementProvider.PackageType.Package))
					{
						// Create package
						string programDiskSpace = string.Empty;
						// Both the amount and the unit must be non-blank; if either is missing,
						// the program gets an empty disk-space string. Example: ProgramDiskSpace
						// "35" and unit "MB" give "35 MB", and Trim removes any outer spaces.
						if (!string.IsNullOrWhiteSpace(packageData.ProgramDiskSpace) && !string.IsNullOrWhiteSpace(packageData.ProgramDiskSpaceUnit))
						{
							// Append disk space unit to the disk space. e.g. 35 MB
							programDiskSpace = string.Format("{0} {1}", packageData.ProgramDiskSpace, packageData.ProgramDiskSpaceUnit).Trim();
						}

						string pkgSourcePath = packageData.PackageSourcePath;
						// A blank source path falls back to the connection's UNC share joined with
						// SccmConstants.PackageSourcePath. The share is read from the live
						// connection, so the fallback depends on the server being connected to.
						if (string.IsNullOrWhiteSpace(pkgSourcePath))
						{
							// Default package source path to the SMS UNC share
							pkgSourcePath = Path.Combine(smsOperations.UncShare, SccmConstants.PackageSourcePath);
						}

						// Returns the new package ID. That ID is the only link to the package for
						// the program step below.
						string packageId = smsOperations.CreatePackage(
							packageData.PackageName,
							packageData.PackageVersion,
							packageData.PackageDescription,
							pkgSourcePath
						);

						if (string.IsNullOrWhiteSpace(packageId))
						{
							// Thrown only to reach the catch, which logs it and returns Failure.
							// No program is created in that case.
							throw new ArgumentOutOfRangeException();
						}

						this._logger.Log(LogLevelEnum.Info, "SS-CP01", string.Format("Created a package with the name \"{0}\"", packageData.PackageName));

						// Create program
						if (packageData.DoCreateProgram)
						{
							// The program is attached by package ID. If this call throws, the
							// catch returns Failure even though the package already exists on the
							// server.
							smsOperations.CreateProgram(
								packageId,
								packageData.ProgramName,
								packageData.ProgramDescription,
								packageData.ProgramCommandLine,
								programDiskSpace,
								packageData.ProgramDuration
							);

							this._logger.Log(LogLevelEnum.Info, "SS-CP02", string.Format("Created a program named \"{0}\" for the package", packageData.ProgramName));
						}

						// Success is set only when the create path completes. DoCreateProgram
						// false skips the program but still counts as success.
						returnCode = SccmReturnCodes.Success;
					}
					else
					{
						// Name clash: nothing is created or changed, and Failure is returned
						// without an exception.
						this._logger.Log(LogLevelEnum.Error, "SS-CP03", string.Format("A package with the name \"{0}\" already exists", packageData.PackageName));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CP04", "Exception encountered while trying to create package");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-CP04");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Delete package
		/// </summary>
		/// <param name="packageName">Name of package</param>
		/// <param name="smsCreds">Server credentials</param>
		/// <see cref="SccmPrimitives.ISccmService.DeletePackage"/>
		public SccmReturnCodes DeletePackage(string packageName, SccmServerData smsCreds)
		{
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				// The blank-name check throws inside the try, so it ends in the catch with two log
				// entries and Failure.
				if (string.IsNullOrWhiteSpace(packageName))
				{
					throw new Exception("Package name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// Connects with the whole SccmServerData, unlike CreatePackage, which passes
					// the three fields separately.
					smsOperations.Connect(smsCreds);

					// Get the package ID of the package
					string packageId = smsOperations.GetFirstPackageID(packageName, PackageType.Package);
					// The ID comes from GetFirstPackageID for the Package type. A blank result
					// means no match, and the method returns before any delete is attempted.
					if (string.IsNullOrWhiteSpace(packageId))
					{
						this._logger.Log(LogLevelEnum.Error,"SS-DP01", "Package \"" + packageName + "\" does not exist");
						// Returning from inside the using block still disposes the connection.
						return SccmReturnCodes.Failure;
					}

					// Delete package
					if (smsOperations.DeletePackage(packageId))
					{
						// DeletePackage reports its outcome as a bool. False leads to the else
						// branch and keeps Failure without throwing.
						this._logger.Log(LogLevelEnum.Info, "SS-DP02", "Deleted package with the name \"" + packageName + "\"");
						returnCode = SccmReturnCodes.Success;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Error, "SS-DP03", "Error: Failed to delete the package named \"" + packageName + "\"");
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DP04", "Exception encountered while trying to delete package");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DP04");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Create root type folder in ConfigMgr's Software Library
		/// </summary>
		/// <param name="name">folder name</param>
		/// <param name="objectType">Folder type e.g. "Package" or "Driver Package"</param>
		/// <param name="credentials">Server credentials</param>
		public SccmReturnCodes CreateObjectTypeRootFolder(string name, ObjectContainerType objectType, SccmServerData credentials)
		{
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(credentials);
					// check if Package Type Root Folder already exists, if so return success
					if (smsOperations.DoesTypeRootFolderExist(name, objectType))
					{
						// An existing folder with this name and type returns Success without
						// writing anything, so repeated calls give the same result.
						return SccmReturnCodes.Success;
					}
					// if root folder does not exist, create a it
					if (smsOperations.PutConfigMgrTypeRootFolder(name, objectType) < 0)
					{
						// A negative result from PutConfigMgrTypeRootFolder is the only failure
						// signal; zero and positive values pass.
						this._logger.Log(LogLevelEnum.Error, "SS-COTRF01", "Unable to put a folder with the name \"" + name + "\" into ConfigMgr.");
						return SccmReturnCodes.Failure;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-COTRF02", "Created a folder with the name \"" + name + "\" in ConfigMgr.");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-COTRF03", "Exception encountered while trying to create a root type folder with the name \"" + name + "\" in ConfigMgr.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-COTRF03");
				return SccmReturnCodes.Failure;
			}
			// Reached only after the folder was created in this call. The already-exists case
			// returned earlier.
			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Move existing package into available package type folder
		/// </summary>
		/// <param name="folder">package type folder name e.g. "Torritix Hardware Configuration"</param>
		/// <param name="package">package name</param>
		/// <param name="smsCreds">sms server credentials</param>
		/// <returns></returns>
		public SccmReturnCodes PutPackageInPackageFolder(string folder, string package, SccmServerData smsCreds)
		{
			// Either blank name fails at once, before any connection is opened.
			if (string.IsNullOrWhiteSpace(folder) || string.IsNullOrWhiteSpace(package))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PPIPF01", "Must supply folder or package name to put the later in the former.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// The folder must already exist as a root folder of the PackagePackage type.
					// CreateObjectTypeRootFolder with that type is what creates one.
					if (!smsOperations.DoesTypeRootFolderExist(folder, ObjectContainerType.PackagePackage))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PPIPF02", "A root folder of type: Package with the name: \"" + folder + "\" does not exist");
						return SccmReturnCodes.Failure;
					}
					// A negative result means the move failed. The package is looked up by its
					// name inside PutPackageInPackageTypeFolder.
					if (smsOperations.PutPackageInPackageTypeFolder(folder, package) < 0)
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PPIPF03", "Unable to put package into folder.");
						return SccmReturnCodes.Failure;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-PPIPF04", "Created a package: " + package + " in folder " + folder);
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PPIPF05", "Exception encountered while trying to put oob package in oob folder.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-PPIPF05");
				return SccmReturnCodes.Failure;
			}

			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Check if a package exists
		/// </summary>
		/// <param name="packageData">Package data</param>
		public bool DoesPackageExist(SccmPackageData packageData)
		{
			// false covers both "not found" and every error, including a blank name. Callers
			// cannot tell those apart from the return value and have to consult the log.
			bool exists = false;

			try
			{
				if (String.IsNullOrWhiteSpace(packageData.PackageName))
				{
					// Thrown inside the try, so the blank name is logged through the catch and
					// false is returned.
					throw new Exception("PackageName is null or white space");
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(packageData.ServerName, packageData.ServerUserName, packageData.ServerPassword);
					// Only packages of type Package are checked; a task sequence with the same
					// name does not count.
					if (smsOperations.PackageExists(packageData.PackageName, PackageType.Package))
					{
						this._logger.Log(LogLevelEnum.Info, "SS-DPE01", string.Format("Package \"{0}\" exists", packageData.PackageName));
						exists = true;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Info, "SS-DPE02", string.Format("Package \"{0}\" does not exist", packageData.PackageName));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DPE03", "Exception encountered while trying to check if package exists");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DPE03");
			}

			return exists;
		}

		/// <summary>
		/// Get the object data for the given packageName.
		/// </summary>
		/// <param name="smsCreds">Server credentials</param>
		/// <param name="packageName">the package name</param>
		/// <param name="packageObjectData">object containing the packageId and packageName</param>
		public SccmReturnCodes GetPackageData(SccmServerData smsCreds, string packageName, out SccmPackageObjectData packageObjectData)
		{
			//Initialize out paramater object
			packageObjectData = default(SccmPackageObjectData);
			// Checked before any connection is made. packageObjectData keeps its default value on
			// every failure path, because it is assigned only after the existence check passes.
			if (string.IsNullOrWhiteSpace(packageName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GPD01", "Error: packageName argument is null or white space.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// Existence is confirmed first, so GetPackageData below is only called for a
					// name known to exist at that moment.
					if (!smsOperations.PackageExists(packageName, PackageType.Package))
					{
						this._logger.Log(LogLevelEnum.Error, "CRF-GPD02", "Error: Package with the name \"" + packageName + "\" does not exist.");
						return SccmReturnCodes.Failure;
					}
					// Assigned inside the using block; the returned data does not depend on the
					// connection staying open.
					packageObjectData = smsOperations.GetPackageData(packageName);
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "CRF-GPD03", "Exception encountered while trying get package data.");
				this._logger.Log(LogLevelEnum.Error, ex, "CRF-GPD03");
				return SccmReturnCodes.Failure;
			}
			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Get the objects with names that start with the given substring prefix.
		/// </summary>
		/// <param name="smsCreds">Server credentials</param>
		/// <param name="packageBaseName">the package name prefix</param>
		/// <param name="packageNamesList">List of packages with the given name prefix</param>
		public SccmReturnCodes GetListOfPackagesByNameStartsWithSubstring(SccmServerData smsCreds, string packageBaseName, out List<string> packageNamesList)
		{
			//Initialize out paramater object
			packageNamesList = new List<string>();
			// A blank prefix would match every package, so it is rejected before connecting, with
			// an empty list and Failure.
			if (String.IsNullOrWhiteSpace(packageBaseName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOPBNSWS01", "Error: packageBaseName argument is null or white space.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// Replaces the empty list created above. If this call throws, the out value is
					// still that empty list.
					packageNamesList = smsOperations.GetListOfPackagesByNameStartsWithSubstring(packageBaseName);
					// An empty result is still Success; only the log entry differs from the
					// non-empty case.
					if (packageNamesList.Count == 0)
					{
						this._logger.Log(LogLevelEnum.Info, "SS-GLOPBNSWS02", "No packages with a name starting with \"" + packageBaseName + "\" exist");
						return SccmReturnCodes.Success;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-GLOPBNSWS03", "Packages with a name starting with \"" + packageBaseName + "\" do exist. " + String.Format("Count = {0}", packageNamesList.Count));
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOPBNSWS04", "Exception encountered while trying get package data.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GLOPBNSWS04");
				return SccmReturnCodes.Failure;
			}
			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Get the objects with names that start with the given substring prefix.
		/// </summary>
		/// <param name="smsCreds">Server credentials</param>
		/// <param name="taskSequencePackageBaseName">the task sequence package name prefix</param>
		/// <param name="taskSequencePackageNamesList">List of task sequence packages with the given name prefix</param>
		public SccmReturnCodes GetListOfTaskSequencePackagesByNameStartsWithSubstring(SccmServerData smsCreds, string taskSequencePackageBaseName, out List<string> taskSequencePackageNamesList)
		{
			//Initialize out paramater object
			taskSequencePackageNamesList = new List<string>();
			// Same guard as the package version: a blank prefix returns Failure and an empty list
			// without connecting.
			if (String.IsNullOrWhiteSpace(taskSequencePackageBaseName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOTSPBNSWS01", "Error: taskSequencePackageBaseName argument is null or white space.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// The prefix search for task sequences is a separate SmsOperations call from
					// the package search above.
					taskSequencePackageNamesList = smsOperations.GetListOfTaskSequencePackagesByNameStartsWithSubstring(taskSequencePackageBaseName);
					// No matches is a normal Success outcome with an informational log entry.
					if (taskSequencePackageNamesList.Count == 0)
					{
						this._logger.Log(LogLevelEnum.Info, "SS-GLOTSPBNSWS02", "No task sequence packages with a name starting with \"" + taskSequencePackageBaseName + "\" exist");
						return SccmReturnCodes.Success;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-GLOTSPBNSWS03", "Task sequence packages with a name starting with \"" + taskSequencePackageBaseName + "\" do exist. " + String.Format("Count = {0}", taskSequencePackageNamesList.Count));
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOTSPBNSWS04", "Exception encountered while trying get task sequence package data.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GLOTSPBNSWS04");
				return SccmReturnCodes.Failure;
			}
			return SccmReturnCodes.Success;
		}
        
        /// <summary>
		/// Get the XML document of a task sequence type.
		/// </summary>
		/// <param name="taskType">the task sequence type of the task sequence</param>
		/// <returns>The appropriate task type XML document for the given TaskSequenceType enum</returns>
		private XmlDocument GetXmlForTaskSequenceType(TaskSequenceType taskType)
		{
			// A new document on every call, so the token edits made by callers never change the
			// resource strings, and the next call starts from a clean template.
			XmlDocument taskSequenceXml = new XmlDocument();
            // Five template kinds are handled. Any other enum value throws here, and every caller
            // is inside a try whose catch turns that into Failure.
            switch (taskType)
            {
				case TaskSequenceType.Configuration:
		            {
						// LoadXml throws XmlException if a resource string is not well-formed XML;
						// the caller's catch handles that too.
						taskSequenceXml.LoadXml(Resources.ConfigurationTaskSequenceXML);
						break;
					}
				case TaskSequenceType.Discovery:
				{
						taskSequenceXml.LoadXml(Resources.DiscoveryTaskSequenceXML);
						break;
				}
				case TaskSequenceType.Unconfiguration:
				{
						taskSequenceXml.LoadXml(Resources.UnconfigurationTaskSequenceXML);
						break;
				}
				case TaskSequenceType.EMAConfiguration:
					{
						taskSequenceXml.LoadXml(Resources.EMAConfigurationTaskSequenceXML);
						break;
					}
				case TaskSequenceType.EMAUnconfiguration:
					{
						taskSequenceXml.LoadXml(Resources.EMAUnConfigurationTaskSequenceXML);
						break;
					}
				default:
		            {
		                throw new Exception($"{typeof(TaskSequenceType)} unsupported: {taskType}");
		            }
            }
			return taskSequenceXml;
		}


		/// <summary>
		/// Create Discover task sequence.
		/// </summary>
		/// <param name="taskSequenceData">Discover task sequence data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreateDiscoverTaskSequence"/>
		public SccmReturnCodes CreateDiscoverTaskSequence(SccmTaskSequenceData taskSequenceData)
		{
			// Starts as Success; any early return or the catch replaces it with Failure.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;

			try
			{
				// Default task sequence data if not specified
				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceName))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS01", "Warning: The task sequence name is null.");
					// The default name is written back into taskSequenceData, so the caller sees
					// the name that was actually used.
					taskSequenceData.TaskSequenceName = SccmConstants.DefaultDiscoverTaskSequenceName;
				}
				
				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceDescription))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS02", "Warning: The task sequence desciption is null.");
					// A whitespace-only description becomes empty, and the template's description
					// element is later set to that empty text.
					taskSequenceData.TaskSequenceDescription = string.Empty;
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// All later lookups and the final create use this one connection.
					smsOperations.Connect(taskSequenceData.ServerName, taskSequenceData.ServerUserName, taskSequenceData.ServerPassword);

					// Check if the task sequence already exists
					if (smsOperations.TaskSequenceExists(taskSequenceData.TaskSequenceName, PackageType.TaskSequence))
					{
						// The name check runs before any template work, so an existing task
						// sequence is never replaced; the method returns Failure instead.
						this._logger.Log(LogLevelEnum.Error, "SS-CDTS01", "Error: A task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\" already exists");
						return SccmReturnCodes.Failure;
					}

					// Grab xml from embedded resources
					XmlDocument taskSequenceXml = GetXmlForTaskSequenceType(TaskSequenceType.Discovery);

					// Fetch a package with the given name and assign it to the task sequence
					string packageId = smsOperations.GetFirstPackageID(taskSequenceData.PackageName, PackageType.Package);
					// Without a package ID the template's package references cannot be filled, so
					// the method stops before building anything.
					if (string.IsNullOrWhiteSpace(packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CDTS02", "Error: Unable to find a package with the name \"" + taskSequenceData.PackageName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Substitutions run in a fixed order: package ID, then name, then description.
					// Each helper returns false instead of throwing, and the first false ends the
					// method with Failure before anything is sent to the server.
					if (!ReplacePackageIDTokensInXML(taskSequenceXml, packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CDTS03", "Error: Unable to associate package with the name \"" + taskSequenceData.PackageName + "\" with the task sequence of the name \"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// The name element is overwritten only after the package ID step has
					// succeeded.
					if (!ReplaceTaskSequenceNameTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceName))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CDTS02", "Error: Unable to replace name for task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}
					
					// The description step comes last; an empty description still succeeds as long
					// as the element exists.
					if (!ReplaceTaskSequenceDescriptionTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceDescription))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CDTS02", "Error: Unable to replace description for task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Create task sequence using xml
					smsOperations.CreateTaskSequenceFromXml(taskSequenceXml);
					// Logged only after CreateTaskSequenceFromXml returns. If that call throws,
					// this line is skipped and the catch records Failure.
					this._logger.Log(LogLevelEnum.Info, "SS-CDTS04", "Created task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CDTS05", "Exception encountered while trying to create Discover task sequence");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-CDTS05");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Move existing task sequence into available task sequence type folder
		/// </summary>
		/// <param name="folder">Task squence type folder name e.g. "Torritix Hardware Discover"</param>
		/// <param name="taskSequenceName">task sequence name</param>
		/// <param name="smsCreds">sms server credentials</param>
		/// <returns></returns>
		public SccmReturnCodes PutTaskSequenceInTaskSequenceFolder(string folder, string taskSequenceName, SccmServerData smsCreds)
		{
			// Both names are required, and the check runs before connecting.
			if (string.IsNullOrWhiteSpace(folder) || string.IsNullOrWhiteSpace(taskSequenceName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PTSITSF01", "Error: Must supply folder or task sequence name to put the task sequence in the folder.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// The folder must exist as a root folder of the TaskSequence type, which is a
					// different type from the package folders.
					if (!smsOperations.DoesTypeRootFolderExist(folder, ObjectContainerType.TaskSequence))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PTSITSF02", "Error: A root folder of type: Task Sequence with the name: \"" + folder + "\" does not exist");
						return SccmReturnCodes.Failure;
					}
					// A negative result signals failure, following the same convention as the
					// package and application folder moves.
					if (smsOperations.PutTaskSequenceInTaskSequenceTypeFolder(folder, taskSequenceName) < 0)
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PTSITSF03", "Error: Unable to put task sequence into folder.");
						return SccmReturnCodes.Failure;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-PTSITSF04", "Created a task sequence: " + taskSequenceName + " in folder " + folder);
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PTSITSF05", "Exception encountered while trying to put oob task sequence in oob folder.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-PTSITSF05");
				return SccmReturnCodes.Failure;
			}

			return SccmReturnCodes.Success;
		}


		/// <summary>
		/// Delete task sequence
		/// </summary>
		/// <param name="sccmTaskSequenceData">Task sequence data</param>
		/// <see cref="SccmPrimitives.ISccmService.DeleteTaskSequence"/>
		public SccmReturnCodes DeleteTaskSequence(SccmTaskSequenceData sccmTaskSequenceData)
		{
			// Failure unless the delete call returns true.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				// A blank name is rejected by throwing inside the try, so it ends in the catch
				// with Failure.
				if (string.IsNullOrWhiteSpace(sccmTaskSequenceData.TaskSequenceName))
				{
					throw new Exception("Task sequence name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(sccmTaskSequenceData.ServerName, sccmTaskSequenceData.ServerUserName, sccmTaskSequenceData.ServerPassword);

					// Get the task sequence ID of the task sequence
					string taskSequenceId = smsOperations.GetFirstPackageID(sccmTaskSequenceData.TaskSequenceName, PackageType.TaskSequence);
					// Task sequences are found through the package ID lookup with
					// PackageType.TaskSequence; a blank ID means no match.
					if (string.IsNullOrWhiteSpace(taskSequenceId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-DTS01", "Task sequence does not exist with name \"" + sccmTaskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Delete task sequence
					if (smsOperations.DeleteTaskSequence(taskSequenceId))
					{
						// Only reached when DeleteTaskSequence returns true; false goes to the
						// else branch and keeps Failure.
						this._logger.Log(LogLevelEnum.Info, "SS-DTS02", "Deleted task sequence with the name \"" + sccmTaskSequenceData.TaskSequenceName + "\"");
						returnCode = SccmReturnCodes.Success;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Error, "SS-DTS03", "Error: Failed to delete the task sequence named \"" + sccmTaskSequenceData.TaskSequenceName + "\"");
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DTS04", "Exception encountered while trying to delete task sequence");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DTS04");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}
		/// <summary>
		/// Check if a task sequence exists
		/// </summary>
		/// <param name="sccmTaskSequenceData">Task sequence data</param>
		public bool DoesTaskSequenceExist(SccmTaskSequenceData sccmTaskSequenceData)
		{
			try
			{
				// A blank name throws, is logged by the catch, and ends as false.
				if (string.IsNullOrWhiteSpace(sccmTaskSequenceData.TaskSequenceName))
				{
					throw new Exception("Error: Task sequence name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(sccmTaskSequenceData.ServerName, sccmTaskSequenceData.ServerUserName, sccmTaskSequenceData.ServerPassword);

					// Check if the task sequence exists
					if (smsOperations.TaskSequenceExists(sccmTaskSequenceData.TaskSequenceName, PackageType.TaskSequence))
					{
						this._logger.Log(LogLevelEnum.Info, "SS-DTSE01", "Task sequence exists with name \"" + sccmTaskSequenceData.TaskSequenceName + "\"");
						// Returning inside the using block still disposes the connection.
						return true;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-DTSE02", "Task sequence does not exist with name \"" + sccmTaskSequenceData.TaskSequenceName + "\"");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DTSE03", "Exception encountered while trying to check the following task sequence exists: " + sccmTaskSequenceData.TaskSequenceName);
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DTSE03");
				// Errors read as false, the same as "does not exist", so the log is the only way
				// to tell them apart.
				return false;
			}

			// Reached when the lookup found nothing; the "does not exist" message was logged just
			// above.
			return false;
		}

		/// <summary>
		/// Create Configure task sequence.
		/// </summary>
		/// <param name="taskSequenceData">Configure task sequence data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreateConfigureTaskSequence"/>
		public SccmReturnCodes CreateConfigureTaskSequence(SccmConfigureTaskSequenceData taskSequenceData)
		{
			// Same flow as CreateDiscoverTaskSequence, with the Configuration template and two
			// extra command-line steps after the description.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;

			try
			{
				// Default task sequence data if not specified
				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceName))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS01", "Warning: The task sequence name is null.");
					// The default here is the Configure name constant, written back into
					// taskSequenceData.
					taskSequenceData.TaskSequenceName = SccmConstants.DefaultConfigureTaskSequenceName;
				}
				
				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceDescription))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS02", "Warning: The task sequence description is null.");
					taskSequenceData.TaskSequenceDescription = string.Empty;
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(taskSequenceData.ServerName, taskSequenceData.ServerUserName, taskSequenceData.ServerPassword);

					// Check if the task sequence already exists
					if (smsOperations.TaskSequenceExists(taskSequenceData.TaskSequenceName, PackageType.TaskSequence))
					{
						// An existing name is Failure; the template is not even loaded.
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS03", "Error: A task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\" already exists");
						return SccmReturnCodes.Failure;
					}

					// Grab xml from embedded resources
					XmlDocument taskSequenceXml = GetXmlForTaskSequenceType(TaskSequenceType.Configuration);

					// Fetch a package with the given name and assign it to the task sequence
					string packageId = smsOperations.GetFirstPackageID(taskSequenceData.PackageName, PackageType.Package);
					if (string.IsNullOrWhiteSpace(packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS04", "Error: Unable to find a package with the name \"" + taskSequenceData.PackageName + "\"");
						return SccmReturnCodes.Failure;
					}

					// The package ID must be found in at least one PackageID variable of the
					// Configuration template, or the method stops here.
					if (!ReplacePackageIDTokensInXML(taskSequenceXml, packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS05", "Error: Unable to associate package with the name \"" + taskSequenceData.PackageName + "\" with the task sequence of the name \"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					if (!ReplaceTaskSequenceNameTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceName))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS06", "Error: Unable to update task sequence name for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					if (!ReplaceTaskSequenceDescriptionTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceDescription))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS07", "Error: Unable to update task sequence description for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}
					
					// Fills server, profile, user and password in the command-line variable that
					// contains ConfigViaRCSOnly. The method fails if the template has no such
					// variable.
					if (!ReplaceACUStepCommandLineTokensInXML(taskSequenceXml, taskSequenceData))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS08", "Error: Unable to update task sequence command line for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Fills the trusted host in the command-line variable that contains
					// TrustedHosts. It runs after the previous step, and both must succeed before
					// the task sequence is created.
					if (!ReplaceWinRMStepCommandLineTokenInXML(taskSequenceXml, taskSequenceData))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS09", "Error: Unable to update task sequence winrm step for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Create task sequence using xml
					smsOperations.CreateTaskSequenceFromXml(taskSequenceXml);
					// Reached only after every substitution succeeded and
					// CreateTaskSequenceFromXml returned without throwing.
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS10", "Created task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CCTS11", "Exception encountered while trying to create Configure task sequence");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-CCTS12");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Create EMA Configure task sequence.
		/// </summary>
		/// <param name="taskSequenceData">Configure task sequence data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreateConfigureTaskSequence"/>
		public SccmReturnCodes CreateEMAConfigureTaskSequence(SccmConfigureTaskSequenceData taskSequenceData)
		{
			// Same flow as CreateConfigureTaskSequence, but with the EMAConfiguration template and
			// only the package ID, name and description substitutions. Command-line placeholders
			// in that template are left as they are.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;

			try
			{
				// Default task sequence data if not specified
				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceName))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS01", "Warning: The task sequence name is null.");
					// Shares the Configure default name, so both Configure variants default to the
					// same task sequence name.
					taskSequenceData.TaskSequenceName = SccmConstants.DefaultConfigureTaskSequenceName;
				}

				if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceDescription))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS02", "Warning: The task sequence description is null.");
					taskSequenceData.TaskSequenceDescription = string.Empty;
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(taskSequenceData.ServerName, taskSequenceData.ServerUserName, taskSequenceData.ServerPassword);

					// Check if the task sequence already exists
					if (smsOperations.TaskSequenceExists(taskSequenceData.TaskSequenceName, PackageType.TaskSequence))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS03", "Error: A task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\" already exists");
						return SccmReturnCodes.Failure;
					}

					// Grab xml from embedded resources
					XmlDocument taskSequenceXml = GetXmlForTaskSequenceType(TaskSequenceType.EMAConfiguration);

					// Fetch a package with the given name and assign it to the task sequence
					string packageId = smsOperations.GetFirstPackageID(taskSequenceData.PackageName, PackageType.Package);
					if (string.IsNullOrWhiteSpace(packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS04", "Error: Unable to find a package with the name \"" + taskSequenceData.PackageName + "\"");
						return SccmReturnCodes.Failure;
					}

					// The EMAConfiguration template must also hold a PackageID variable with the
					// placeholder, or Failure is returned.
					if (!ReplacePackageIDTokensInXML(taskSequenceXml, packageId))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS05", "Error: Unable to associate package with the name \"" + taskSequenceData.PackageName + "\" with the task sequence of the name \"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					if (!ReplaceTaskSequenceNameTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceName))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS06", "Error: Unable to update task sequence name for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					if (!ReplaceTaskSequenceDescriptionTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceDescription))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-CCTS07", "Error: Unable to update task sequence description for name\"" + taskSequenceData.TaskSequenceName + "\"");
						return SccmReturnCodes.Failure;
					}

					// Create task sequence using xml
					smsOperations.CreateTaskSequenceFromXml(taskSequenceXml);
					this._logger.Log(LogLevelEnum.Info, "SS-CCTS10", "Created task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CCTS11", "Exception encountered while trying to create Configure task sequence");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-CCTS12");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		// Set the description element of the given XML doc to the given task sequence description
		private bool ReplaceTaskSequenceDescriptionTokenInXML(XmlDocument taskSequenceXml, string taskSequenceDescription)
		{
			// Starts true and is cleared only by the catch.
			bool success = true;
			try
			{
				// Overwrites the element's whole text, not a token inside it. A missing element
				// makes SelectSingleNode return null, and the resulting exception becomes false.
				taskSequenceXml.SelectSingleNode(DESCRIPTION_ELEMENT).InnerText = taskSequenceDescription;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RTSDTIX01", "Exception encountered while trying to replace the task sequence description value in the task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RTSDTIX01");
				success = false;
			}

			return success;
		}

		// Set the name element of the given XML doc to the given task sequence name
		private bool ReplaceTaskSequenceNameTokenInXML(XmlDocument taskSequenceXml, string taskSequenceName)
		{
			// Starts true; only an exception clears it.
			bool success = true;
			try
			{
				// Replaces the entire Name element text with the given name; whatever placeholder
				// text the template had there is discarded.
				taskSequenceXml.SelectSingleNode(NAME_ELEMENT).InnerText = taskSequenceName;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RTSNTIX01", "Exception encountered while trying to replace the task sequence name value in the task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RTSNTIX01");
				success = false;
			}

			return success;
		}

		// Parse the given XML doc for package ID tokens and replace the token with the the given package ID
		private bool ReplacePackageIDTokensInXML(XmlDocument taskSequenceXml, string pkgID)
		{
			// Starts false and becomes true on the first replaced node, so a template without a
			// matching variable yields false.
			bool success = false;
			try
			{
				// Iterate through all nodes that may contain a token
				foreach (XmlNode node in taskSequenceXml.SelectNodes(NODE_EXPRESSION))
				{
					// Both conditions must hold: the text contains the placeholder, and the name
					// attribute is exactly PackageID, compared case-sensitively. Unlike the
					// command-line helpers, this loop does not break, so every matching variable
					// is filled.
					if (node.InnerText.Contains(PACKAGE_ID_TOKEN) &&
						node.Attributes[ATTRIBUTE_NAME].Value == PACKAGE_ID_ATTRIBUTE)
					{
						// Replaces the whole text, not just the placeholder. A variable reading
						// $PACKAGEID$ becomes, for example, XYZ00012, and any text around the
						// placeholder is dropped.
						node.InnerText = pkgID;
						success = true;
					}
				}

				// Logged only when no node matched; the false result reaches the caller, which
				// logs its own error as well.
				if(!success)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-RPITIX01", "Error: Unable to find any package ID token in the task sequence XML");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RPITIX02", "Exception encountered while trying to replace a package ID token in the task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RPITIX02");
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Finds the first CommandLine variable whose text contains ConfigViaRCSOnly and fills its
		/// placeholders from taskSequenceData. It returns false if no such variable exists or
		/// anything throws.
		/// </summary>
		private bool ReplaceACUStepCommandLineTokensInXML(XmlDocument taskSequenceXml, SccmConfigureTaskSequenceData taskSequenceData)
        {
            // Stays false unless a matching variable is found and rewritten.
            bool success = false;
            try
            {
				// Iterate through all nodes that may contain a token
				foreach (XmlNode node in taskSequenceXml.SelectNodes(NODE_EXPRESSION))
				{
					// ConfigViaRCSOnly is matched as a case-sensitive substring. The break below
					// means only the first matching variable is edited.
					if (node.InnerText.Contains("ConfigViaRCSOnly") &&
						node.Attributes[ATTRIBUTE_NAME].Value == COMMAND_LINE_ATTRIBUTE)
					{
						// Takes the node's markup as a string, runs the substitutions on it, and
						// writes the result back through InnerText.
						string newCommandLine = node.InnerXml.ToString();

						// Order is server, profile, user, password, each working on the previous
						// result, so a value that itself contains a later placeholder gets
						// substituted too. Example: "tool $SERVER$ $PROFILE$" with server rcs01
						// and a blank profile ends as "tool rcs01 $PROFILE$".
						newCommandLine = ReplaceServerTokeninXML(newCommandLine, taskSequenceData.RcsAddress);
						newCommandLine = ReplaceProfileTokeninXML(newCommandLine, taskSequenceData.Profile);
						newCommandLine = ReplaceWmiUserTokeninXML(newCommandLine, taskSequenceData.WMIUser);
						// The password enters the command line as the string returned by
						// ToUnsecureString.
						newCommandLine = ReplaceWmiPasswordTokeninXML(newCommandLine, taskSequenceData.WMIPassword.ToUnsecureString());

						// Assigning InnerText replaces the node's children with a single text node
						// holding the whole new command line.
						node.InnerText = newCommandLine;

						success = true;
						// Stops after the first match, so a second ConfigViaRCSOnly variable keeps
						// its placeholders.
						break;
					}
				}

				if (!success)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-RASCLTIX01", "Error: Unable to find the \"CommandLine\" step in the the Configure task sequence XML");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RASCLTIX02", "Exception encountered while trying to replace command line tokens in the Configure task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RASCLTIX02");
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Returns the input unchanged when the token is absent or the value is blank, so a blank
		/// server leaves $SERVER$ in the text. Otherwise String.Replace substitutes every
		/// occurrence, so "$SERVER$ $SERVER$" with "rcs01" gives "rcs01 rcs01".
		/// </summary>
		private string ReplaceServerTokeninXML(string xmlString, string server)
		{
			if (xmlString.Contains(SERVER_TOKEN) && !string.IsNullOrWhiteSpace(server))
			{
				xmlString = xmlString.Replace(SERVER_TOKEN, server);
			}

			return xmlString;
		}

		/// <summary>
		/// Same rule for $PROFILE$: all occurrences are replaced, but only when the profile is
		/// non-blank.
		/// </summary>
		private string ReplaceProfileTokeninXML(string xmlString, string profile)
		{
			if (xmlString.Contains(PROFILE_TOKEN) && !string.IsNullOrWhiteSpace(profile))
			{
				xmlString = xmlString.Replace(PROFILE_TOKEN, profile);
			}

			return xmlString;
		}

		/// <summary>
		/// Same rule for $ADMINUSER$, filled from the WMI user name.
		/// </summary>
		private string ReplaceWmiUserTokeninXML(string xmlString, string wmiUser)
		{
			if (xmlString.Contains(ADMINUSER_TOKEN) && !string.IsNullOrWhiteSpace(wmiUser))
			{
				xmlString = xmlString.Replace(ADMINUSER_TOKEN, wmiUser);
			}

			return xmlString;
		}

		/// <summary>
		/// Same rule for $PASSWORD$. A blank password leaves the placeholder visible in the command
		/// line.
		/// </summary>
		private string ReplaceWmiPasswordTokeninXML(string xmlString, string wmiPassword)
		{
			if (xmlString.Contains(PASSWORD_TOKEN) && !string.IsNullOrWhiteSpace(wmiPassword))
			{
				xmlString = xmlString.Replace(PASSWORD_TOKEN, wmiPassword);
			}

			return xmlString;
		}

		/// <summary>
		/// Same rule for $SCCM_SERVER_FQDN$, filled from the trusted host value.
		/// </summary>
		private string ReplaceTrustedHostTokeninXML(string xmlString, string trustedHost)
		{
			if (xmlString.Contains(SCCM_SERVER_FQDN_TOKEN) && !string.IsNullOrWhiteSpace(trustedHost))
			{
				xmlString = xmlString.Replace(SCCM_SERVER_FQDN_TOKEN, trustedHost);
			}

			return xmlString;
		}

		/// <summary>
		/// Fills the trusted-host placeholder in the first CommandLine variable that contains
		/// TrustedHosts, and reports whether such a variable was found.
		/// </summary>
		private bool ReplaceWinRMStepCommandLineTokenInXML(XmlDocument taskSequenceXml, SccmConfigureTaskSequenceData taskSequenceData)
		{
			bool success = false;
			try
			{
				// Iterate through all nodes that may contain a token
				foreach (XmlNode node in taskSequenceXml.SelectNodes(NODE_EXPRESSION))
				{
					// The marker must appear in the text and the name must be CommandLine; both
					// comparisons are case-sensitive.
					if (node.InnerText.Contains(TRUSTED_HOSTS) &&
						node.Attributes[ATTRIBUTE_NAME].Value == COMMAND_LINE_ATTRIBUTE)
					{
						// A blank TrustedHost still counts as success: the variable is found, the
						// helper leaves the placeholder in place, and true is returned.
						string trustedHost = taskSequenceData.TrustedHost;
						string commandLine = node.InnerXml.ToString();
                                                
                        // Only the FQDN placeholder is handled here; other placeholders in this
                        // variable stay as they are.
                        commandLine = ReplaceTrustedHostTokeninXML(commandLine, trustedHost);

						// The rewritten text replaces the node's content before the loop breaks.
						node.InnerText = commandLine;

						success = true;
						break;
					}
				}

				if (!success)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-RWRSCLTIX01", "Error: Unable to find the trusted host token in a WinRM step of the Configure task sequence XML");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RWRSCLTIX02", "Exception encountered while trying to replace command line token in WinRM step in the Configure task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RWRSCLTIX02");
				success = false;
			}

			return success;
		}

		// Parse the given XML doc for the Unconfigure command line step and replace its tokens with the given task sequence data
		private bool ReplaceUnconfigureACUStepCommandLineTokensInXML(XmlDocument taskSequenceXml, SccmUnconfigureTaskSequenceData taskSequenceData)
        {
            // Stays false unless the Unconfigure variable is found and rewritten.
            bool success = false;
            try
            {
				// Iterate through all nodes that may contain a token
				foreach (XmlNode node in taskSequenceXml.SelectNodes(NODE_EXPRESSION))
				{
					// Needs the word followed by a space and the CommandLine name. The first such
					// variable is the only one edited.
					if (node.InnerText.Contains(UNCONFIGURE_ATTRIBUTE) &&
						node.Attributes[ATTRIBUTE_NAME].Value == COMMAND_LINE_ATTRIBUTE)
					{
						string newCommandLine = node.InnerXml.ToString();

						// Only server, user and password are filled here. A $PROFILE$ placeholder
						// in this variable would stay as it is.
						newCommandLine = ReplaceServerTokeninXML(newCommandLine, taskSequenceData.RcsAddress);
						newCommandLine = ReplaceWmiUserTokeninXML(newCommandLine, taskSequenceData.WMIUser);
						newCommandLine = ReplaceWmiPasswordTokeninXML(newCommandLine, taskSequenceData.WMIPassword.ToUnsecureString());

						node.InnerText = newCommandLine;

						success = true;
						break;
					}
				}

				if (!success)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-RASCLTIX01", "Error: Unable to find the \"CommandLine\" step in the the Configure task sequence XML");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RASCLTIX02", "Exception encountered while trying to replace command line tokens in the Configure task sequence XML");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RASCLTIX02");
				success = false;
			}

			return success;
		}

		#region Create and manage applications
		/// <summary>
		/// Create application deployemnt type
		/// </summary>
		/// <param name="connection">Server credential</param>
		/// <param name="systemsManagementCatalogApplication">Systems Management Catalog Application</param>
		/// <returns>Success or failure</returns>
		public SccmReturnCodes CreateApplication(SccmServerData connection, SystemsManagementCatalogApplication systemsManagementCatalogApplication)
		{


			// Every path returns from inside the try or one of the catches; the two catches differ
			// only in log code and message.
			try
			{
				// A null input is logged and rethrown as ArgumentNullException so that the
				// dedicated catch below returns Failure.
				if (systemsManagementCatalogApplication == null)
				{
					string message = "Failed to CreateApplication due to null reference:  systemsManagementCatalogApplication.";
					this._logger.Log(LogLevelEnum.Error, "SS-CA01", message);
					throw new ArgumentNullException(message);
				}

				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(connection.ServerName, connection.ServerUserName, connection.ServerPassword);


					// Create global condition
					GlobalCondition globalCondition = smsOperations.CreateGlobalCondition(systemsManagementCatalogApplication);

					// The global condition is made first because CreateRequirement at the end
					// takes it. A null result stops the method before the application is created.
					if (globalCondition == null)
					{
						string message = "Failed to CreateApplication due to null reference: globalCondition.";
						this._logger.Log(LogLevelEnum.Error, "SS-CA02", message);
						throw new ArgumentNullException(message);
					}


					//Create app and deployment type.
					smsOperations.CreateApplication(systemsManagementCatalogApplication);

					// Re-read by the ConfigMgrAppId in the input's Properties, so that ID has to
					// identify the new application. A null result means it could not be found
					// after creation.
					Application application = smsOperations.GetApplicationById(systemsManagementCatalogApplication.Properties.ConfigMgrAppId);
					if (application == null)
					{
						string message = "Failed to CreateApplication due to null reference: application. ";
						this._logger.Log(LogLevelEnum.Error, "SS-CA03", message);
						throw new ArgumentNullException(message);
					}

					this._logger.Log(LogLevelEnum.Error, "SS-CA04", String.Format("Created application with Id {0} and Title {1}", application.Id, application.Title));

					//add Requirement
					smsOperations.CreateRequirement(application, globalCondition);

					// If CreateRequirement throws, the general catch returns Failure after the
					// application and its global condition already exist on the server.
					return SccmReturnCodes.Success;
				}
			}
			catch (ArgumentNullException nullEx)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CA04", "Error: ArgumentNullException encountered while trying to create application.");
				this._logger.Log(LogLevelEnum.Error, nullEx, "SS-CA04");
				return SccmReturnCodes.Failure;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-CA05", "Error: Exception encountered while trying to create application.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-CA05");
				return SccmReturnCodes.Failure;
			}
		}


		/// <summary>
		/// Supersede an application by a new simgle application
		/// </summary>
		/// <param name="serverData">Server credential</param>
		/// <param name="applicationId">Appliation guid</param>
		/// <param name="supersedingApplicationId">Appliation guid of the superseeding application</param>
		/// <returns>Success or failure</returns>
		public SccmReturnCodes SupersedeApplication(SccmServerData serverData, string applicationId, string supersedingApplicationId)
		{
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect( serverData);

					// Both applications are fetched by ID on the same connection before any change
					// is made.
					Application application = smsOperations.GetApplicationById(applicationId);
					Application supersedingApplication = smsOperations.GetApplicationById(supersedingApplicationId);

					// An application whose deployment type count is below one stops the method
					// before any change is made.
					if (application?.DeploymentTypes.Count < 1 || supersedingApplication?.DeploymentTypes.Count < 1)
					{
						this._logger.Log(LogLevelEnum.Error, "SS-SA01", "Unable to supersede applications there are no deployment types found.");
						return SccmReturnCodes.Failure;
					}
					// Only the superseding application is saved afterwards. The application being
					// superseded is passed in but is not saved by this method.
					smsOperations.SupersedeFirstApplicationDeploymentType(application, supersedingApplication);
					smsOperations.SaveApplication(supersedingApplication);

					return SccmReturnCodes.Success;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-SA01", "Exception encountered while trying to supersede application.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-SA01");
				return SccmReturnCodes.Failure;
			}

		}


		/// <summary>
		/// Expire Re-instate Application
		/// </summary>
		/// <param name="serverData">Server connection string</param>
		/// <param name="applicationId">Application guid</param>
		/// <param name="appState">Publication state the application is to be put in</param>
		/// <returns></returns>
		public SccmReturnCodes RetireReInstateApplication(SccmServerData serverData, string applicationId, ApplicationPublicationState appState)
		{
			try
			{
				// IsNullOrEmpty is used, not IsNullOrWhiteSpace, so a whitespace-only ID passes
				// this check and is sent to the server.
				if (String.IsNullOrEmpty(applicationId))
				{
					string message = "Error: Failed to Retire ReInstate Application due to null reference: applicationId.";
					this._logger.Log(LogLevelEnum.Error, "SS-RRIA01", message);
					throw new ArgumentNullException(message);
				}
				// The server name is checked directly; user name and password are not validated
				// here.
				if (String.IsNullOrEmpty(serverData.ServerName))
				{
					string message = "Error: Failed to Retire ReInstate Application due to null reference: ServerName.";
					this._logger.Log(LogLevelEnum.Error, "SS-RRIA02", message);
					throw new ArgumentNullException(message);
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect( serverData);

					// Any state other than the enum's default (its zero value) passes true. The
					// default passes false to ExpireReInstateApplication.
					bool isAppToBeRetired = appState != default(ApplicationPublicationState);
					smsOperations.ExpireReInstateApplication(applicationId, isAppToBeRetired);
					return SccmReturnCodes.Success;
				}
			}
			catch (ArgumentNullException nullEx)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RRIA03", "Error: ArgumentNullException encountered while trying to Retire ReInstate Application.");
				this._logger.Log(LogLevelEnum.Error, nullEx, "SS-RRIA03");
				return SccmReturnCodes.Failure;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-RRIA04", "Error: Exception encountered while trying to retire/ re - instate application.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-RRIA04");

				return SccmReturnCodes.Failure;
			}
		}

        /// <summary>
        /// Distribute application to distribution points
        /// </summary>
        /// <param name="serverData">Server credential</param>
        /// <param name="applicationId">Application guid</param>
        /// <param name="distributionPoints">List of distribution points</param>
        /// <returns>Success or failure</returns>
        public SccmReturnCodes DistributeApplication(SccmServerData serverData, Guid applicationId, List<string> distributionPoints)
		{
			// Only SmsException is caught here. Any other exception leaves this method and reaches
			// the caller.
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(serverData.ServerName, serverData.ServerUserName, serverData.ServerPassword);
					// The Guid is passed in its default string form: 32 lower-case hex digits in
					// hyphenated groups.
					smsOperations.DistributeApplication(applicationId.ToString(), distributionPoints);
					this._logger.Log(LogLevelEnum.Error, "SS-DA01", "Distributing app with appId " + applicationId.ToString());

					return SccmReturnCodes.Success;
				}
			}
			catch (SmsException exceptionSms)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DA02", "Error: SmsException encountered while trying to distribute application.");
				this._logger.Log(LogLevelEnum.Error, exceptionSms, "SS-DA02");
				return SccmReturnCodes.Failure;
			}

		}

		/// <summary>
		/// Get distribution points of a given site
		/// </summary>
		/// <param name="connection">Server credential</param>
		/// <param name="distributionPoints">List of distribution points</param>
		/// <returns>Success or failure</returns>
		public SccmReturnCodes GetDistributionPoints(SccmServerData connection, out List<string> distributionPoints)
		{
			// Starts as an empty list so that callers get a list, not null, when the lookup fails.
			distributionPoints = new List<string>();
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(connection);
					// The result replaces the empty list. The method returns after the using
					// block, so the connection is already disposed when Success is returned.
					distributionPoints = smsOperations.GetDistributionPoints();
				}
				return SccmReturnCodes.Success;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GDP01", "Error: Exception encountered while trying to get  distribution points.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GDP01");
				return SccmReturnCodes.Failure;
			}
		}

		#endregion

		#region Application and Distribution points status

		/// <summary>
		/// Get the SCCM Sccm Application Status.
		/// </summary>
		/// <param name="connection">Server credential</param>
		/// <param name="appId">AppId</param>
		/// <param name="appStatus">Application status</param>
		/// <returns></returns>
		public SccmReturnCodes GetSccmApplicationStatus(SccmServerData connection, string appId, out SccmAppStatus appStatus)
		{
			SccmReturnCodes retVal = SccmReturnCodes.Success;

			// Pre-filled with an empty status so callers receive an object rather than null when
			// the lookup throws.
			appStatus = new SccmAppStatus();

			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(connection);

					// The ID string is passed as given; no blank check is made before the call.
					appStatus = smsOperations.GetApplicationStatus(appId);
				}
			}
			catch (Exception ex)
			{
				retVal = SccmReturnCodes.Failure;
				this._logger.Log(LogLevelEnum.Error, "SS-GSAS01", "Error: Exception encountered while trying to obtain Sccm application status of " + appId + ".");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GSAS02");
			}

			return retVal;
		}
		#endregion

		#region Folder management
		/// <summary>
		/// Move existing application into application folder
		/// </summary>
		/// <param name="connection">ServerCredentials</param>
		/// <param name="folderName">Name of the new folder.</param>
		/// <param name="applicationId">The appliation GUID/appId</param>
		public SccmReturnCodes PutApplicationInApplicationFolder(SccmServerData connection, string folderName, Guid applicationId)
		{
			// A blank folder name fails before connecting; the application Guid is not validated.
			if (string.IsNullOrWhiteSpace(folderName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PAIAF01", "Error: Must supply a folder name to put the application in the folder.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(connection);
					// The target folder must exist as a root folder of the ConfigMgrApplication
					// type.
					if (!smsOperations.DoesTypeRootFolderExist(folderName, ObjectContainerType.ConfigMgrApplication))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PAIAF02", "Error: A root folder of type \"Application,\" with the name \"" + folderName + ",\" does not exist");
						return SccmReturnCodes.Failure;
					}

					// An application already in the folder returns Success without being moved
					// again, so repeating the call gives the same result.
					if (smsOperations.DoesApplicationExistInFolder(applicationId, folderName))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PAIAF03", $"An application with iD {applicationId} already exist in folder {folderName}");
						return SccmReturnCodes.Success;
					}

					// The Guid is passed as a string, and a negative result signals failure.
					if (smsOperations.PutApplicationInApplicationTypeFolder(folderName, applicationId.ToString()) < 0)
					{
						this._logger.Log(LogLevelEnum.Error, "SS-PAIAF04", "Error: Unable to put the application with an appId of \"" + applicationId.ToString() + "\" into the folder named \"" + folderName + ".\" in ConfigMgr");
						return SccmReturnCodes.Failure;
					}
					this._logger.Log(LogLevelEnum.Info, "SS-PAIAF05", "Moved the application with an appId of \"" + applicationId.ToString() + "\" into the folder named \"" + folderName + "\" in ConfigMgr");
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-PAIAF06", "Exception encountered while trying to put the application with an appId of \"" + applicationId.ToString() + "\" into the folder named \"" + folderName + ".\"");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-PAIAF06");
				return SccmReturnCodes.Failure;
			}
			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Check to see if a folder exists.
		/// </summary>
		/// <param name="name">Name of the folder</param>
		/// <param name="objectType">Folder type e.g. "Package" or "Driver Package"</param>
		/// <param name="credentials">Server credentials</param>
		public bool DoesTypeRootFolderExists(string name, ObjectContainerType objectType, SccmServerData credentials)
		{
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(credentials);
					// Returns the lookup result directly; an exception is logged and reads as
					// false.
					return smsOperations.DoesTypeRootFolderExist(name, objectType);
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DAFE01", "Exception encountered while trying to determine if folder with the name \"" + name + "\" exists.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DAFE01");
				return false;
			}
		}

		#endregion
		#region Collection Management and methods

		/// <summary>
		/// Create OOB Ready collection
		/// </summary>
		/// <param name="collectionData">Collection data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreateOOBReadyCollection"/>
		public SccmReturnCodes CreateOOBReadyCollection(SccmCollectionData collectionData)
		{
			// Default collection data if not specified
			if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
			{
				// The default name is written back into collectionData before delegating, so the
				// caller sees the name used.
				collectionData.CollectionName = SccmConstants.DefaultOOBReadyCollectionName;
			}

			// All three public creators share CreateOobCollection and differ only in the default
			// name and the collection type passed.
			return CreateOobCollection(collectionData, OobCollectionType.OOBReady);
		}

		/// <summary>
		/// Create OOB Not Ready collection
		/// </summary>
		/// <param name="collectionData">Collection data</param>
		/// <see cref="SccmPrimitives.ISccmService.CreateOOBNotReadyCollection"/>
		public SccmReturnCodes CreateOOBNotReadyCollection(SccmCollectionData collectionData)
		{
			// Default collection data if not specified
			if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
			{
				// Default name for the Not Ready collection, used when the caller leaves the name
				// blank.
				collectionData.CollectionName = SccmConstants.DefaultOOBNotReadyCollectionName;
			}
			return CreateOobCollection(collectionData, OobCollectionType.OOBNotReady);
		}
		/// <summary>
		/// Third creator, for the UnsupportedConfiguration type with its own default name.
		/// </summary>
		public SccmReturnCodes CreateOOBUnsupportedConfigurationCollection(SccmCollectionData collectionData)
		{
			// Default collection data if not specified
			if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
			{
				collectionData.CollectionName = SccmConstants.DefaultOOBUnsupportedConfigurationCollectionName;
			}
			return CreateOobCollection(collectionData, OobCollectionType.OOBUnsupportedConfiguration);
		}
		/// <summary>
		/// Create OOB collection of the given type
		/// </summary>
		/// <param name="collectionData">Collection data</param>
		/// <param name="collectionType">Collection type</param>
		private SccmReturnCodes CreateOobCollection(SccmCollectionData collectionData, OobCollectionType collectionType)
		{
			// Failure unless CreateOOBCollection returns true for a name that did not exist yet.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				// Reached with a blank name only if the chosen default constant is itself blank,
				// because the three public wrappers fill in a default first.
				if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
				{
					throw new Exception("Collection name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// Connects with the credential fields carried on the collection data.
					smsOperations.Connect(collectionData.ServerName, collectionData.ServerUserName, collectionData.ServerPassword);

					// Check if collection already exists
					if (!smsOperations.CollectionExists(collectionData.CollectionName))
					{
						// Create collection
						if (smsOperations.CreateOOBCollection(collectionData, collectionType))
						{
							// Success requires CreateOOBCollection to return true; false is logged
							// as an error and keeps Failure.
							this._logger.Log(LogLevelEnum.Info, "SS-COC01", string.Format("Created a collection with the name \"{0}\"", collectionData.CollectionName));
							returnCode = SccmReturnCodes.Success;
						}
						else
						{
							this._logger.Log(LogLevelEnum.Error, "SS-COC02", string.Format("Failed to created collection with the name \"{0}\"", collectionData.CollectionName));
						}
					}
					else
					{
						// An existing name is Failure here, unlike the folder methods, which treat
						// an existing folder as Success.
						this._logger.Log(LogLevelEnum.Error, "SS-COC03", string.Format("Error: A collection with the name \"{0}\" already exists", collectionData.CollectionName));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-COC04", "Exception encountered while trying to create collection");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-COC04");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Delete collection
		/// </summary>
		/// <param name="collectionData">Collection data</param>
		/// <see cref="SccmPrimitives.ISccmService.DeleteCollection"/>
		public SccmReturnCodes DeleteCollection(SccmCollectionData collectionData)
		{
			// Failure unless the collection existed and the delete call returned without throwing.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				// A blank name throws inside the try and ends in the catch with Failure.
				if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
				{
					throw new Exception("Collection name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(collectionData.ServerName, collectionData.ServerUserName, collectionData.ServerPassword);

					// Check if collection exists
					if (smsOperations.CollectionExists(collectionData.CollectionName))
					{
						// Delete collection
						smsOperations.DeleteCollection(collectionData.CollectionName);
						// DeleteCollection returns nothing to check; reaching this line only means
						// it did not throw.
						this._logger.Log(LogLevelEnum.Info, "SS-DC01", string.Format("Deleted collection with the name \"{0}\"", collectionData.CollectionName));
						returnCode = SccmReturnCodes.Success;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Error, "SS-DC02", string.Format("Collection \"{0}\" does not exist.", collectionData.CollectionName));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DC04", "Exception encountered while trying to delete collection");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DC04");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Check if a collection exists
		/// </summary>
		/// <param name="collectionData">Collection data</param>
		public bool DoesCollectionExist(SccmCollectionData collectionData)
		{
			// false covers "not found", a blank name and any error alike.
			bool exists = false;

			try
			{
				if (string.IsNullOrWhiteSpace(collectionData.CollectionName))
				{
					throw new Exception("Collection name data not specified");
				}

				// Initialize SccmPrimitives
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(collectionData.ServerName, collectionData.ServerUserName, collectionData.ServerPassword);

					// Check if collection exists
					if (smsOperations.CollectionExists(collectionData.CollectionName))
					{
						this._logger.Log(LogLevelEnum.Info, "SS-DCE01", string.Format("Collection \"{0}\" exists", collectionData.CollectionName));
						exists = true;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Info, "SS-DCE02", string.Format("Collection \"{0}\" does not exist", collectionData.CollectionName));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-DCE04", "Exception encountered while trying to check if collection exists");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-DCE04");
				exists = false;
			}

			return exists;
		}

		/// <summary>
		/// Get the objects with names that start with the given substring prefix.
		/// </summary>
		/// <param name="smsCreds">Server credentials</param>
		/// <param name="collectionBaseName">the collection name prefix</param>
		/// <param name="collectionNamesList">List of collections with the given name prefix</param>
		public SccmReturnCodes GetListOfCollectionsByNameStartsWithSubstring(SccmServerData smsCreds, string collectionBaseName, out List<string> collectionNamesList)
		{
			//Initialize out paramater object
			collectionNamesList = new List<string>();
			// A blank prefix returns Failure with an empty list, without connecting.
			if (String.IsNullOrWhiteSpace(collectionBaseName))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOCBNSWS01", "Error: collectionBaseName argument is null or white space.");
				return SccmReturnCodes.Failure;
			}
			try
			{
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					// Unlike the package and task sequence versions, an empty result is not logged
					// separately; it is simply Success.
					collectionNamesList = smsOperations.GetListOfCollectionsByNameStartsWithSubstring(collectionBaseName);
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GLOCBNSWS02", "Exception encountered while trying get a list of collections staring with a base name of \"" + collectionBaseName + "\"");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GLOCBNSWS02");
				return SccmReturnCodes.Failure;
			}
			return SccmReturnCodes.Success;
		}

		/// <summary>
		/// Get the first rule of a specific collection.
		/// </summary>
		/// <param name="smsCreds">Server credentials</param>
		/// <param name="collectionName">Name of the collection</param>
		/// <param name="ruleText">Text of the first rule of the collection</param>
		public SccmReturnCodes GetFirstRuleOfCollection(SccmServerData smsCreds, string collectionName, out string ruleText)
		{
			// Stays empty on every failure path and is set only after both checks pass.
			ruleText = string.Empty;
			try
			{
				if (string.IsNullOrWhiteSpace(collectionName))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GFROC01", "Error: Collection name data not specified");
					// Thrown inside the try, so a blank name is logged twice, here and in the
					// catch, and the method returns Failure.
					throw new ArgumentException("Collection name data not specified");
				}
				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(smsCreds);
					if (!smsOperations.CollectionExists(collectionName))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-GFROC02", "Error: Cannot get the first rule of collection \"" + collectionName + "\" because the collection does not exist");
						return SccmReturnCodes.Failure;
					}
					string firstRuleText = string.Empty;
					// The rule text comes back through an out parameter, and the bool tells
					// whether it was obtained.
					if (!smsOperations.GetFirstRuleOfCollection(collectionName, out firstRuleText))
					{
						this._logger.Log(LogLevelEnum.Error, "SS-GFROC03", "Error: Could not get the first rule of collection \"" + collectionName + "\"");
						return SccmReturnCodes.Failure;
					}
					// Copied to the out parameter only after GetFirstRuleOfCollection reported
					// success.
					ruleText = firstRuleText;
					return SccmReturnCodes.Success;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GFROC04", "Exception encountered while trying to the first rule of a collection");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GFROC04");
				return SccmReturnCodes.Failure;
			}
		}
		#endregion

		#region Hardware Inventory

		/// <summary>
		/// Edit ConfigMgr inventory MOF file
		/// </summary>
		public SccmReturnCodes EditConfigurationMof()
		{
			// Failure unless the resource block was inserted and the file was written back.
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;
			try
			{
				// Get the path of the ConfigMgr MOF file
				string mofFilePath = GetConfigurationMofFilePath();
				// The path helper has already logged why the path is blank, so this returns
				// without another entry.
				if (string.IsNullOrWhiteSpace(mofFilePath))
				{
					return SccmReturnCodes.Failure;
				}
				// Insert the given text after the given inject text found in the file.
				string mofFileText = File.ReadAllText(mofFilePath);
				string injectAfter = SccmConstants.ConfigurationMofInsertAfterText;

				// Only the first occurrence of the marker counts; -1 means the marker is missing
				// and the file is left untouched.
				int injectAfterNdx = mofFileText.IndexOf(injectAfter);
				if (injectAfterNdx == -1)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ECM02", string.Format("Error: Could not find the \"Added extensions\" section in the following ConfigMgr MOF file: {0}", mofFilePath));
					return SccmReturnCodes.Failure;
				}
				// Moves to the character right after the marker. Example: a 20-character marker
				// found at index 100 gives 120.
				injectAfterNdx += injectAfter.Length;

				// We may not need to insert anything if the following text exists.
				string metaText = mofFileText.Substring(injectAfterNdx, SccmConstants.ConfigurationMofCommentText.Length);
				// When the comment text follows the marker directly, the insert point moves past
				// it too: 120 plus a 15-character comment gives 135, so the block lands after the
				// comment.
				if (String.Equals(SccmConstants.ConfigurationMofCommentText, metaText))
				{
					injectAfterNdx += SccmConstants.ConfigurationMofCommentText.Length;
				}

				// Descrialize the embedded resource file to be added to the ConfigMgr MOF file
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The manifest names are copied into a list so that Contains can test the expected
				// resource name.
				var allResources = new List<string>(assembly.GetManifestResourceNames());
				var expectedResource = string.Format(SccmConstants.EmbeddedResourceConfigurationMof);
				// A missing resource logs an error and returns Failure without writing to the
				// file.
				if (allResources.Contains(expectedResource))
				{
					string injectText = string.Empty;
					using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(expectedResource)))
					{
						// Reads the whole embedded block, which is the same text
						// IsConfigurationMofFileUpToDate later compares against.
						injectText = sr.ReadToEnd();
					}

					// Just in case add a line at the end of the text being injected
					injectText += "\r\n";

					// Insert the given text and put it into the file, and close the file
					mofFileText = mofFileText.Insert(injectAfterNdx, injectText);
					// The whole file is rewritten with the combined text. Nothing here looks for
					// an earlier insertion; IsConfigurationMofFileAlreadyUpdated is the check for
					// that, so calling this twice inserts the block twice.
					File.WriteAllText(mofFilePath, mofFileText);

					this._logger.Log(LogLevelEnum.Info, "SS-ECM01", string.Format("Updated the ConfigMgr MOF file: {0}", mofFilePath));
					returnCode = SccmReturnCodes.Success;
				}
				else
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ECM02", string.Format("Error in loading resource file containing lines to be added to the ConfigMgr {0} file", SccmConstants.ConfigurationMofFileName));
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-ECM03", string.Format("Exception encountered while trying to update the ConfigMgr {0} file", SccmConstants.ConfigurationMofFileName));
				this._logger.Log(LogLevelEnum.Error, ex, "SS-ECM03");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}




		/// <summary>
		/// Is the current ConfigMgr MOF file using the modified mof file list.
		/// </summary>
		public bool IsConfigurationMofFileAlreadyUpdated()
		{
			// false covers "not updated", a missing file and any error alike.
			bool success = false;
			try
			{
				// Get the path of the ConfigMgr MOF file
				string mofFilePath = GetConfigurationMofFilePath();
				if (string.IsNullOrWhiteSpace(mofFilePath))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ICMFAU01", "ConfigMgr MOF file cound not be found");
					return false;
				}

				// Search for the existence of a start tag in the text of the ConfigMgr MOF file
				string mofFileText = File.ReadAllText(mofFilePath);
				string modificationStartText = SccmConstants.TorritixModifiedConfigurationMofStartText;
				// Only the start marker is searched for; the end marker is not needed for a true
				// result.
				if (mofFileText.IndexOf(modificationStartText) >= 0)
				{
					this._logger.Log(LogLevelEnum.Info, "SS-ICMFAU02", string.Format("Following ConfigMgr MOF file was previously updated: {0}", mofFilePath));
					success = true;
				}
				else
				{
					this._logger.Log(LogLevelEnum.Info, "SS-ICMFAU03", string.Format("Following ConfigMgr MOF file was not previously updated: {0}", mofFilePath));
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-ICMFAU04", string.Format("Exception encountered while trying to update the ConfigMgr {0} file", SccmConstants.ConfigurationMofFileName));
				this._logger.Log(LogLevelEnum.Error, ex, "SS-ICMFAU04");
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Is the ConfigMgr MOF file up to date relative to the accomponying embedded resource file
		/// </summary>
		/// <param name="isFileUpToDate">bool indicating whether the ConfigMgr MOF is up to date.</param>
		public SccmReturnCodes IsConfigurationMofFileUpToDate(out bool isFileUpToDate)
		{
			// The return code says whether the check could run; the out flag carries the answer
			// and is set true only on the final path.
			isFileUpToDate = false;
			try
			{
				// Get the path of the ConfigMgr MOF file
				string mofFilePath = GetConfigurationMofFilePath();
				if (string.IsNullOrWhiteSpace(mofFilePath))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ICMFUTD01", "ConfigMgr MOF file cound not be found");
					return SccmReturnCodes.Failure;
				}

				string mofFileText = File.ReadAllText(mofFilePath);

				// Search for the existence of a start tag in the text of the ConfigMgr MOF file
				string modificationStartText = SccmConstants.TorritixModifiedConfigurationMofStartText;
				int modificationStartTextIdx = mofFileText.IndexOf(modificationStartText);
				// A file that was never updated counts as a successful check whose answer is "not
				// up to date".
				if (modificationStartTextIdx < 0)
				{
					this._logger.Log(LogLevelEnum.Info, "SS-ICMFUTD02", "Following ConfigMgr MOF file was not previously updated, and therefore is out of date: " + mofFilePath);
					return SccmReturnCodes.Success;
				}

				string modificationEndText = SccmConstants.TorritixModifiedConfigurationMofEndText;
				int modificationEndTextIdx = mofFileText.IndexOf(modificationEndText);
				// A start marker without an end marker is treated as a damaged block and returns
				// Failure.
				if (modificationEndTextIdx < 0)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ICMFUTD03", "Failed to find the end of the 'DCIS Extensions' set of lines in the following ConfigMgr MOF file: " + mofFilePath);
					return SccmReturnCodes.Failure;
				}

				// Get the current text modifications we applied to the ConfigMgr MOF file previously
				int modifyTextSegmentStartIndex = modificationStartTextIdx;
				// The segment spans from the first character of the start marker to the last
				// character of the end marker. Example: start at 500 and a 12-character end marker
				// at 900 give an end of 912 and a length of 412.
				int modifyTextSegmentEndIndex = modificationEndTextIdx + modificationEndText.Length;

				int modifyTextSegmentLength = modifyTextSegmentEndIndex - modifyTextSegmentStartIndex;
				// If the end marker comes before the start marker, the length is negative,
				// Substring throws, and the catch returns Failure.
				string modifiedTextSegment = mofFileText.Substring(modifyTextSegmentStartIndex, modifyTextSegmentLength);

				// Get the standard/shipped textual modifications
				string shippedModificationSegment;
				// Reads the same embedded resource that EditConfigurationMof inserts.
				if (GetConfigurationMofResourceFileText(out shippedModificationSegment) != SccmReturnCodes.Success)
				{
					this._logger.Log(LogLevelEnum.Error, "SS-ICMFUTD04", "Error: Unable to get the text out of the embedded configuration mof resource file");
					return SccmReturnCodes.Failure;
				}

				// Compare the two text segments, ignoring the whitespaces
				if (!AreStringsEqual(modifiedTextSegment, shippedModificationSegment))
				{
					// The resource text is compared as a whole, so it has to contain both markers
					// for an unchanged file to match. Whitespace differences alone never make the
					// file out of date.
					this._logger.Log(LogLevelEnum.Info, "SS-ICMFUTD05", "Following ConfigMgr MOF file was previously updated, but is out-of-date: " + mofFilePath);
					return SccmReturnCodes.Success;
				}

				this._logger.Log(LogLevelEnum.Info, "SS-ICMFUTD06", "Following ConfigMgr MOF file is up to date: " + mofFilePath);
				// Reached only when the stored block and the resource text match once whitespace
				// is ignored.
				isFileUpToDate = true;
				return SccmReturnCodes.Success;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-ICMFUTD07", "Exception encountered while trying to determine if theconfiguration mof file is up to date or not");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-ICMFUTD07");
				return SccmReturnCodes.Failure;
			}
		}

		/// <summary>
		/// Removes every whitespace run (spaces, tabs, line breaks) from both strings, then
		/// compares the rest ordinally and case-sensitively. Example: "a b\r\n c" equals "abc", but
		/// "ABC" does not.
		/// </summary>
		private static bool AreStringsEqual(string text1, string text2)
		{
			// Ignore whitespaces no matter how many in either string
			text1 = Regex.Replace(text1, @"\s+", "");
			text2 = Regex.Replace(text2, @"\s+", "");
			// string.Equals here is ordinal, so culture settings do not affect the result.
			return text1.Equals(text2);
		}


		/// <summary>
		/// Get path of ConfigMgr inventory MOF file
		/// </summary>
		private string GetConfigurationMofFilePath()
		{
			// A blank return is the only failure signal callers get; the reason is logged inside
			// this method.
			string configMgrMofFilePath = string.Empty;
			try
			{
				// Reads the local machine's registry under HKLM.
				RegistryHelper registryHelper = new RegistryHelper();
		
				// Get the install dir of ConfigMgr from registry
				string configMgrInstallDir = registryHelper.GetStringFromRegistryOrDefault(
					"HKLM\\Software\\Microsoft\\SMS\\Setup",
					"Installation Directory",
					string.Empty
				);

				// A missing or blank registry value means ConfigMgr's install directory is
				// unknown, so an empty path is returned.
				if (string.IsNullOrWhiteSpace(configMgrInstallDir))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GCMFP01", string.Format("Error: Unable to get the installation directory of SMS/ConfigMgr from the registry. Tried reading the \"{0}\" registry value from the \"{1}\" registry key", "Installation Directory", "HKLM\\Software\\Microsoft\\SMS\\Setup"));
					return string.Empty;
				}

				// Form the path of the MOF file
				configMgrMofFilePath = Path.Combine(configMgrInstallDir, "inboxes\\clifiles.src\\hinv",
					SccmConstants.ConfigurationMofFileName);
				// Example: install directory D:\CM gives D:\CM\inboxes\clifiles.src\hinv followed
				// by the file name from SccmConstants.
				if (!File.Exists(configMgrMofFilePath))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GCMFP02", string.Format("Error: Following file does not exist: {0}", configMgrMofFilePath));
					// A missing file is reported as a blank path, so callers cannot tell it apart
					// from a missing registry value.
					configMgrMofFilePath = string.Empty;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GCMFP03", string.Format("Exception encountered while trying to get the folder location of the ConfigMgr {0} file", SccmConstants.ConfigurationMofFileName));
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GCMFP03");
				configMgrMofFilePath = string.Empty;
			}

			return configMgrMofFilePath;
		}

		/// <summary>
		/// Get path of remote ConfigMgr inventory MOF file
		/// </summary>
		private string GetConfigurationMofFileRemotePath()
		{
			// Any exception from the two helpers is logged here and turned into an empty string.
			try
			{
				// A blank install directory short-circuits inside GetRemoteConfigMgrMofFilePath,
				// so an empty path comes back without a file check.
				string configMgrMofFilePath = GetRemoteConfigMgrMofFilePath(GetRemoteConfigMgrInstallDirectory());

				return !String.IsNullOrWhiteSpace(configMgrMofFilePath) ? configMgrMofFilePath : string.Empty;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GCMFRP03", "Exception encountered while trying to get the folder location of the ConfigMgr " + SccmConstants.ConfigurationMofFileName + " file.");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GCMFRP03");
				return string.Empty;
			}
		}

		/// <summary>
		/// Get the install directory of ConfigMgr from registry
		/// </summary>
		private string GetRemoteConfigMgrInstallDirectory()
		{
			// Builds the same registry key and value name as the local lookup, but reads them
			// through the remote-registry call.
			RegistryHelper connection = new RegistryHelper();
			string regKey = @"HKLM\Software\Microsoft\SMS\Setup";
			string regValueName = "Installation Directory";
			// remoteSystem is passed as an empty string; how RegistryHelper treats that decides
			// which machine's registry is read.
			string remoteSystem = String.Empty;

			string stringFromRegistryOrDefault = connection.GetStringFromRemoteRegistryOrDefault(
				regKey,
				regValueName,
				string.Empty,
				remoteSystem
			);

			// Any non-blank value is returned as found, with no check that the directory exists.
			if (!string.IsNullOrWhiteSpace(stringFromRegistryOrDefault))
			{
				return stringFromRegistryOrDefault;
			}
			
			this._logger.Log(LogLevelEnum.Error, "SS-GCMFRP01", "Error: Unable to get the installation directory of remote ConfigMgr from registry\nTried reading the \"" + regKey + "\" registry value from the \"" + regValueName + "\"");
			return string.Empty;
		}

		/// <summary>
		/// Get path of remote ConfigMgr inventory MOF file
		/// </summary>
		private string GetRemoteConfigMgrMofFilePath(string configMgrInstallDir)
		{
			// A blank directory returns empty at once, without logging.
			if (string.IsNullOrWhiteSpace(configMgrInstallDir))
			{
				return string.Empty;
			}

			// Form the path of the MOF file
			string configMgrMofFilePath = System.IO.Path.Combine(configMgrInstallDir, "inboxes\\clifiles.src\\hinv", SccmConstants.ConfigurationMofFileName);

			// File.Exists checks the combined path as seen from the machine running this code.
			if (!File.Exists(configMgrMofFilePath))
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GCMFRP02", "Error: Following file does not exist " + configMgrMofFilePath);
				return string.Empty;
			}

			return configMgrMofFilePath;
		}

		/// <summary>
		/// Get the text from the embedded inventory resource file containing MOF text to add.
		/// </summary>
		private SccmReturnCodes GetConfigurationMofResourceFileText(out string text)
		{
			// Stays empty unless the resource is read in full.
			text = string.Empty;

			try
			{
				// Descrialize the embedded resource file to be added to the ConfigMgr MOF file
				Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				String[] allResources = assembly.GetManifestResourceNames();
				string expectedResource = string.Format(SccmConstants.EmbeddedResourceConfigurationMof);
				// A missing resource is logged, but the method goes on. GetManifestResourceStream
				// then returns null, the StreamReader constructor throws, and the catch returns
				// Failure.
				if (!allResources.Contains(expectedResource))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GCMRFT01", "Error in loading resource file containing lines to potentially be added to the ConfigMgr " + SccmConstants.ConfigurationMofFileName + " file");
				}

				// Reads the whole resource, which callers compare with the file segment.
				using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(expectedResource)))
				{
					text = sr.ReadToEnd();
				}
				return SccmReturnCodes.Success;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GCMRFT02", "Exception encountered while trying to get the text out of the embedded configuration mof resource file");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GCMRFT02");
				return SccmReturnCodes.Failure;
			}
		}

		/// <summary>
		/// Undo changes made to ConfigMgr inventory MOF file
		/// </summary>
		public SccmReturnCodes UndoConfigurationMof()
		{
			SccmReturnCodes returnCode = SccmReturnCodes.Failure;

			try
			{
				string mofFilePath = GetConfigurationMofFilePath();
				// A blank path from the helper makes ReadAllText throw, so the catch returns
				// Failure and the file is not written.
				string mofFileText = File.ReadAllText(mofFilePath);

				string modificationStartText = SccmConstants.TorritixModifiedConfigurationMofStartText;
				string modificationEndText = SccmConstants.TorritixModifiedConfigurationMofEndText;

				// Remove the text between the start tag and end tag
				string regex = modificationStartText + "(.*?)" + modificationEndText + "\r\n";
				// The two marker constants are placed into the pattern as regex text. Singleline
				// lets "." cross line breaks, and the lazy (.*?) stops at the first end marker
				// after each start marker. A block is removed only when CRLF directly follows its
				// end marker, and every such block in the file goes.
				string removedText = Regex.Replace(mofFileText, regex, "", RegexOptions.Singleline | RegexOptions.Compiled);

				// Put the modified text back into the MOF file
				File.WriteAllText(mofFilePath, removedText);
				

				// A file that contains no block is rewritten unchanged and still returns Success.
				returnCode = SccmReturnCodes.Success;
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-UCM01", "Exception encountered while trying to undo changes to the ConfigMgr MOF file");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-UCM01");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Get the hardware inventory class name (its Class_ID qualifier) from a MOF file.
		/// If "mofFile" is null or empty, the embedded import MOF resource is used.
		/// </summary>
		/// <param name="mofFile">Path of the MOF file</param>
		/// <param name="className">Class name found in the MOF file</param>
		public SccmReturnCodes GetHWInventoryClassNameFromMofFile(string mofFile, out string className)
		{
			// Success only when a non-blank class name was extracted; it is set explicitly in both
			// branches below.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;
			string fileContent = string.Empty;
			className = string.Empty;
			try
			{
				//if provided mofFile is null or empty then use sample file.
				if (string.IsNullOrEmpty(mofFile))
				{
					// A null or empty path reads the embedded import MOF resource instead of a
					// file.
					fileContent = GetEmbededHWInventoryMofFileString();
				}
				else
				{
					// GetStringOutOfFile returns empty on read errors, which shows up below as a
					// missing class name and Failure.
					fileContent = GetStringOutOfFile(mofFile);
				}

				//Get the class name if it is not empty
				className = GetHWInventoryClassIDFromMofFileString(fileContent);
				// A blank result means no Class_ID qualifier was found in the text.
				if (!string.IsNullOrWhiteSpace(className))
				{
					this._logger.Log(LogLevelEnum.Info, "SS-GHICNFMF01", $"Successfully retrieved class name from MOF file. Class name is: {className}");
					returnCode = SccmReturnCodes.Success;
				}
				else
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GHICNFMF02", "Failed to retrieve class name from MOF file");
					returnCode = SccmReturnCodes.Failure;
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GHICNFMF03", "Exception encountered while trying retrieve hardware inventory class name from MOF file");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-GHICNFMF03");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		/// <summary>
		/// Import HW Inventory Class
		/// </summary>
		/// <param name="mofFileData">Mof file which has content of hardware inventory class, site code and server credentials</param>
		/// <returns></returns>
		public SccmReturnCodes ImportHWInventoryClass(MofFileData mofFileData)
		{
			// Starts as Success, and each branch below sets it explicitly.
			SccmReturnCodes success = SccmReturnCodes.Success;
			string fileContent = string.Empty;
			string classId = string.Empty;

			try
			{
				//if provided mofFile is null or empty then use sample file.
				if (string.IsNullOrEmpty(mofFileData.MofFile))
				{
					// A null or empty MofFile means the embedded import MOF is used.
					fileContent = GetEmbededHWInventoryMofFileString();
				}
				else
				{
					// Here MofFile is a path, read as text; the two-argument overload treats it as
					// MOF text instead.
					fileContent = GetStringOutOfFile(mofFileData.MofFile);
				}

				//Get the class name if it is not empty
				classId = GetHWInventoryClassIDFromMofFileString(fileContent);

				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// Connects with the credential fields carried on mofFileData.
					smsOperations.Connect(mofFileData.ServerName, mofFileData.ServerUserName, mofFileData.ServerPassword);

					//Check if class already exists
					if (smsOperations.IsHWInventoryClassExists(classId))
					{
						// Existence only changes the log message; the import below runs either
						// way.
						this._logger.Log(LogLevelEnum.Info, "SS-AMF01", $"MOF file was previously imported. Importing again and effectively replacing with a new version");
					}
					// The private overload uses mofFileData.SiteCode and its own WMI access. It
					// throws for blank content or a blank site code, and those throws reach this
					// method's catch.
					if (ImportHWInventoryClass(fileContent, mofFileData.SiteCode))
					{
						this._logger.Log(LogLevelEnum.Info, "SS-AMF02", $"Successfully imported mof file");
						success = SccmReturnCodes.Success;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Error, "SS-AMF03", "Failed to import mof file");
						success = SccmReturnCodes.Failure;
					}
				}
			}
			catch (Exception ex)
			{
				// Only the exception message is logged here, not the exception object.
				this._logger.Log(LogLevelEnum.Error, "SS-AMF04", $"An Exception encountered while trying to import the mof file : {ex.Message} ");
				success = SccmReturnCodes.Failure;
			}

			return success;
		}

		/// <summary>
		/// RemoveHWInventoryClass
		/// </summary>
		/// <param name="mofFileData">Mof file which has content of hardware inventory class, and server credentials</param>
		/// <returns></returns>
		public SccmReturnCodes RemoveHWInventoryClass(MofFileData mofFileData)
		{
			// Starts as Success, and the not-found branch leaves it so; only the catch sets
			// Failure.
			SccmReturnCodes returnCode = SccmReturnCodes.Success;
			string fileContent = string.Empty;
			string classId = string.Empty;

			try
			{
				//if provided mofFile is null or empty then use sample file.
				if (string.IsNullOrEmpty(mofFileData.MofFile))
				{
					fileContent = GetEmbededHWInventoryMofFileString();
				}
				else
				{
					fileContent = GetStringOutOfFile(mofFileData.MofFile);
				}

				//Get the class name if it is not empty
				classId = GetHWInventoryClassIDFromMofFileString(fileContent);

				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(mofFileData.ServerName, mofFileData.ServerUserName, mofFileData.ServerPassword);

					//Check if class already exists
					if (smsOperations.IsHWInventoryClassExists(classId))
					{

						// The class is identified by the Class_ID value extracted from the MOF
						// text, not by its file name.
						smsOperations.RemoveHardwareInventoryClass(classId);

						returnCode = SccmReturnCodes.Success;
						this._logger.Log(LogLevelEnum.Error, "SS-RMF01", string.Format("Successfully deleted hardware inventory class.", classId));
					}
					else
					{
						// A missing class is logged but still returns Success, because returnCode
						// was initialised to it.
						this._logger.Log(LogLevelEnum.Error, "SS-RMF02", string.Format("Hardware inventory class does not exist.", classId));
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-AMF04", $"An Exception encountered while trying to remove the hardware inventory class : {ex.Message} ");
				returnCode = SccmReturnCodes.Failure;
			}

			return returnCode;
		}

		private string GetEmbededHWInventoryMofFileString()
		{
			// Empty on every failure path; callers see only the empty string.
			string sampleFileContents = string.Empty;

			try
			{
				Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				var allResources = new List<string>(assembly.GetManifestResourceNames());

				string expectedResource = string.Format(SccmConstants.EmbeddedResourceConfigMgrImportMof);
				// This tests the resource-name constant itself; a blank name returns empty.
				if (string.IsNullOrWhiteSpace(expectedResource))
				{
					this._logger.Log(LogLevelEnum.Error, "SS-GMOFI01", $"Unable to get the mof file : {SccmConstants.EmbeddedResourceConfigMgrImportMof}");
					return string.Empty;
				}

				// A name missing from the manifest falls through and returns the empty string
				// without a log entry.
				if (allResources.Contains(expectedResource))
				{
					using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(expectedResource)))
					{
						sampleFileContents = sr.ReadToEnd();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged by message only and also yield an empty string.
				this._logger.Log(LogLevelEnum.Error, "SS-GMOFI02", $"An exception occurred : {ex.Message}");
			}

			return sampleFileContents;
		}

		/// <summary>
		/// Reads the whole file as text. Any I/O error is logged by message, and an empty string is
		/// returned instead of an exception.
		/// </summary>
		private string GetStringOutOfFile(string mofileFile) 
		{
			//read the file content and pass the whole content as buffer
			string fileContents = string.Empty;

			try
			{
				// The StreamReader is closed by the using block even when ReadToEnd throws.
				using (StreamReader sr1 = new StreamReader(mofileFile))
				{
					fileContents = sr1.ReadToEnd();
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-GSOFI01", $"An exception occurred : {ex.Message}");
			}

			return fileContents;
		}

		/// <summary>
		/// Import HW Inventory Class
		/// </summary>
		/// <param name="mofFileStringToImport">Mof file content which has the hardware inventory class</param>
		/// <param name="sitecode">Config Mgr site code</param>
		/// <returns></returns>
		private bool ImportHWInventoryClass(string mofFileStringToImport, string sitecode)
		{
			// false unless the WMI method ran and returned status zero.
			bool importSuccess = false;

			// These throws sit outside the try below, so they reach the caller's catch instead of
			// returning false.
			if (string.IsNullOrWhiteSpace(mofFileStringToImport))
			{
				throw new Exception("mofFileToImport is missing");
			}

			// The site code is needed to build the WMI namespace.
			if (string.IsNullOrWhiteSpace(sitecode))
			{
				throw new Exception("sitecode is missing");
			}

			try
			{
				// The scope is root\sms\site_<code> with no server part, so WMI resolves it on the
				// machine running this code; the caller's SmsOperations connection is not
				// involved. Example: site code P01 gives root\sms\site_P01.
				ManagementClass managementClassInventoryReport = new ManagementClass(string.Format(SMS_SITE_PATH, sitecode), SMS_INVENTORY_REPORT, null);

				// In-parameters object for ImportInventoryReport, filled by name on the lines that
				// follow.
				ManagementBaseObject parameters = managementClassInventoryReport.GetMethodParameters(IMPORT_INVENTORY_REPORT);

				parameters[INVENTORY_REPORT_ID] = HARDWARE_INVENTORY_REPORT_ID;
				parameters[IMPORT_TYPE] = 3u;
				// The whole MOF text goes in as a single buffer.
				parameters[MOF_BUFFER] = mofFileStringToImport;

				// Synchronous call; the out-parameters come back as a ManagementBaseObject.
				ManagementBaseObject mboResult = managementClassInventoryReport.InvokeMethod(IMPORT_INVENTORY_REPORT, parameters, null);

				// StatusCode is cast to uint. An exception from this cast is not a
				// ManagementException, so it leaves this method and reaches the public caller's
				// catch.
				uint retVal = (uint)mboResult[STATUS_CODE];

				// Zero is success; any other status is logged with its number and gives false.
				if (retVal == 0)
				{
					importSuccess = true;
					this._logger.Log(LogLevelEnum.Info, "SS-IMF01", "Successfully imported hardware inventory class ");
				}
				else
				{
					this._logger.Log(LogLevelEnum.Error, "SS-IMF02", $"Failed to import hardware inventory class: {retVal}");
				}
			}
			catch (ManagementException ex)
			{
				// WMI failures give false instead of propagating.
				this._logger.Log(LogLevelEnum.Error, "SS - IMF03", $"An exception occurred while importing the hardware inventory class : {ex.Message}");
			}

			return importSuccess;
		}

		/// <summary>
		/// Get hw inventory class from mof file content
		/// </summary>
		/// <param name="mofFileString">Mof file content which has hardware inventory class</param>
		/// <returns></returns>
		private string GetHWInventoryClassIDFromMofFileString(string mofFileString)
		{
			// Matches Class_ID("...") with a lazy body, so the match stops at the first
			// quote-parenthesis pair, and only the first qualifier in the text is used.
			Regex regExpression = new Regex("Class_ID\\(\\\".*?\\\"\\)");

			var match = regExpression.Match(mofFileString);

			if (!match.Success)
			{
				// No qualifier gives an empty ID. GetHWInventoryClassNameFromMofFile reports that
				// as Failure, while the import and remove paths pass the empty ID on to the
				// existence check.
				return string.Empty;
			}

			// The matched text always has the shape Class_ID("value"), which the two index helpers
			// rely on.
			string classIdQualifier = match.Value;

			// Example: for Class_ID("ABC") the start is 8 + 2 = 10 and the end is 13, giving
			// length 3 and the result ABC.
			int classIDValueStartIndex = GetClassIdValueStartIndex(classIdQualifier);

			int classIDValueEndIndex = GetClassIdValueEndIndex(classIdQualifier);

			int classIDValueLength = classIDValueEndIndex - classIDValueStartIndex;

			// An empty qualifier, Class_ID(""), gives start and end both at 10, length 0 and an
			// empty result.
			return classIdQualifier.Substring(classIDValueStartIndex, classIDValueLength);
		}

		/// <summary>
		/// Index of the closing quote-parenthesis inside the matched text; the regex guarantees it
		/// is present.
		/// </summary>
		private int GetClassIdValueEndIndex(string classIdQualifier)
		{
			string s = "\")";
			return classIdQualifier.IndexOf(s);
		}

		/// <summary>
		/// Index just after the opening parenthesis-quote pair, which is where the value begins.
		/// </summary>
		private int GetClassIdValueStartIndex(string classIdQualifier)
		{
			string s = "(\"";
			return classIdQualifier.IndexOf(s) + s.Length;
		}

		/// <summary>
		/// Check if hardware inventory class exists in site.
		/// </summary>
		/// <param name="mofFileData">Mof file which has content of hardware inventory class, and server credentials</param>
		/// <returns></returns>
		public bool DoesHWInventoryClassInMofExists(MofFileData mofFileData)
		{
			// false covers "not found" and every error alike.
			bool classExists = false;
			string classId = string.Empty;
			string fileContent = string.Empty;

			try
			{
				//if provided mofFile is null or empty then use sample file.
				if (string.IsNullOrEmpty(mofFileData.MofFile))
				{
					fileContent = GetEmbededHWInventoryMofFileString();
				}
				else
				{
					fileContent = GetStringOutOfFile(mofFileData.MofFile);
				}

				//Get the class name if it is not empty
				classId = GetHWInventoryClassIDFromMofFileString(fileContent);

				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					smsOperations.Connect(mofFileData.ServerName, mofFileData.ServerUserName, mofFileData.ServerPassword);

					//Check if class already exists
					if (smsOperations.IsHWInventoryClassExists(classId))
					{
						// Set only when the class ID extracted from the MOF text exists on the
						// site.
						classExists = true;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged with the exception and read as false.
				this._logger.Log(LogLevelEnum.Error, "SS-IHI01", "Exception encountered while trying to check if HWInventory Class exists");
				this._logger.Log(LogLevelEnum.Error, ex, "SS-IHI01");
				classExists = false;
			}

			return classExists;
		}

		/// <summary>
		/// Import HW Inventory Class
		/// </summary>
		/// <param name="mofFileData">Mof content which has the hardware inventory class, site code and server credentials</param>
		/// <param name="siteCode">Config Mgr site code</param>
		/// <returns></returns>
		public SccmReturnCodes ImportHWInventoryClass(MofFileData mofFileData, string siteCode)
		{
			// Starts as Success, and each branch sets it explicitly.
			SccmReturnCodes success = SccmReturnCodes.Success;
			string fileContent = string.Empty;
			string classId = string.Empty;

			try
			{
				//if provided mofFile is null or empty then use sample file.
				if (string.IsNullOrEmpty(mofFileData.MofFile))
				{
					fileContent = GetEmbededHWInventoryMofFileString();
				}
				else
				{
					// Here MofFile is used as the MOF text itself, not read from disk as in the
					// one-argument overload.
					fileContent = mofFileData.MofFile;
				}

				using (SmsOperations smsOperations = new SmsOperations(this._logger))
				{
					// The connection opened here is not passed to the import below. A blank
					// siteCode argument falls back to mofFileData.SiteCode, and this overload
					// makes no existence check.
					smsOperations.Connect(mofFileData.ServerName, mofFileData.ServerUserName, mofFileData.ServerPassword);

					//Create hw inventory class.
					if (ImportHWInventoryClass(fileContent, string.IsNullOrWhiteSpace(siteCode) ? mofFileData.SiteCode : siteCode))
					{
						this._logger.Log(LogLevelEnum.Info, "SS-IMC01", $"Successfully imported mof file");
						success = SccmReturnCodes.Success;
					}
					else
					{
						this._logger.Log(LogLevelEnum.Error, "SS-IMC02", "Failed to import mof file");
						success = SccmReturnCodes.Failure;
					}
				}
			}
			catch (Exception ex)
			{
				this._logger.Log(LogLevelEnum.Error, "SS-IMC03", $"An Exception encountered while trying to import the mof file : {ex.Message} ");
				success = SccmReturnCodes.Failure;
			}

			return success;
		}
		#endregion


        #region EMA Unconfigure

        /// <summary>
        /// Create Unconfigure task sequence.
        /// </summary>
        /// <param name="taskSequenceData">Unconfigure task sequence data</param>
        /// <see cref="SccmPrimitives.ISccmService.CreateEMAUnconfigureTaskSequence"/>
        public SccmReturnCodes CreateUnconfigureTaskSequence(SccmUnconfigureTaskSequenceData taskSequenceData)
        {
            // Starts as Success; an early return or the catch replaces it with Failure.
            SccmReturnCodes returnCode = SccmReturnCodes.Success;

            try
            {
                // Default task sequence data if not specified
                if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceName))
                {
                    this._logger.Log(LogLevelEnum.Info, "SS-CUTS01", "Warning: A task sequence name is null.");
                    // The default is the Unconfigure name constant, written back into
                    // taskSequenceData.
                    taskSequenceData.TaskSequenceName = SccmConstants.DefaultUnconfigureTaskSequenceName;
                }
                
                if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceDescription))
                {
                    this._logger.Log(LogLevelEnum.Info, "SS-CUTS02", "Warning: A task sequence description is null.");
                    taskSequenceData.TaskSequenceDescription = string.Empty;
                }

                // Initialize SccmPrimitives
                using (SmsOperations smsOperations = new SmsOperations(this._logger))
                {
                    smsOperations.Connect(taskSequenceData.ServerName, taskSequenceData.ServerUserName, taskSequenceData.ServerPassword);

                    // Check if the task sequence already exists
                    if (smsOperations.TaskSequenceExists(taskSequenceData.TaskSequenceName, PackageType.TaskSequence))
                    {
                        // An existing name stops the method before the template is loaded.
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS03", "Error: A task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\" already exists");
                        return SccmReturnCodes.Failure;
                    }

                    // Grab xml from embedded resources
                    XmlDocument taskSequenceXml = GetXmlForTaskSequenceType(TaskSequenceType.Unconfiguration);

                    // Fetch a package with the given name and assign it to the task sequence
                    string packageId = smsOperations.GetFirstPackageID(taskSequenceData.PackageName, PackageType.Package);
                    // Without a package ID the template's package references stay unfilled, so the
                    // method fails here.
                    if (string.IsNullOrWhiteSpace(packageId))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS04", "Error: Unable to find a package with the name \"" + taskSequenceData.PackageName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    // Same package ID, name and description steps as the Configure flow, in the
                    // same order.
                    if (!ReplacePackageIDTokensInXML(taskSequenceXml, packageId))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS05", "Error: Unable to associate package with the name \"" + taskSequenceData.PackageName + "\" with the task sequence of the name \"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    if (!ReplaceTaskSequenceNameTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceName))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS06", "Error: Unabled to update name token for task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    if (!ReplaceTaskSequenceDescriptionTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceDescription))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS07", "Error: Unabled to replace description for task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }


                    // This variant also fills the Unconfigure command line with server, user and
                    // password; CreateEMAUnConfigureTaskSequence skips this step.
                    if (!ReplaceUnconfigureACUStepCommandLineTokensInXML(taskSequenceXml, taskSequenceData))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CUTS08", "Error: Unabled to update tokens for task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }
                    
                    // Create task sequence using xml
                    smsOperations.CreateTaskSequenceFromXml(taskSequenceXml);
                    // Logged only after CreateTaskSequenceFromXml returned; a throw from it skips
                    // this line and leads to Failure.
                    this._logger.Log(LogLevelEnum.Info, "SS-CUTS09", String.Format("Created task sequence with the name \"{0}\"", taskSequenceData.TaskSequenceName));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(LogLevelEnum.Error, "SS-CUTS10", "Exception encountered while trying to create Unconfigure task sequence");
                this._logger.Log(LogLevelEnum.Error, ex, "SS-CUTS11");
                returnCode = SccmReturnCodes.Failure;
            }

            return returnCode;
        }


        /// <summary>
        /// Create EMA Unconfigure task sequence.
        /// </summary>
        /// <param name="taskSequenceData">Unconfigure task sequence data</param>
        /// <see cref="SccmPrimitives.ISccmService.CreateConfigureTaskSequence"/>
        public SccmReturnCodes CreateEMAUnConfigureTaskSequence(SccmUnconfigureTaskSequenceData taskSequenceData)
        {
            // Same sequence as CreateUnconfigureTaskSequence, but with the EMAUnconfiguration
            // template and no command-line step. The RCS address and WMI fields of
            // taskSequenceData are not used.
            SccmReturnCodes returnCode = SccmReturnCodes.Success;

            try
            {
                // Default task sequence data if not specified
                if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceName))
                {
                    this._logger.Log(LogLevelEnum.Info, "SS-CCTS01", "Warning: The task sequence name is null.");
                    taskSequenceData.TaskSequenceName = SccmConstants.DefaultUnconfigureTaskSequenceName;
                }

                if (string.IsNullOrWhiteSpace(taskSequenceData.TaskSequenceDescription))
                {
                    this._logger.Log(LogLevelEnum.Info, "SS-CCTS02", "Warning: The task sequence description is null.");
                    taskSequenceData.TaskSequenceDescription = string.Empty;
                }

                // Initialize SccmPrimitives
                using (SmsOperations smsOperations = new SmsOperations(this._logger))
                {
                    smsOperations.Connect(taskSequenceData.ServerName, taskSequenceData.ServerUserName, taskSequenceData.ServerPassword);

                    // Check if the task sequence already exists
                    if (smsOperations.TaskSequenceExists(taskSequenceData.TaskSequenceName, PackageType.TaskSequence))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CCTS03", "Error: A task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\" already exists");
                        return SccmReturnCodes.Failure;
                    }

                    // Grab xml from embedded resources
                    XmlDocument taskSequenceXml = GetXmlForTaskSequenceType(TaskSequenceType.EMAUnconfiguration);

                    // Fetch a package with the given name and assign it to the task sequence
                    string packageId = smsOperations.GetFirstPackageID(taskSequenceData.PackageName, PackageType.Package);
                    if (string.IsNullOrWhiteSpace(packageId))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CCTS04", "Error: Unable to find a package with the name \"" + taskSequenceData.PackageName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    // The EMAUnconfiguration template must contain a PackageID variable with the
                    // placeholder, or Failure is returned.
                    if (!ReplacePackageIDTokensInXML(taskSequenceXml, packageId))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CCTS05", "Error: Unable to associate package with the name \"" + taskSequenceData.PackageName + "\" with the task sequence of the name \"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    if (!ReplaceTaskSequenceNameTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceName))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CCTS06", "Error: Unable to update task sequence name for name\"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }

                    if (!ReplaceTaskSequenceDescriptionTokenInXML(taskSequenceXml, taskSequenceData.TaskSequenceDescription))
                    {
                        this._logger.Log(LogLevelEnum.Error, "SS-CCTS07", "Error: Unable to update task sequence description for name\"" + taskSequenceData.TaskSequenceName + "\"");
                        return SccmReturnCodes.Failure;
                    }
                    
                    // Create task sequence using xml
                    smsOperations.CreateTaskSequenceFromXml(taskSequenceXml);
                    // Reached only when every substitution succeeded and the task sequence was
                    // created without an exception.
                    this._logger.Log(LogLevelEnum.Info, "SS-CCTS10", "Created task sequence with the name \"" + taskSequenceData.TaskSequenceName + "\"");
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(LogLevelEnum.Error, "SS-CCTS11", "Exception encountered while trying to create Configure task sequence");
                this._logger.Log(LogLevelEnum.Error, ex, "SS-CCTS12");
                returnCode = SccmReturnCodes.Failure;
            }

            return returnCode;
        }
        #endregion
    }
}
