/*
 * Splits the raw SMBIOS table returned by WMI into single structures and lets callers pick them by
 * type. The first call to GetRawBiosStructByType queries MSSmBios_RawSMBiosTables and fills a
 * static list that later calls reuse, whatever scope they pass; while the list is still empty,
 * each call queries again. Each structure is cut out as its formatted area plus the string set
 * that ends in two zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace RalvaVik.DataAccess.SmbiosData
{
    public static class SmbiosReader
    {
        private static readonly List<byte[]> RawSmbiosStructList = new List<byte[]>();

        public static IEnumerable<byte[]> GetRawBiosStructByType(ManagementScope mgmtScope, int type)
        {
            if (RawSmbiosStructList.Count == 0)
            {
                GetSmbiosRawDataBytes(mgmtScope);
            }

            // Byte 0 of each structure is its type; Where is lazy, so the filter runs over the
            // shared list when the caller enumerates the result.
            return RawSmbiosStructList.Where(table => table[0] == type);
        }

        private static void GetSmbiosRawDataBytes(ManagementScope mgmtScope)
        {
            byte[] data = null;
            if (mgmtScope.IsConnected)
            {
                var query = new SelectQuery("MSSmBios_RawSMBiosTables");
                using (var cimCollection = new ManagementObjectSearcher(mgmtScope, query).Get())
                {
                    // Only the first WMI instance is used; its SMBiosData property holds all
                    // structures back to back.
                    var queryObj =
                        cimCollection.Cast<ManagementObject>()
                            .FirstOrDefault();
                    if (queryObj != null)
                    {
                        data = (byte[]) queryObj["SMBiosData"];
                    }
                }
            }
            if (data != null)
            {
                ParseIntoSmbiosRawStructs(data);
            }
        }

        private static void ParseIntoSmbiosRawStructs(byte[] rawSmbiosBytes)
        {
            try
            {
                int start = 0;
                // Each step advances by at least 2 bytes, since GetTableLength counts the
                // terminating pair, so the loop ends; a -1 or an exception stops parsing but keeps
                // the structures already added.
                while (start < rawSmbiosBytes.Length)
                {
                    int structLength = GetTableLength(rawSmbiosBytes, start);
                    if (structLength != -1)
                    {
                        byte[] rawStructure =
                            rawSmbiosBytes.Skip(start)
                                .Take(structLength)
                                .ToArray();
                        RawSmbiosStructList.Add(rawStructure);
                        start += structLength;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Caught an exception in ParseIntoSmbiosRawStructs. " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the length of the complete SMBIOS table by parsing till two consecutive null bytes are found
        /// </summary>
        private static int GetTableLength(byte[] rawSmbiosBytes, int offset)
        {
            // The search for the double zero starts after the formatted area so zero bytes inside
            // it are not taken as the end. Example: a structure at offset 0 with length byte 5 and
            // no strings has zeros at 5 and 6, giving 5 - 0 + 2 = 7.
            var startPosition = offset;
            var structLength = rawSmbiosBytes[offset + 1];
            if (structLength < rawSmbiosBytes.Length)
            {
                offset += structLength;
                while (offset < rawSmbiosBytes.Length - 1)
                {
                    if ((rawSmbiosBytes[offset] == 0) && (rawSmbiosBytes[offset + 1] == 0))
                        return (offset - startPosition + 2);
                    offset++;
                }
            }
            return -1;
        }
    }
}
