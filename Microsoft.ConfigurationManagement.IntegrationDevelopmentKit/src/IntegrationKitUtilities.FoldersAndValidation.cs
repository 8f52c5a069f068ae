namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit{using System;using System.Collections.Generic;using System.Text.RegularExpressions;using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;using Torritix.CommonFramework.Logging;

public partial class IntegrationKitUtilities
{
/// <summary>
/// Get the IDs of all boot images containing the driver specified
/// </summary>
/// <remarks>Uses a WMI Query</remarks>
/// <param name="connection">The WMI connection object</param>
/// <param name="driverId">The driver object to find a match for</param>
/// <returns>A list of the Boot Image IDs containing the driver</returns>
public static List<string> GetBootImagesContainingDriver(WqlConnectionManager connection,int driverId)
{
	ArgumentNotNull(connection,"connection");
	// Driver IDs start at 1, so a zero or negative ID is rejected before any query runs.
	ArgumentGreaterThanZero(driverId,"driverId");
	List<string> returnValue=new List<string>();
	// driverId is an int checked to be above zero, so it can be appended to the query without
	// quoting.
	string bootimagepackagedriverid="Select * FROM SMS_BootImagePackage_DriverRef where CI_ID = "+driverId.ToString();
	IResultObject driverpackagesdriver=null;
	try
	{
		driverpackagesdriver=ExecuteNullableQuery(connection,bootimagepackagedriverid);
	}
	catch
	{
		Log.Write(LogLevelEnum.Error, "IKU-GBICD1", "Select * FROM SMS_BootImagePackage_DriverRef where CI_ID = " + driverId.ToString()+"' caused an exception");
		return null;
	}
	if (driverpackagesdriver==null)
	{
		Log.Write(LogLevelEnum.Error, "IKU-GBICD2", "Select * FROM SMS_BootImagePackage_DriverRef where CI_ID = " + driverId.ToString() + "' failed to get an object");
		return null;
	}
	string result=string.Empty;
	// When no rows match, an empty list is returned. A null return means the query failed.
	if (GetNumberOfChildObjects(driverpackagesdriver)>0)
	{
		foreach (IResultObject imagepackage in driverpackagesdriver)
		{
			result=GetROStringProperty(imagepackage,"PkgID");
			// Rows without a PkgID are skipped rather than added as empty entries.
			if (!String.IsNullOrEmpty(result))
			{
				returnValue.Add(result);
				Log.Write(LogLevelEnum.Info, "IKU-GBICD3", "Added PackageID '" + result + "' to the list");
			}
		}
	}
	return returnValue;
} // GetBootImagesContainingDriver

/// <summary>
/// Create a new folder (if needed) in the SCCM console
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="folderName">Name of the new folder</param>
/// <param name="objectType">Type of folder</param>
/// <param name="parentFolderID">ID of the parent folder (0 or less means no parent)</param>
/// <param name="searchXML">XML string containing folder search properties</param>
/// <returns>An IResultObject that represents the folder that was created or already existed, or null on failure</returns>
public static IResultObject CreateConsoleFolder(WqlConnectionManager connection, string folderName, ContainerItemType objectType, int parentFolderID, string searchXML)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(folderName)) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "folderName"); }
	if (objectType < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectType"); }

	try
	{
		// Get the root folder name by ID
		string rootFolderName = String.Empty;
		// If the parent name cannot be read, rootFolderName becomes null. The existence check then
		// searches only top-level folders, while the new folder is still created under
		// parentFolderID.
		if (parentFolderID > 0) { rootFolderName = GetConsoleFolderName(connection, parentFolderID); }

		// Check if the folder already exists
		IResultObject existingFolder = null;
		Log.Write(LogLevelEnum.Info, "IKU-CCF01", "CreateConsoleFolder: Getting folder by name: '" + folderName + "'");
		// Looking the folder up first keeps repeated calls from creating duplicate folders with
		// the same name, type and parent.
		existingFolder = GetFolderByName(connection, folderName, objectType, rootFolderName);
		if (existingFolder!=null)
		{
			// Return the already existing folder
			Log.Write(LogLevelEnum.Info, "IKU-CCF02", "CreateConsoleFolder: Folder already exists. Returning existing object.");
			return existingFolder;
		} // if
		else
		{
			Log.Write(LogLevelEnum.Info, "IKU-CCF03", "CreateConsoleFolder: GetFolderByName() returned null. Creating a new instance.");
		}

		// If we're here, the folder needs to be created
		IResultObject newFolder = connection.CreateInstance("SMS_ObjectContainerNode");
		if (newFolder == null)
		{
			Log.Write(LogLevelEnum.Error, "IKU-CCF04", "CreateConsoleFolder: CreateInstance(\"SMS_ObjectContainerNode\") failed to create an object.");
			return null;
		}

		// Set the new folder properties & save it
		newFolder["Name"].StringValue = folderName;
		// The enum value is stored as its integer, so the stored type follows ContainerItemType's
		// numbering.
		newFolder["ObjectType"].IntegerValue = (int)objectType;

		if (parentFolderID > 0)
		{
			newFolder["ParentContainerNodeID"].IntegerValue = parentFolderID;
			// The parent ID is written only when it is positive; otherwise the folder goes to the
			// root.
			Log.Write(LogLevelEnum.Error, "IKU-CCF05", "CreateConsoleFolder: ParentContainerNodeID :" + parentFolderID.ToString());
		}
		else
		{
			// 0 marks a top-level folder. FoldersAreEqual relies on the same value.
			newFolder["ParentContainerNodeID"].IntegerValue = 0;
			Log.Write(LogLevelEnum.Error, "IKU-CCF06", "CreateConsoleFolder: ParentContainerNodeID : 0");
		}

		if (!string.IsNullOrEmpty(searchXML))
		{
			// Add search folder properties
			newFolder["SearchFolder"].BooleanValue = true;
			newFolder["SearchString"].StringValue = searchXML;
			// FolderFlags is 0 in both branches. Only the search flag and search string differ.
			newFolder["FolderFlags"].IntegerValue = 0;
		}
		else
		{
			newFolder["SearchFolder"].BooleanValue = false;
			newFolder["SearchString"].StringValue = "";
			newFolder["FolderFlags"].IntegerValue = 0;
		}

		Log.Write(LogLevelEnum.Info, "IKU-CCF07", "CreateConsoleFolder: Set the folder object properties. Now calling Put()");
		newFolder.Put();
		// Get reloads the instance after Put, so the returned object carries the values the
		// provider assigned, such as ContainerNodeID.
		newFolder.Get();

		return newFolder;

	} // try
	catch (SmsQueryException e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-CCF08");
		return null;
	} // catch
	catch (Exception e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-CCF09");
		return null;
	} // catch

} // CreateConsoleFolder

