/*
 * Reads three agent identifiers from the local-machine key named by Path, trying the default
 * registry view first and the 64-bit view second. The properties start as the text "null" and keep
 * it if neither view has the key. A value missing from a key that is found becomes a real null
 * through the as-string cast. Errors are printed to the console, not thrown.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace RalvaVik.DataAccess
{
    public class EmaAgentData
    {
        public static string Path = @"Software\Intel\EmaAgent";

        public string EndpointId { get; private set; } = "null";
        public string EndpointGroupName{ get; private set; } = "null";
        public string EndpointGroupId{ get; private set; } = "null";

        public EmaAgentData()
        {
            try
            {
                RegistryKey regKey = null;

                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(EmaAgentData.Path,
                    RegistryKeyPermissionCheck.ReadSubTree);

                if (regKey != null)
                {
                    EndpointGroupId = regKey.GetValue("MeshId") as string;
                    EndpointGroupName = regKey.GetValue("MeshName") as string;
                    EndpointId = regKey.GetValue("NodeId") as string;
                }
                else
                {
                    // Reached only when the default view lacks the key, as happens for a 32-bit
                    // process under registry redirection. The same three values are then read from
                    // the 64-bit view.
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                        .OpenSubKey(EmaAgentData.Path, RegistryKeyPermissionCheck.ReadSubTree);
                    if (regKey != null)
                    {
                        EndpointGroupId = regKey.GetValue("MeshId") as string;
                        EndpointGroupName = regKey.GetValue("MeshName") as string;
                        EndpointId = regKey.GetValue("NodeId") as string;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception thrown when reading from registry. " + ex.Message);
            }
        }
    }
}
