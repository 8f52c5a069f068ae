using Intel.Management.Wsman;
using System;

namespace RalvaVik.DataAccess
{
    public class WsmanData
    {
        /// <summary>
        /// GetBootCapabilities sets only SecureErase and Ider, so every other flag keeps false.
        /// </summary>
        public class BootCapabilities
        {
            public bool Sol { get; set; }
            public bool LockPowerButton { get; set; }
            public bool LockResetButton { get; set; }
            public bool LockKeyboard { get; set; }
            public bool LockSleepButton { get; set; }
            public bool UserPasswordBypass { get; set; }
            public bool ForceProgressEvents { get; set; }
            public bool ConfigurationDataReset { get; set; }
            public bool SafeMode { get; set; }
            public bool BiosReflash { get; set; }
            public bool BiosSetup { get; set; }
            public bool BiosPause { get; set; }
            public bool PxeBoot { get; set; }
            public bool DiagnosticsBoot { get; set; }
            public bool HardDriveBoot { get; set; }
            public bool CdOrDvdBoot { get; set; }
            public bool FirmwareVerbosityQuiet { get; set; }
            public bool FirmwareVerbosityVerbose { get; set; }
            public bool FirmwareVerbosityScreenBlank { get; set; }
            public bool BiosSecureBoot { get; set; }
            public bool Ider { get; set; }
            public bool SecureErase { get; set; }
        }

        public class PwrMgmtCapabilities
        {
            /// <summary>
            /// Values are filled by casting parsed ints, so an unlisted number such as 20 is still
            /// stored as an undefined enum value without error.
            /// </summary>
            public enum enumPowerStatesSupported
            {
                Unknown = 0,
                Other = 1,
                On = 2,
                SleepLight = 3,
                SleepDeep = 4,
                PowerCycle_Off_Soft = 5,
                Off_Hard = 6,
                Hibernate = 7,
                Off_Soft = 8,
                PowerCycle_Off_Hard = 9,
                Master_Bus_Reset = 10,
                NMI = 11,
                Off_Soft_Graceful = 12,
                Off_Hard_Graceful = 13,
                MasterBusReset_Graceful = 14,
                PowerCycle_OffSoft_Graceful = 15,
                PowerCycle_OffHard_Graceful = 16,
                VendorSpecific = 32767
            };
            /// <summary>
            /// Stays null when the instance has no PowerStatesSupported property.
            /// </summary>
            public enumPowerStatesSupported[] PowerStatesSupported;
            public enumPowerStatesSupported[] PowerChangeCapabilities;
            /// <summary>
            /// Stays "None" unless the first PowerChangeCapabilities entry is Other and the
            /// instance has this property.
            /// </summary>
            public string OtherPowerChangeCapabilities = "None";
        }

        public  BootCapabilities BCaps;
        public  PwrMgmtCapabilities PmCaps;

        private string _username;
        private string _password;

        /// <summary>
        /// The body is empty, so every call has no effect beyond building its argument string.
        /// </summary>
        private static void DEBUGSTMT(string str)
        {
        }
       
        private IWsmanConnection _wsmanConnection;

        /// <summary>
        /// Holds "True" when no allowed control mode equals 1, "False" when one does, and "Unknown"
        /// when credentials, connection or query fail. It stays null until CheckIfCcmIsDisabled
        /// runs.
        /// </summary>
        public string IsCcmDisabled { get; set; }

        /// <summary>
        /// See if mLMS allows CCM, and set IsCcmDisabled accordingly.
        /// 
        /// [UINT32]AllowedControlModes- "1" means client control mode is allowed. If we dont see 1 then we know that we cant do CCM via mLMS
        /// 
        /// </summary>
        public void CheckIfCcmIsDisabled()
        {
            if (!MicroLMS.IsLmsOruLmsRunning())
            {
                MicroLMS.StartMicroLms();
            }

            //AMT mLMS CCM IP Local host wsman checks here
            DEBUGSTMT("DEBUG: entered func CheckIfCcmIsEnabled()");

            // Get ID and PASS for mLMS WSMAN connection.
            string id = null;
            string pass = null;
            // Only a NullReferenceException is caught, which happens when MeDriver or its account
            // array is null. Either case ends the check with "Unknown".
            try
            {
                id = VproData.MeDriver.LocalSystemAccount[0];
                pass = VproData.MeDriver.LocalSystemAccount[1];
            }
            catch (NullReferenceException ex)
            {
                DEBUGSTMT("Unable to get $$OsAdmin account, ME answer is not AMT_STATUS_SUCCESS, exception msg: " + ex.Message);
                IsCcmDisabled = "Unknown";
                return;
            }


            // Configure connection
            IWsmanConnection wsManIdentify;
            wsManIdentify = new WsmanConnection
            {
                Address = "http://127.0.0.1:16992/wsman",
                AuthenticationScheme = "Digest",
                Username = id,
                Password = pass
            };
            // Identify the device.
            try
            {
                // Identify checks the endpoint and credentials before the query. On failure the
                // method stops mLMS and records "Unknown".
                IManagedInstance resultInstance = wsManIdentify.Identify();
                DEBUGSTMT(string.Format("DEBUG: Status of mLMS connection is {0}", resultInstance.Connection));
            }
            catch (WsmanConnectionException ex)
            {
                Console.WriteLine("Identify mLMS connection: " + ex.Message);
                MicroLMS.StopMicroLms();
                IsCcmDisabled = "Unknown";
                return;
            }

            // Create the wsman grammar to get the host based setup service
            IManagedReference reference = wsManIdentify.NewReference("SELECT * FROM IPS_HostBasedSetupService WHERE Name='Intel(r) AMT Host Based Setup Service'");

            try
            {
                // Go through the allowed control modes
                foreach (var amtControlMode in reference.Get().GetProperty("AllowedControlModes"))
                {
                    if(amtControlMode.ToString() == "1")
                    {
                        IsCcmDisabled = "False";
                        return;
                    }
                }

                // After finishing, we will close out the connections
                wsManIdentify.Close();
                MicroLMS.StopMicroLms();
                IsCcmDisabled = "True";

            }
            catch (WsmanConnectionException ex)
            {
                Console.WriteLine("Retreiving information from mLMS: " + ex.Message);
                MicroLMS.StopMicroLms();
                IsCcmDisabled = "Unknown";
            }
            catch (Exception ex)
            {
                Console.WriteLine("General exception in IsCcmAllowed: " + ex.Message);
                MicroLMS.StopMicroLms();
                IsCcmDisabled = "Unknown";
            }
        }