/// <summary>
/// Get the name of a SCCM console folder by ID
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="nodeID">ContainerNodeID of the folder object</param>
/// <returns>String containing the name of the folder, or null on failure</returns>
public static string GetConsoleFolderName(WqlConnectionManager connection, int nodeID)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (nodeID < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "nodeID"); }

	try
	{
		// Get the folder object
		IResultObject folder = connection.GetInstance("SMS_ObjectContainerNode.ContainerNodeID=" + nodeID.ToString());
		// A missing folder and a folder with an empty name both return null, so callers cannot
		// tell the two apart.
		if (folder == null) { return null; }

		// Get the name of the folder
		string name = GetROStringProperty(folder, "Name");
		if (String.IsNullOrEmpty(name)) { return null; }

		// Return the name of the folder
		return name;
	}
	catch
	{
		// Every failure, including connection errors, returns null instead of throwing.
		return null;
	} // catch

} // GetConsoleFolderName

/// <summary>
/// See if a SCCM console folder exists and return its properties if it does
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="folderName">Name of the folder</param>
/// <param name="objectType">Type of folder</param>
/// <param name="parentFolderName">Name of the parent folder (null or empty means no parent)</param>
/// <returns>IResultObject with the folder properties if the folder exists, otherwise null</returns>
public static IResultObject GetFolderByName(WqlConnectionManager connection, string folderName, ContainerItemType objectType, string parentFolderName)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(folderName)) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "folderName"); }
	if (objectType < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectType"); }

	try
	{
		// Query for the folder by name & type
		string query = "SELECT * FROM SMS_ObjectContainerNode WHERE Name LIKE '" + FixWmiQueryString(folderName) + "' AND ObjectType=" + ((int)objectType).ToString();
		if (!connection.IsQueryValid(query))
		{
			throw new ArgumentException();
		}

		// A null result means the query returned nothing usable, which is reported as not found.
		IResultObject foldersFromName = ExecuteNullableQuery(connection, query);
		if (foldersFromName == null)
		{
			Console.WriteLine("Could not get folder by using name query. Name LIKE '" + FixWmiQueryString(folderName) + "'\n");
			return null;
		}

		foreach (IResultObject f in foldersFromName)
		{
			// The first candidate that matches is returned. If duplicates exist under the same
			// parent, the rest are ignored.
			if (FoldersAreEqual(connection, folderName, objectType, parentFolderName, f)) { return f; }
		}

		return null;

	}
	catch (SmsQueryException e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GFBN01");
		return null;
	}
	catch (Exception e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GFBN02");
		return null;
	}

} // GetFolderByName

