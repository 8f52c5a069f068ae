/*
 * Reorders an Intel AMT client's boot sources to match a requested device order, applies that
 * order through WS-Management method calls, and gathers hardware inventory over the same kind of
 * client. OrderBootSourceSettings maps each requested device to a boot source name. AddBootSource
 * then finds the CIM_BootSourceSetting entries that match each name, and CompareBootSourceSettings
 * ranks them by the AssignedSequence values read from the shared orderedComponents collection.
 * SetBootSources sends the resulting references to ChangeBootOrder, and EnableBootConfiguration
 * assigns the boot configuration a role on the host's CIM_BootService. QueryHardwareInventory runs
 * the system, media, memory, processor and network collectors in sequence and stops at the first
 * one that finds nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Database;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using static Torritix.Command.vProOutOfBand.Defs.Constants;
using Torritix.Command.vProOutOfBand.Execution.AMTUtils;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Debug;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Builds the new boot source list by appending, for each configured slot in turn, every
        /// setting that matches that slot's device. When a requested device matches nothing,
        /// checkInvalidBootString is set to false and only the entries gathered so far are
        /// returned. When the configuration names no device with a positive position,
        /// checkInvalidBootString is never assigned and keeps the caller's value.
        /// </summary>
        private List<CimObjectReferencePair> OrderBootSourceSettings(IWSManClient wsmanClient, Collection<CimObjectReferencePair> bootSourceSettings, ConfigureBoot configuration, ref bool checkInvalidBootString)
        {
            List<CimObjectReferencePair> newBootSourceSettings = new List<CimObjectReferencePair>();
            // One slot per configured device. Positions are 1-based, so a device mapped to 1 goes
            // into slot 0.
            BootDevice[] bootOrder = new BootDevice[configuration.BootOrder.Count];
            // Sorting a copy keeps the caller's collection in its received order. AddBootSource
            // below still scans that unsorted collection.
            List<CimObjectReferencePair> sortedBootSourceSettings = new List<CimObjectReferencePair>(bootSourceSettings);

            // When the DUP updates the firmware, the sequence may be assigned differently.
            // Ensure that we set the boot order accordingly by sorting the collection before we look at it.
            sortedBootSourceSettings.Sort(CompareBootSourceSettings);

            Log.Write(LogLevelEnum.Trace, "EXECUT-OBS1", "ORIGINAL BOOT ORDER:");

            int index = 0;
            foreach (CimObjectReferencePair bootSourceSetting in sortedBootSourceSettings)
            {
                string[] values = ((CimData)bootSourceSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
                // A setting with no structured boot string is logged with an empty identifier
                // instead of being parsed.
                string identifier = (values != null && values.Length > 0) ? GetBootStringIdentifier(values[0]) : string.Empty;
                Log.Write(LogLevelEnum.Trace, "EXECUT-OBS2",
                    ": {0} = {1}", ++index, identifier);
            }

            // Ensure we have blank entries for all boot order slots
            for (int i = 0; i < bootOrder.Count(); i++)
            {
                bootOrder[i] = BootDevice.None;
            }

            // Go through and determine the new boot order
            foreach (BootDevice bootDevice in configuration.BootOrder.Keys)
            {
                // Worked example: with BootOrder {CdDvd: 1, HardDrive: 2, Nic: 0}, the array
                // becomes [CdDvd, HardDrive, None]. Nic is left out because its position is not
                // positive, and its slot stays None and is skipped below.
                int index1 = configuration.BootOrder[bootDevice];

                if (index1 > 0)
                {
                    bootOrder[index1 - 1] = bootDevice;
                }
            }

            // Determine the new boot order.
            foreach (BootDevice bootDevice in bootOrder)
            {
                // An empty name marks a slot that requests no device, so no lookup is done for it.
                string bootSourceName = string.Empty;
                switch (bootDevice)
                {
                    case BootDevice.HardDrive:
                        bootSourceName = BootSource.Default.BOOT_SOURCE_HDD;
                        break;

                    case BootDevice.CdDvd:
                        bootSourceName = BootSource.Default.BOOT_SOURCE_CD_DVD;
                        break;

                    case BootDevice.Nic:
                        bootSourceName = BootSource.Default.BOOT_SOURCE_NIC;
                        break;

                    case BootDevice.Usb:
                        bootSourceName = BootSource.Default.BOOT_SOURCE_USB;
                        break;

                    case BootDevice.Diskette:
                        bootSourceName = BootSource.Default.BOOT_SOURCE_DISKETTE;
                        break;

                    case BootDevice.None:
                        break;
                }

                if (bootSourceName != string.Empty)
                {
                    // Matches are appended to newBootSourceSettings in slot order. A setting that
                    // matches the names of two requested devices is appended once for each of
                    // them.
                    checkInvalidBootString = AddBootSource(wsmanClient, bootSourceName, bootSourceSettings, newBootSourceSettings);
                    if (!checkInvalidBootString)
                    {
                        // Stops at the first requested device that has no matching boot source, so
                        // later slots are not processed.
                        return newBootSourceSettings;
                    }
                }
            }
            Log.Write(LogLevelEnum.Trace, "EXECUT-OBS3", "NEW BOOT ORDER:");

            index = 0;
            foreach (CimObjectReferencePair newBootSourceSetting in newBootSourceSettings)
            {
                string[] values = ((CimData)newBootSourceSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
                // Unlike the first log loop, this one indexes values[0] directly. It relies on
                // every appended setting having a structured boot string, which holds for any
                // setting that AddBootSource matched.
                string identifier = GetBootStringIdentifier(values[0]);
                Log.Write(LogLevelEnum.Trace, "EXECUT-OBS4",
                    "{0} = {1}", ++index, identifier);
            }

            return newBootSourceSettings;
        }

        //Message: The boot string identifier is an snippet of the boot string used to match the boot sources against user-defined boot sources.
        private string GetBootStringIdentifier(string structuredBootString)
        {
            // Worked example: for "a:b:c" the start is 2 and the end is 3, giving "b". The string
            // needs at least two colons; with fewer, the computed length is negative and Substring
            // throws.
            int bracketStartIndex = structuredBootString.IndexOf(":") + 1;
            int bracketEndIndex = structuredBootString.LastIndexOf(":");

            return structuredBootString.Substring(bracketStartIndex, bracketEndIndex - bracketStartIndex);
        }

        /// <summary>
        /// Appends every boot source setting that matches bootStringMatch to
        /// orderedBootSourceSettings and returns whether any match was found. When the name is the
        /// hard disk name and nothing matches by text, the method falls back to comparing the
        /// colon-separated parts of each boot string with the model names of the client's hard
        /// disks.
        /// </summary>
        private bool AddBootSource(IWSManClient wsmanClient, string bootStringMatch, Collection<CimObjectReferencePair> bootSourceSettings, List<CimObjectReferencePair> orderedBootSourceSettings)
        {
            bool matchFound = false;
            List<CimObjectReferencePair> bootCandidates = new List<CimObjectReferencePair>();

            //Collect potential boot sources from CIM_BootSourceSetting collection
            foreach (CimObjectReferencePair bootCandidate in bootSourceSettings)
            {
                // Every matching setting becomes a candidate, not just the first one, so several
                // entries of one device type keep their relative ranking.
                if (DoesBootSourceMatch(bootCandidate, bootStringMatch))
                {
                    bootCandidates.Add(bootCandidate);
                    matchFound = true;
                }
            }

            //In some cases when a raid array is not present this system
            //will not have "UEFI HDD" BIOS entry even when HDDs are present.
            ////The following block adds potential HDD entry in such cases
            if (!matchFound && bootStringMatch.Trim().ToLower().Contains(BootSource.Default.BOOT_SOURCE_HDD.Trim().ToLower()))
            {
                // This queries the client's inventory again, on each call that reaches the
                // fallback.
                ICollection<string> hddModelName = GetHDDModelNames(wsmanClient);

                foreach (CimObjectReferencePair bootCandidate in bootSourceSettings)
                {
                    string[] values = ((CimData)bootCandidate.cimObject).GetField(STRUCTURED_BOOT_STRING);
                    if (values != null && values.Length > 0)
                    {
                        string structuredBootString = values[0];
                        int bracketStartIndex = structuredBootString.IndexOf(":") + 1;
                        int bracketEndIndex = structuredBootString.LastIndexOf(":");
                        // Takes the part between the first and last colon, then splits it further
                        // on ':'. For "a:m1:m2:z" the parts are "m1" and "m2", and each is
                        // compared with the disk model names after trimming.
                        string[] modelValues = structuredBootString.Substring(bracketStartIndex, bracketEndIndex - bracketStartIndex).Split(':');

                        for (int index = 0; index < modelValues.Length; index++)
                        {
                            // Matching is exact against the trimmed model names. If two parts of
                            // one boot string both match, the setting is added twice.
                            if (hddModelName.Contains(modelValues[index].Trim()))
                            {
                                bootCandidates.Add(bootCandidate);
                                matchFound = true;
                            }
                        }
                    }
                }
            }

            // Candidates are ranked by their assigned boot sequence, so entries with no sequence
            // go last within this device's group.
            if (bootCandidates.Count > 1)
            {
                bootCandidates.Sort(CompareBootSourceSettings);
            }

            // Order the existing boot sources according to the settings that the user specified.
            foreach (CimObjectReferencePair bootCandidate in bootCandidates)
            {
                orderedBootSourceSettings.Add(bootCandidate);
            }

            // True when at least one candidate was added, by either the text match or the disk
            // model fallback.
            return matchFound;
        }

        /// <summary>
        /// Returns true when the first structured boot string value contains any of the
        /// alternatives in bootStringMatch, which are separated by MATCH_OR. The comparison ignores
        /// case and surrounding spaces. Settings with no boot string never match.
        /// </summary>
        private bool DoesBootSourceMatch(CimObjectReferencePair bootSourceSetting, string bootStringMatch)
        {
            string[] values = ((CimData)bootSourceSetting.cimObject).GetField(STRUCTURED_BOOT_STRING); //handle null value
            if (values != null && values.Length > 0)
            {
                string[] bootSourceStringMatchChars = bootStringMatch.Split(BootSource.Default.MATCH_OR);
                foreach (string bootSourceStringMatchChar in bootSourceStringMatchChars)
                {
                    string subMatch = bootSourceStringMatchChar.Trim().ToUpper();
                    // Empty alternatives are skipped. Without this check, every boot string would
                    // count as containing the empty string and match.
                    if (subMatch.Length > 0 && values[0].ToUpper().Contains(subMatch))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Check the AssignedSequence property of the two CIM_BootSourceSetting instances.
        // If one has it defined and the other doesn't, the one not defined comes after so the collection can be sortable. (Devices can have same boot sequence for load balancing at boot etc.)
        // When they are both defined we do a simple subtraction.
        private int CompareBootSourceSettings(CimObjectReferencePair bootSourceSetting1, CimObjectReferencePair bootSourceSetting2)
        {
            // Worked example: sequences 3 and 1 give 2, so the second setting sorts first.
            // Sequences 0 and 4 give 1, so the unassigned setting goes after. Two zeros compare
            // equal, and List.Sort does not keep the original order of equal entries.
            int seq1 = GetAssignedSequence(bootSourceSetting1);
            int seq2 = GetAssignedSequence(bootSourceSetting2);

            if (seq1 == 0 && seq2 > 0)
            {
                return 1;
            }

            if (seq2 == 0 && seq1 > 0)
            {
                return -1;
            }

            return seq1 - seq2;
        }

        // Get the Sequence out of the provided CIM_BootSourceSetting.
        private int GetAssignedSequence(CimObjectReferencePair bootSourceSetting)
        {
            // A result of 0 means no sequence was found. That happens when no association matches,
            // when parsing fails, or when reading a field throws.
            int result = 0;
            string instanceID = null;
            try
            {
                // orderedComponents is an instance collection of association objects, and this
                // method only reads it. A setting is linked to an entry whose PartComponent text
                // contains its InstanceID.
                instanceID = ((CimData)bootSourceSetting.cimObject).GetField(KEY_INSTANCE_ID)[0];
                foreach (CimObjectReferencePair pair in orderedComponents)
                {
                    if (((CimData)pair.cimObject).GetField("PartComponent")[0].Contains(instanceID))
                    {
                        // The loop continues after a match, so the last matching entry wins. A
                        // value that fails to parse resets the result to 0, even if an earlier
                        // entry had matched.
                        int.TryParse(((CimData)pair.cimObject).GetField("AssignedSequence")[0], out result);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, ex, "EXECUT-GAU1");
            }
            return result;
        }

        /// <summary>
        /// Invokes ChangeBootOrder with the given references in array order and returns whether it
        /// succeeded. When no boot configuration setting object is found, nothing is invoked and
        /// the method returns true.
        /// </summary>
        public bool SetBootSources(IWSManClient wsmanClient, CimReference[] bootSourceSettingRefs)
        {
            bool ret = true;
            uint cimReturnValue = 0;
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            if (bootConfigSetting.cimObject != null)
            {
                try
                {
                    CimParams methodParams = new CimParams(bootConfigSetting.cimObject.XmlNamespace);

                    // A null or empty array leaves the Source parameter unset, so ChangeBootOrder
                    // is invoked without it.
                    int length = bootSourceSettingRefs != null ? bootSourceSettingRefs.Count() : 0;
                    if (length > 0)
                    {
                        string[] source = new string[length];

                        for (int i = 0; i < length; i++)
                        {
                            // need boot source settings as instanceids
                            source.SetValue(bootSourceSettingRefs[i].Serialize(false), i);
                        }

                        methodParams.SetOrAddField("Source", source);
                    }

                    // not a managed host, needs key set to 'Intel(r) AMT: Boot Configuration 0'
                    CimObject.CimKeys keys = new CimObject.CimKeys();
                    keys.cimKeys.Add(new Key(KEY_INSTANCE_ID, bootConfigInstanceID));

                    CimParams outputData;
                    // A return value of 0 means success. Any other value is logged as an error
                    // code below.
                    cimReturnValue = bootConfigSetting.cimObject.Invoke("ChangeBootOrder", keys, methodParams, out outputData);
                }
                catch (System.Exception e)
                {
                    Log.Write(LogLevelEnum.Event, e, "EXECUT-SBS1: ");
                    // A nonzero code makes the error branch below log the failure as well.
                    cimReturnValue = 2;
                    ret = false;
                }

                if (cimReturnValue == 0)
                {
                    Log.Write(LogLevelEnum.Trace, "EXECUT-SBS2", "Change Boot Order SUCCESSFUL");
                    // Runs only after a successful change, so the cached boot settings match the
                    // order just applied.
                    InitBootConfigSetting(); // Re-initialize boot setings
                }
                else
                {
                    Log.Write(LogLevelEnum.Event, "EXECUT-SBS3", "ChangeBootOrder returned error code: " + cimReturnValue.ToString());
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the host's CIM_BootService through CIM_ServiceAffectsElement and invokes
        /// SetBootConfigRole with the boot configuration setting reference and the given role.
        /// Returns true only when the call returns 0 and the output contains ReturnValue. A missing
        /// managed host or a missing setting reference returns false without a log entry from this
        /// method.
        /// </summary>
        public bool EnableBootConfiguration(IWSManClient wsmanClient, int role)
        {
            bool ret = false;
            uint cimReturnValue = 0;
            CimReference hostComputerSystemReference = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);

            if (hostComputerSystemReference != null)
            {
                CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);

                if (bootConfigSetting.cimReference != null)
                {
                    CimObjectReferencePair associated = new CimObjectReferencePair(null, null);
                    try
                    {
                        // A failed traversal is only traced. associated then stays empty and is
                        // reported below as an inaccessible boot service.
                        associated = AssociationTraversalUntypedUtils.GetAssociated(wsmanClient, hostComputerSystemReference, "CIM_BootService", "CIM_ServiceAffectsElement");
                    }
                    catch (System.Exception e)
                    {
                        Log.Write(LogLevelEnum.Trace, e, "EXECUT-EBC1: ");
                    }

                    if (associated.cimObject != null)
                    {
                        CimParams methodParams = new CimParams(associated.cimObject.XmlNamespace);

                        string[] values = new string[1];
                        values.SetValue(bootConfigSetting.cimReference.Serialize(false), 0);
                        // Parameters are passed as single-element string arrays: the serialized
                        // setting reference first, then the role number as text.
                        methodParams.SetOrAddField("BootConfigSetting", values);

                        values.SetValue(role.ToString(), 0);
                        methodParams.SetOrAddField("Role", values);

                        string[] creationClassNames = ((CimData)associated.cimObject).GetField("CreationClassName");
                        string[] names = ((CimData)associated.cimObject).GetField("Name");
                        string[] systemCreationClassNames = ((CimData)associated.cimObject).GetField("SystemCreationClassName");
                        string[] systemNames = ((CimData)associated.cimObject).GetField("SystemName");

                        CimObject.CimKeys keys = new CimObject.CimKeys();
                        CimParams outputData = null;
                        try
                        {
                            // The service is addressed by its four key properties, each read from
                            // the first value of the matching field of the traversed object. A
                            // missing field throws here and is caught below.
                            keys.cimKeys.Add(new Key("CreationClassName", creationClassNames[0]));
                            keys.cimKeys.Add(new Key("Name", names[0]));
                            keys.cimKeys.Add(new Key("SystemCreationClassName", systemCreationClassNames[0]));
                            keys.cimKeys.Add(new Key("SystemName", systemNames[0]));
                            cimReturnValue = associated.cimObject.Invoke("SetBootConfigRole", keys, methodParams, out outputData);
                        }
                        catch (System.Exception e)
                        {
                            Log.Write(LogLevelEnum.Event, e, "EXECUT-EBC2: ");
                        }

                        // When Invoke throws, outputData stays null. The call is then reported as
                        // invalid output rather than by its return code.
                        if (outputData == null || !outputData.ContainsField("ReturnValue"))
                        {
                            Log.Write(LogLevelEnum.Event, "EXECUT-EBC3", "Invalid value for outputData");
                        }
                        else if (cimReturnValue == 0)
                        {
                            ret = true;
                            Log.Write(LogLevelEnum.Trace, "EXECUT-EBC4", "SetBootConfigRole SUCCESSFUL");
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Event, "EXECUT-EBC5", "SetBootConfigRole returned error code: " + cimReturnValue.ToString());
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Event, "EXECUT-EBC6", "Unable to access CIM_BootService for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills the caller's collections and returns a result that starts as Completed. That
        /// result is downgraded to ClientUnavailable when no client can be created, or to Failed
        /// with a specific description when a collector finds nothing.
        /// </summary>
        public TaskResults QueryHardwareInventory(Connection connection, SystemInfo systemInfo, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo,
                                                  ICollection<MemoryInfo> colMemoryInfo, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, ICollection<ProcessorInfo> colProcessorInfo)
        {
            Log.Write(LogLevelEnum.Trace, "EXECUT-QHI1", "connection: " + connection + Log.STR_DELIM + "systemInfo: " + systemInfo);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Completed);
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (wsmanClient != null)
            {
                // System information is checked first. When it fails, no device queries are made.
                if (querySystemInfo(wsmanClient, systemInfo, connection))
                {
                    // The media, memory and processor collectors run in this order and stop at the
                    // first failure. Data already added by earlier collectors stays in the
                    // caller's collections.
                    if (!GetMediaDeviceInfo(wsmanClient, colCdDvdInfo, colHddInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.Failed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_MEDIA_DEVICE_INFO;
                    }
                    else if (!GetMemoryInfo(wsmanClient, colMemoryInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.Failed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_MEMORY_INFO;
                    }
                    else if (!GetProcessorInfo(wsmanClient, colProcessorInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.Failed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_PROCESSOR_INFO;
                    }
                    else
                    {
                        // The network collector receives taskResults itself and records its own
                        // outcome there. This method does not check a return value for it.
                        GetNetworkDeviceInfo(wsmanClient, colNetworkDeviceInfo, taskResults);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Failed;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ClientUnavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.Write(LogLevelEnum.Trace, "EXECUT-QHI2", "taskResults : " + taskResults);

            return taskResults;
        }

        /// <summary>
        /// Adds one CdDvdInfo or HddInfo for each media access device on the managed host whose
        /// first realizing package is a storage media package. Returns true if at least one such
        /// device was found, even if it is only a CD/DVD drive.
        /// </summary>
        private static bool GetMediaDeviceInfo(IWSManClient wsmanClient, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo)
        {
            bool foundData = false;

            if (AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient) != null)
            {
                Collection<CimBase> associated = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient), typeof(CIM_MediaAccessDevice), typeof(CIM_SystemDevice));
                if (associated != null)
                {
                    foreach (CIM_MediaAccessDevice device in associated)
                    {
                        // The host devices are found through CIM_SystemDevice, and each device's
                        // physical package is found through CIM_Realizes with the device in the
                        // Dependent role.
                        Collection<CimBase> associated2 = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, device.Reference, typeof(CIM_PhysicalPackage), typeof(CIM_Realizes), "Dependent", null);
                        if (associated2 != null && associated2.Count > 0)
                        {
                            // Only the first associated package is used when several are returned.
                            CIM_PhysicalPackage physicalPackage = (CIM_PhysicalPackage)associated2[0];

                            if (physicalPackage.PackageType == STORAGE_MEDIA_PACKAGE_TYPE)
                            {
                                if (IsDeviceDVD(device, physicalPackage))
                                {
                                    CdDvdInfo cdDvdInfo = new CdDvdInfo();

                                    if (physicalPackage.ModelExist)
                                    {
                                        cdDvdInfo.CdDvdModel = physicalPackage.Model.Trim();
                                    }

                                    colCdDvdInfo.Add(cdDvdInfo);
                                }
                                else
                                {
                                    HddInfo hddInfo = new HddInfo();
                                    // MaxMediaSize times 1000 gives bytes, which are divided down
                                    // to whole GiB with each division truncating. Worked example:
                                    // 500,000,000 gives 5e11 bytes, then 488,281,250, then
                                    // 476,837, then 465.
                                    long maxMediaSizeInGB = (long)(device.MaxMediaSize * 1000) / 1024 / 1024 / 1024;
                                    if (physicalPackage.ModelExist)
                                    {
                                        hddInfo.HddModel = physicalPackage.Model.Trim();
                                        // Size is recorded only together with the model, so a disk
                                        // without a model name is added with neither value set.
                                        hddInfo.HddSize = (int)maxMediaSizeInGB;
                                    }

                                    colHddInfo.Add(hddInfo);
                                }

                                foundData = true;
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Event, "EXECUT-GMD1", "Unable to access CIM_PhysicalPackage for host: " + wsmanClient.Connection.Host);
                        }
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Event, "EXECUT-GMD2", "Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Event, "EXECUT-GMD3", "Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }

            return foundData;
        }

        /// <summary>
        /// Collects the trimmed model names of the host's non-CD/DVD storage media devices that
        /// report a model, for use by the boot source disk fallback. On any lookup failure the
        /// method logs and returns an empty list.
        /// </summary>
        private static ICollection<string> GetHDDModelNames(IWSManClient wsmanClient)
        {
            ICollection<string> hddModelName = new List<string>();

            CimReference hostComputerSystemReference = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (hostComputerSystemReference != null)
            {
                Collection<CimBase> associated = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, hostComputerSystemReference, typeof(CIM_MediaAccessDevice), typeof(CIM_SystemDevice));
                if (associated != null)
                {
                    foreach (CIM_MediaAccessDevice device in associated)
                    {
                        Collection<CimBase> associated2 = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, device.Reference, typeof(CIM_PhysicalPackage), typeof(CIM_Realizes), "Dependent", null);
                        if (associated2 != null && associated2.Count > 0)
                        {
                            CIM_PhysicalPackage physicalPackage = (CIM_PhysicalPackage)associated2[0];

                            // Uses the same package type check and CD/DVD test as
                            // GetMediaDeviceInfo, so the names found here are the hard disks that
                            // inventory would report.
                            if (physicalPackage.PackageType == STORAGE_MEDIA_PACKAGE_TYPE && !IsDeviceDVD(device, physicalPackage) && physicalPackage.ModelExist)
                            {
                                hddModelName.Add(physicalPackage.Model.Trim());
                            }
                        }
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Event, "EXECUT-GHN1", "Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Event, "EXECUT-GHN2", "Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }

            return hddModelName;
        }

        /// <summary>
        /// A device counts as CD/DVD when its package model contains MEDIA_DEVICE_DVD, or when it
        /// reports a MaxMediaSize below the MIN_HDD_SIZE setting. A device that reports neither
        /// value is treated as a hard disk.
        /// </summary>
        private static bool IsDeviceDVD(CIM_MediaAccessDevice device, CIM_PhysicalPackage physicalPackage)
        {
            return (physicalPackage.ModelExist && physicalPackage.Model.Contains(MEDIA_DEVICE_DVD)) || (device.MaxMediaSizeExist && device.MaxMediaSize < Settings.Default.MIN_HDD_SIZE);
        }

        /// <summary>
        /// Adds one MemoryInfo for each CIM_PhysicalMemory that realizes each CIM_Memory on the
        /// host. Returns true if any was added.
        /// </summary>
        private static bool GetMemoryInfo(IWSManClient wsmanClient, ICollection<MemoryInfo> colMemoryInfo)
        {
            bool foundData = false;

            Collection<CimBase> associated = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient), typeof(CIM_Memory), typeof(CIM_SystemDevice));
            if (associated != null)
            {
                foreach (CIM_Memory memory in associated)
                {
                    // A CIM_Memory with no accessible physical memory is logged and skipped, and
                    // the loop continues with the next one.
                    Collection<CimBase> associated2 = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, memory.Reference, typeof(CIM_PhysicalMemory), typeof(CIM_Realizes));
                    if (associated2 != null)
                    {
                        foreach (CimBase cimBase in associated2)
                        {
                            CIM_PhysicalMemory physicalMemory = (CIM_PhysicalMemory)cimBase;

                            MemoryInfo memoryInfo = new MemoryInfo();

                            if (physicalMemory.CapacityExist)
                            {
                                // Capacity in bytes becomes MiB. Worked example: 8,589,934,592
                                // divided by 1024 twice gives 8,192.
                                memoryInfo.MemorySize = (int)((long)physicalMemory.Capacity / 1024 / 1024);
                            }

                            if (physicalMemory.SpeedExist)
                            {
                                memoryInfo.MemorySpeed = (int)physicalMemory.Speed;
                            }

                            if (physicalMemory.MemoryTypeExist)
                            {
                                // Enum.ToObject keeps any numeric value, including one that has no
                                // named MemoryType member.
                                memoryInfo.memoryType = (MemoryType)System.Enum.ToObject(typeof(MemoryType), physicalMemory.MemoryType);
                            }

                            colMemoryInfo.Add(memoryInfo);
                            // A memory entry counts as found even when none of its optional
                            // properties were present.
                            foundData = true;
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Event, "EXECUT-GMI1", "Unable to access CIM_PhysicalMemory for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Event, "EXECUT-GMI2", "Unable to access CIM_Memory for host: " + wsmanClient.Connection.Host);
            }

            return foundData;
        }
    }
}