        /// <summary>
        /// Read the boot capabilities (Secure Erase and IDER) over wsman. Returns null on failure.
        /// </summary>
        public BootCapabilities GetBootCapabilities()
        {
            // Get ID and PASS for WSMAN
            string id = null;
            string pass = null;
            try
            {
                id = VproData.MeDriver.LocalSystemAccount[0];
                pass = VproData.MeDriver.LocalSystemAccount[1];
            }
            catch (NullReferenceException ex)
            {
                DEBUGSTMT("Unable to get $$OsAdmin account, ME answer is not AMT_STATUS_SUCCESS, exception msg: " + ex.Message);
                return null;
            }

            IWsmanConnection wsManMaster;
            // Configure wsman connection
            wsManMaster = new WsmanConnection
            {
                Address = "http://127.0.0.1:16992/wsman",
                AuthenticationScheme = "Digest",
                Username = id,
                Password = pass
            };

            // Identify the device.
            try
            {
                // A failed Identify closes the connection and returns null before any query runs.
                wsManMaster.Identify();
                DEBUGSTMT("WSMan connection successful.");
            }
            catch (WsmanConnectionException ex)
            {
                Console.WriteLine("Issue with WSMAN connection: " + ex.Message);
                wsManMaster.Close();
                return null;
            }

            // Query the boot capabilities
            try
            {
                // Set up for for query
                IManagedReference reference = wsManMaster.NewReference("SELECT * FROM AMT_BootCapabilities WHERE InstanceID='Intel(r) AMT:BootCapabilities 0'");
                // Fetches the single instance named by the InstanceID filter.
                IManagedInstance resultInstance = reference.Get();

                var newBCaps = new BootCapabilities();

                
                // A null property leaves the flag false. bool.Parse accepts "true" or "false" in
                // any case, and other text throws into the catch, which returns null.
                if (!resultInstance.GetProperty("SecureErase").IsNull)
                {
                    newBCaps.SecureErase = bool.Parse(resultInstance.GetProperty("SecureErase").ToString());
                }

                if (!resultInstance.GetProperty("IDER").IsNull)
                {
                    newBCaps.Ider = bool.Parse(resultInstance.GetProperty("IDER").ToString());
                }

                DEBUGSTMT($"BootCapabilities.SecureErase: {newBCaps.SecureErase}");
                DEBUGSTMT($"BootCapabilities.IDER: {newBCaps.Ider}");


                // Closed only after both flags are read, so the result is returned over a finished
                // connection.
                wsManMaster.Close();

                return newBCaps;
            }
            catch (Exception ex) // on any failure, return null.
            {
                DEBUGSTMT("exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Check wsman for the PowerManagementCapabilities
        /// </summary>
        public PwrMgmtCapabilities GetPwrMgmtCapabilities()
        {
            // Get ID and PASS for WSMAN
            string id = null;
            string pass = null;
            try
            {
                id = VproData.MeDriver.LocalSystemAccount[0];
                pass = VproData.MeDriver.LocalSystemAccount[1];
            }
            catch (NullReferenceException ex)
            {
                DEBUGSTMT("Unable to get $$OsAdmin account, ME answer is not AMT_STATUS_SUCCESS, exception msg: " + ex.Message);
                return null;
            }

            IWsmanConnection wsManMaster;
            // Configure wsman connection
            wsManMaster = new WsmanConnection
            {
                Address = "http://127.0.0.1:16992/wsman",
                AuthenticationScheme = "Digest",
                Username = id,
                Password = pass
            };

            // Identify the device.
            try
            {
                wsManMaster.Identify();
                DEBUGSTMT("WSMan connection successful.");
            }
            catch (WsmanConnectionException ex)
            {
                Console.WriteLine("Issue with WSMAN connection: " + ex.Message);
                wsManMaster.Close();
                return null;
            }

            // Query the power management capabilities
            try
            {
                // Set up for for query
                IManagedReference reference = wsManMaster.NewReference("SELECT * FROM CIM_PowerManagementCapabilities WHERE InstanceID='Intel(r) AMT:PowerManagementCapabilities 0'");
                IManagedInstance resultInstance = reference.Get();

                var newPmCaps = new PwrMgmtCapabilities();


                if (!resultInstance.GetProperty("PowerStatesSupported").IsNull) {
                    // Count sizes the array, and each item's text is parsed as a decimal int and
                    // cast to the enum. For example, items "2" and "8" become On and Off_Soft.
                    int count = resultInstance.GetProperty("PowerStatesSupported").Count;
                    newPmCaps.PowerStatesSupported = new PwrMgmtCapabilities.enumPowerStatesSupported[count];
                    for (int i = 0; i < count; i++)
                    {
                        // A non-numeric item makes int.Parse throw, and the whole method then
                        // returns null.
                        int char_to_int = int.Parse(resultInstance.GetProperty("PowerStatesSupported").Item(i).ToString());
                        newPmCaps.PowerStatesSupported[i] = (PwrMgmtCapabilities.enumPowerStatesSupported)char_to_int;
                        DEBUGSTMT($"WsMan. pss enum value = {char_to_int}. PowerStateSupported[{i}]: {newPmCaps.PowerStatesSupported[i]}");
                    }
                }


                if (!resultInstance.GetProperty("PowerChangeCapabilities").IsNull)
                {
                    int count = resultInstance.GetProperty("PowerChangeCapabilities").Count;
                    newPmCaps.PowerChangeCapabilities = new PwrMgmtCapabilities.enumPowerStatesSupported[count];
                    DEBUGSTMT($"WsMan. count = {count}");
                    for (int i = 0; i < count; i++)
                    {
                        int char_to_int = int.Parse(resultInstance.GetProperty("PowerChangeCapabilities").Item(i).ToString());
                        newPmCaps.PowerChangeCapabilities[i] = (PwrMgmtCapabilities.enumPowerStatesSupported)char_to_int;
                        DEBUGSTMT($"WsMan. pcc enum value = {char_to_int} PowerChangeCapabilities[{i}]: {newPmCaps.PowerChangeCapabilities[i]}");
                    }
                }


                // This needs PowerChangeCapabilities to hold at least one entry; otherwise the
                // exception is caught below and the method returns null. Only the first entry is
                // tested against Other (1). For example, [1, 2] reads
                // OtherPowerChangeCapabilities, while [2, 1] keeps "None".
                if(newPmCaps.PowerChangeCapabilities[0] == PwrMgmtCapabilities.enumPowerStatesSupported.Other)
                {
                    if (!resultInstance.GetProperty("OtherPowerChangeCapabilities").IsNull)
                    {
                        newPmCaps.OtherPowerChangeCapabilities = resultInstance.GetProperty("OtherPowerChangeCapabilities").ToString();
                    }
                }

                DEBUGSTMT("WsMan. OtherPowerChangeCapabilities: " + newPmCaps.OtherPowerChangeCapabilities);


                wsManMaster.Close();

                // Returned only when the query and all parsing succeed; any exception above
                // returns null instead.
                return newPmCaps;
            }
            catch (Exception ex) // on any failure, return null.
            {
                DEBUGSTMT("exception: " + ex.Message);
                return null;
            }

        }



        /// <summary>
        /// Copies the account into _username and _password and then builds and identifies
        /// _wsmanConnection. A NullReferenceException returns before the connection is created. A
        /// failed Identify closes the connection but still leaves it in _wsmanConnection.
        /// </summary>
        private void SetUpConnection()
        {
            try
            {
                _username = VproData.MeDriver.LocalSystemAccount[0];
                _password = VproData.MeDriver.LocalSystemAccount[1];
            }
            catch(NullReferenceException ex)
            {
                DEBUGSTMT("Unable to get $$OsAdmin account, AMT WSMAN answer is not AMT_STATUS_SUCCESS, exception msg: " + ex.Message);
                return;
            }
            

            _wsmanConnection = new WsmanConnection
            {
                Address = "http://127.0.0.1:16992/wsman",
                AuthenticationScheme = "Digest",
                Username = _username,
                Password = _password
            };

            // Identify the device.
            try
            {
                _wsmanConnection.Identify();
                DEBUGSTMT("WSMan connection successful.");
            }
            catch (WsmanConnectionException ex)
            {
                Console.WriteLine("Issue with WSMAN connection: " + ex.Message);
                _wsmanConnection.Close();
            }
        }

        /// <summary>
        /// The two reads are independent, so a null from the first does not stop the second. Both
        /// return null when VproData.MeDriver has no account yet.
        /// </summary>
        public WsmanData()
        {
            BCaps = GetBootCapabilities();
            PmCaps = GetPwrMgmtCapabilities();
        }

    }
}