/// <summary>
/// Get a SCCM console folder by its ID
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="folderId">ContainerNodeID of the folder object</param>
/// <returns>IResultObject with the folder properties if the folder exists, otherwise null</returns>
public static IResultObject GetFolderById(WqlConnectionManager connection, int folderId)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (folderId < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "folderId"); }

	try
	{
		// Get the folder object by ID
		IResultObject folder = connection.GetInstance("SMS_ObjectContainerNode.ContainerNodeID=" + folderId.ToString());
		if (folder == null) { return null; }

		return folder;

	}
	catch (Exception e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GFBI01");
		return null;
	}

} // GetFolderById

public static int? GetFolderIdForPackage(WqlConnectionManager connection, string packageId)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(packageId)) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "packageId"); }

	try
	{
		// Query for the folder
		string query = "SELECT * FROM SMS_ObjectContainerItem WHERE InstanceKey = '" + packageId.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		if (!connection.IsQueryValid(query))
		{
			throw new ArgumentException();
		}

		IResultObject foldersFromId = ExecuteNullableQuery(connection, query);
		if (foldersFromId == null)
		{
			Console.WriteLine("Could not get the package's containing folder by using the package ID.");
			Console.WriteLine("Query was:  \"SELECT * FROM SMS_ObjectContainerNode WHERE InstanceKey = '" + packageId + "'\"");
			return null;
		}

		foreach (IResultObject f in foldersFromId)
		{
			// The first row with a ContainerNodeID wins. Rows lacking it are skipped.
			int? value = GetROIntegerProperty(f, "ContainerNodeID");
			if (value.HasValue) { return value.Value; }
		}

		Console.WriteLine("No matching folder found.\n");
		return null;

	}
	catch (SmsQueryException e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GFIFP01");
		return null;
	}
	catch (Exception e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GFIFP02");
		return null;
	}

} // GetFolderIdForPackage

public static bool FoldersAreEqual(WqlConnectionManager connection, string folderName, ContainerItemType objectType, string parentFolderName, IResultObject compareFolder)
{
	int? parentFolderId = null;
	// An empty parent name means the folder must sit at the top level, which is
	// ParentContainerNodeID 0.
	if (String.IsNullOrEmpty(parentFolderName)) { parentFolderId = 0; }
	else
	{
		// The parent is looked up with a null parent name, so only a top-level folder of the same
		// object type can resolve here. A parent that is itself nested never matches, and the
		// comparison returns false. Each candidate runs this lookup again, which costs one more
		// query per row.
		var rootFolder = GetFolderByName(connection, parentFolderName, objectType, null);
		if (rootFolder == null) { return false; }
		parentFolderId = GetROIntegerProperty(rootFolder, "ContainerNodeID");
	}

	string name = GetROStringProperty(compareFolder, "Name");
	int? type = GetROIntegerProperty(compareFolder, "ObjectType");
	// The name comparison ignores case. Together with the LIKE query, a candidate counts only if
	// its name matches exactly apart from case and its type is the same.
	if (String.Compare(name, folderName, true) != 0 || !type.HasValue || type.Value != (int)objectType) { return false; }

	// parentFolderId is always assigned a value above, so the else branch only decides when a null
	// was read back from the parent.
	if (parentFolderId.HasValue)
	{
		// If the parent folder carried no ContainerNodeID, this comparison is against null and
		// never matches.
		if (parentFolderId.Value == GetROIntegerProperty(compareFolder, "ParentContainerNodeID")) { return true; }
	}
	else
	{
		int? parentFolder = GetROIntegerProperty(compareFolder, "ParentContainerNodeID");
		if (parentFolder.HasValue && parentFolder.Value == 0) { return true; }
	}
	return false;
}

/// <summary>
/// Create a new object container item in the SCCM console (e.g. assign an object
/// to an already existing folder
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="objectID">objectID of the item to link to the folder</param>
/// <param name="objectType">object type of the object to put in the folder</param>
/// <param name="folderID">ContainerNodeID of the folder</param>
/// <returns>An IResultObject that represents the object link that was created, or null on failure</returns>
public static IResultObject CreateConsoleFolderItem(WqlConnectionManager connection, string objectID, ContainerItemType objectType, int folderID)
{
	Log.Write(LogLevelEnum.Info, "IKU-CCFI01", "Now in CreateConsoleFolderItem()");

	if (connection == null) { Log.Write(LogLevelEnum.Error, "IKU-CCFI02", "connection parameter passed in to CreateConsoleFolderitem was null"); throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(objectID)) { Log.Write(LogLevelEnum.Error, "IKU-CCFI03", "objectID parameter passed in to CreateConsoleFolderitem was null"); throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectID"); }
	if (objectType < 0) { Log.Write(LogLevelEnum.Error, "IKU-CCFI04", "objectType parameter passed in to CreateConsoleFolderitem was invalid: [" + objectType + "]"); throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectType"); }
	// A negative folder ID is clamped to 0, which places the item at the root instead of failing.
	if (folderID < 0) { folderID = 0; }

	Log.Write(LogLevelEnum.Info, "IKU-CCFI05", "ObjectID: " + objectID);
	Log.Write(LogLevelEnum.Info, "IKU-CCFI06", "ObjectType = " + objectType.ToString() + "(enum) / " + ((int)objectType).ToString() + " (int)");

	try
	{
		// See if the item is already assigned to a folder
		IResultObject folderRow = null;
		// The backslash must be doubled before quotes are escaped; otherwise the backslash added
		// in front of each quote would be doubled too. For example, a'b\ becomes a\'b\\ in the WQL
		// literal.
		string query = "Select * From SMS_ObjectContainerItem Where InstanceKey='" + objectID.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		if (connection.IsQueryValid(query))
		{
			query = connection.EscapeQueryString(query, WqlConnectionManager.EscapeQuoteType.DoubleQuote);
			Log.Write(LogLevelEnum.Error, "IKU-CCFI07", "Query is valid - querying SMS_ObjectContainerNode for: \n" + query);
			folderRow = ExecuteNullableQuery(connection, query);
		}
		else
		{
			Log.Write(LogLevelEnum.Error, "IKU-CCFI08", "Error: SMS_ObjectContainerNode query was not valid: \n" + query);
			return null;
		}

		// Get folder item member ID
		if (folderRow != null)
		{
			int? memberID = null;
			// Only the first container row for the item is read. The loop exists only to reach it
			// through the enumerator.
			foreach (IResultObject folderObj in folderRow)
			{
				folderObj.AutoRefresh = true;
				memberID = GetROIntegerProperty(folderObj, "MemberID");
				break;
			}

			// With no MemberID the row cannot be reopened, so a fresh container item is created
			// instead.
			if (!memberID.HasValue)
			{
				Log.Write(LogLevelEnum.Error, "IKU-CCFI09", "Unable to get memberID from folder item object. Resetting the object so a new one will be created.");
				folderRow = null;
			}
			else
			{
				// The row is reopened by MemberID so that Put updates the existing assignment.
				// This moves the item rather than adding a second folder link.
				folderRow = connection.GetInstance("SMS_ObjectContainerItem.MemberID=" + memberID.Value.ToString());
				if (folderRow == null)
				{
					Log.Write(LogLevelEnum.Error, "IKU-CCFI10", "Folder item object was still null after GetInstance.");
					return null;
				}
				else
				{
					Log.Write(LogLevelEnum.Error, "IKU-CCFI11", "Existing folder item object instance opened for editing.");
				}
			}
		} // if folder row != null

		// If the object isn't in a folder yet, create a new folder item object
		if (folderRow == null)
		{
			folderRow = connection.CreateInstance("SMS_ObjectContainerItem");
			if (folderRow == null)
			{
				Log.Write(LogLevelEnum.Error, "IKU-CCFI12", "Folder item object was still null after CreateInstance.");
				return null;
			}
			Log.Write(LogLevelEnum.Info, "IKU-CCFI13", "New folder item object instance created.");
		} // if

		// Set folder properties & save it
		Log.Write(LogLevelEnum.Info, "IKU-CCFI104", "Updating properties.");
		Log.Write(LogLevelEnum.Info, "IKU-CCFI15", "InstanceKey     : " + objectID);
		Log.Write(LogLevelEnum.Info, "IKU-CCFI16", "ObjectType      : " + ((int)objectType).ToString());
		Log.Write(LogLevelEnum.Info, "IKU-CCFI17", "ContainerNodeID : " + folderID.ToString());

		// For an existing row these assignments overwrite its folder and type, which moves the
		// item.
		folderRow["InstanceKey"].StringValue = objectID;
		folderRow["ObjectType"].IntegerValue = (int)objectType;
		folderRow["ContainerNodeID"].IntegerValue = folderID;
		folderRow.Put();

		return folderRow;
	} // try
	catch (SmsQueryException e)
	{
		Log.Write(LogLevelEnum.Error, "IKU-CCFI18", "Exception occurred in CreateConsoleFolderItem() : " + e.ExtendStatusErrorCode.ToString() + "\n" + e.Details + "\n" + e.Data?.ToString() + "\n" + e.TargetSite?.ToString() + "\n" + e.InnerException?.ToString() + "\n" + e.Message + "\n" + e.StackTrace);
		Log.Write(LogLevelEnum.Error, e, "IKU-CCFI18");
		return null;
	} // catch
	catch (Exception e)
	{
		Log.Write(LogLevelEnum.Error, "IKU-CCFI19", "Exception occured in CreateConsoleFolderItem().\n" + e.Message);
		Log.Write(LogLevelEnum.Error, e, "IKU-CCFI19");
		return null;
	} // catch
}

/// <summary>
/// Create a new object container item in the SCCM console (e.g. assign an object
/// to an already existing folder
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="objectName">Name of the item to link to the folder</param>
/// <param name="objectType">object type of the object to put in the folder</param>
/// <param name="folderName">Name of the folder</param>
/// <returns>An IResultObject that represents the object link that was created, or null on failure</returns>
public static IResultObject CreateConsoleFolderItem(WqlConnectionManager connection, string objectName, ContainerItemType objectType, string folderName)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(objectName)) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectName"); }
	if (objectType < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectType"); }

	try
	{
		// Get the object's instance ID
		IResultObject item = GetContainerItemByName(connection, objectName, objectType);
		// Any lookup that fails along this chain returns null, and exceptions are swallowed in the
		// same way.
		if (item == null) { return null; }

		string objectId = GetObjectInstanceID(item, objectType);
		if (String.IsNullOrEmpty(objectId)) { return null; }

		// Get the folder object
		IResultObject rootFolder = GetFolderByName(connection, folderName, objectType, null);
		if (rootFolder == null) { return null; }

		// Get the folder ID
		int? folderID = GetROIntegerProperty(rootFolder, "ContainerNodeID");
		if (!folderID.HasValue) { return null; }

		// Create a new folder item object
		IResultObject containerItem = connection.CreateInstance("SMS_ObjectContainerItem");
		if (containerItem == null) { return null; }

		// Set the properties
		containerItem["InstanceKey"].StringValue = objectId;
		containerItem["ObjectType"].IntegerValue = (int)objectType;
		containerItem["ContainerNodeID"].IntegerValue = folderID.Value;

		// Save it
		containerItem.Put();

		return containerItem;
	}
	catch
	{
		return null;
	} // catch

} // CreateConsoleFolderItem


/// <summary>
/// Delete the folder in the SCCM console if it is empty
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="nodeID">ContainerNodeID of the folder object to delete</param>
/// <returns>True if successfully deleted, otherwise false</returns>
public static bool DeleteConsoleFolder(WqlConnectionManager connection, int nodeID)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (nodeID < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "nodeID"); }


	try
	{
		// Get the folder object
		IResultObject folder = connection.GetInstance("SMS_ObjectContainerNode.ContainerNodeID=" + nodeID.ToString());
		if (folder == null)
		{
			Log.Write(LogLevelEnum.Error, "IKU-DCF01", "Folder not found.");
			return false;
		}

		// Get the item list for the folder
		string itemListQuery = "SELECT * From SMS_ObjectContainerItem  WHERE ContainerNodeID = '" + nodeID.ToString() + "'";

		Log.Write(LogLevelEnum.Info, "IKU-DCF01", "Checking for folder contents: (SELECT * From SMS_ObjectContainerItem  WHERE ContainerNodeID = '" + nodeID.ToString() + "')");
		IResultObject itemList = ExecuteNullableQuery(connection, itemListQuery);

		// A null query result is treated the same as an empty folder, so the folder is deleted in
		// that case as well.
		if (itemList == null || GetNumberOfChildObjects(itemList) == 0)
		{
			// Delete the folder
			Log.Write(LogLevelEnum.Info, "IKU-DCF02", "Deleting folder.");
			// Deletion happens only when no container items reference the node. The shown code
			// does not count child folders.
			folder.Delete();

			return true;
		}
		else
		{
			// Do not delete the folder, because it is not empty
			Log.Write(LogLevelEnum.Info, "IKU-DCF03", "Folder not empty. Not deleting.");
		}

		return false;
	}
	catch
	{
		return false;
	} // catch

} // DeleteConsoleFolder


/// <summary>
/// Delete the folder in the SCCM console if it is empty
/// </summary>
/// <param name="connection">Instance of WqlConnectionManager</param>
/// <param name="folderName">Name of the folder</param>
/// <param name="objectType">Type of folder</param>
/// <param name="parentFolderName">Name of the parent folder (null or empty means no parent)</param>
/// <returns>True if successfully deleted, otherwise false</returns>
public static bool DeleteConsoleFolder(WqlConnectionManager connection, string folderName, ContainerItemType objectType, string parentFolderName)
{
	if (connection == null) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "connection"); }
	if (String.IsNullOrEmpty(folderName)) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "folderName"); }
	if (objectType < 0) { throw new ArgumentException(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter, "objectType"); }

	try
	{
		// Get the folder object
		IResultObject folder = GetFolderByName(connection, folderName, objectType, parentFolderName);
		if (folder == null) { return false; }

		// Get the node ID
		int? nodeID = GetROIntegerProperty(folder, "ContainerNodeID");
		if (!nodeID.HasValue) { return false; }

		// The name is resolved to an ID first, so the emptiness check and the delete are shared
		// with the ID overload.
		if (!DeleteConsoleFolder(connection, nodeID.Value)) { return false; }

		return true;
	}
	catch
	{
		return false;
	} // catch

} // DeleteConsoleFolder



// Validators
/// <summary>
/// Checks if a string is a valid file name according to the rules:
///   * cannot contain these characters \  /  :  *  ?  "  <  >  |
///   * cannot contain a line-feed or carriage return
///   * cannot be longer than 255 characters
/// </summary>
/// <param name="fileName">File name.</param>
/// <returns>true if is a valid file name, false if not.</returns>
public static bool IsValidFileName(string fileName)
{
	// Anchored and limited to 1 to 255 characters, so an empty string fails. A null argument makes
	// IsMatch throw ArgumentNullException.
	Regex x = new Regex(@"^[^/\\:*?""<>|\r\n]{1,255}$");
	return x.IsMatch(fileName);
}

/// <summary>
/// Checks if a string is a valid network path according to the rules:
///   * must be a UNC style network path
///   * must be 5 to 503 characters long
///   * the server name cannot be longer than 255 characters, each share/folder name not longer than 244 characters
/// </summary>
/// <param name="path">Network path.</param>
/// <returns>true if is a valid network path, false if not.</returns>
public static bool IsValidNetworkPath(string path)
{
	//matches a DNS name or computer name followed by share and folders, e.g.:
			//\\serv.sub.tld\share\folder
			//\\compname\share\folder
			//\\serv.sub.tld\share\folder\
			//\\compname\share\folder\

	Regex x = new Regex(@"^(?=^.{5,503}$)\\\\[^\\/""\[\]; |=,+*?<>]{1,255}(\\[^\\/:*?""<>|]{1,244})+[\\]?$");
	// The lookahead limits the whole path to 5 to 503 characters. The shortest accepted form,
	// \\a\b, is exactly 5 characters. The server part excludes spaces and several separators, each
	// later segment may be up to 244 characters, and one trailing backslash is optional.
	return x.IsMatch(path);
}

/// <summary>
/// Checks if a string is a valid domain\user name according to the rules:
///   * must be in the correct AD format "domain\user"
///   * domain cannot be longer than 15 characters
///   * user cannot be longer than 20 characters
/// </summary>
/// <param name="name">Name to validate.</param>
/// <returns>true if is a valid domain\user name, false if not.</returns>
public static bool IsValidDomainUserName(string name)
{
	//matches:
			//domain
			//\
			//user
			//without trailing whitespace

	Regex x = new Regex("^[^\\]\\\\\" /\\[:;|=,+*?<>]{1,15}\\\\[^\\]\\\\\"/\\[:;|=,+*?<>]{1,20}(?<=[^\\s])$");
	// The domain may be 1 to 15 characters and may not contain spaces. The user may be 1 to 20
	// characters and may contain spaces, but the lookbehind rejects a name ending in whitespace.
	// Exactly one backslash separates the two parts.
	return x.IsMatch(name);
}

/// <summary>
/// Checks if a string is a valid variable name according to the rules:
///   * can contain letters, digits, underscore
///   * must not contain spaces or special characters
///   * can contain '-' but not at position of first char
///   * must have at least one character
///   * limit to 255 chars
/// </summary>
/// <param name="name">Name to validate.</param>
/// <returns>true if is a valid variable name, false if not.</returns>
public static bool IsValidVariableName(string name)
{
	Regex x = new Regex("^(?=^.{1,255}$)([A-Za-z0-9][A-Za-z0-9_-]*)$");
	// The first character must be a letter or digit. After it, underscores and hyphens are
	// allowed, up to 255 characters in total. Only ASCII letters are accepted.
	return x.IsMatch(name);
}

/// <summary>
/// Throws an ArgumentNullException if value is null.
/// </summary>
/// <param name="value">The parameter value</param>
/// <param name="parameterName">Name of the parameter</param>
public static void ArgumentNotNull(Object value, string parameterName)
{
	if (value == null)
	{
		throw new ArgumentNullException(parameterName);
	}
}

/// <summary>
/// Throws an ArgumentNullException if value is null.
/// Throws an ArgumentException if value is empty (i.e. "").
/// </summary>
/// <param name="value">The parameter value</param>
/// <param name="parameterName">Name of the parameter</param>
/// <exception cref="System.ArgumentNullException">ArgumentNullException if value is null</exception>
/// <exception cref="System.ArgumentException">ArgumentException if value is empty (i.e. "")</exception>
public static void ArgumentNotNullOrEmpty(String value, string parameterName)
{
	if (value == null)
	{
		throw new ArgumentNullException(parameterName);
	}
	// The null case is already handled above, so this branch catches only the empty string.
	if (string.IsNullOrEmpty(value))
	{
		throw new ArgumentException(String.Format("'{0}' cannot be empty.", parameterName), parameterName);
	}
}

/// <summary>
/// Throws an ArgumentException if value is not greater than zero.
/// </summary>
/// <param name="value">The parameter value</param>
/// <param name="parameterName">Name of the parameter</param>
public static void ArgumentGreaterThanZero(int value, string parameterName)
{
	// Zero fails as well; only 1 and above pass.
	if (value < 1)
	{
		throw new ArgumentException(String.Format("'{0}' must be greater than 0.", parameterName), parameterName);
	}
}

/// <summary>
/// Throws an ArgumentException if value is not greater than or equal to zero.
/// </summary>
/// <param name="value">The parameter value</param>
/// <param name="parameterName">Name of the parameter</param>
public static void ArgumentNotNegative(int value, string parameterName)
{
	// Unlike ArgumentGreaterThanZero, zero is accepted here.
	if (value < 0)
	{
		throw new ArgumentException(String.Format("'{0}' must be greater than or equal to zero.", parameterName), parameterName);
	}
}

/// <summary>
/// Throws an ArgumentNullException if value is null.
/// Throws an ArgumentException if value.Count is not greater than zero.
/// </summary>
/// <param name="value">The parameter value</param>
/// <param name="parameterName">Name of the parameter</param>
public static void ArgumentNodeListCountGreaterThanZero(XmlNodeList value, string parameterName)
{
	if (value == null)
	{
		throw new ArgumentNullException(parameterName);
	}
	// An empty list is rejected in the same way as a null one, but with ArgumentException.
	if (value.Count < 1)
	{
		throw new ArgumentException(String.Format("'{0}' count must be greater than 0.", parameterName), parameterName);
	}
}

/// <summary>
/// Returns true only for element nodes. A null node returns false rather than throwing.
/// </summary>
public static bool IsValidXmlElement(XmlNode node)
{
	if (node == null)
	{
		return false;
	}
	if (node.NodeType == XmlNodeType.Element)
	{
		return true;
	}
	return false;
}

public static string GetXmlAttribute(XmlNode node, string propertyName)
{
	try
	{
		// These ArgumentNullExceptions are not caught by the NullReferenceException handler below,
		// so they reach the caller.
		if (node == null) { throw new ArgumentNullException("node", Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter); }
		if (String.IsNullOrEmpty(propertyName)) { throw new ArgumentNullException("propertyName", Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Error_InvalidParameter); }

		// A node with no attributes returns null, the same as a missing attribute.
		if (node.Attributes != null && node.Attributes.Count > 0)
		{
			// GetNamedItem matches the attribute name exactly, including case. A missing attribute
			// gives null, while an attribute that is present but empty gives an empty string.
			XmlNode attr = node.Attributes.GetNamedItem(propertyName);
			if (attr == null) { return null; }
			return attr.InnerText;
		}
		return null;
	}
	catch (NullReferenceException e)
	{
		Log.Write(LogLevelEnum.Error, e, "IKU-GXA01");
		return null;
	}
}

} // End of Class


} // End of NameSpace
