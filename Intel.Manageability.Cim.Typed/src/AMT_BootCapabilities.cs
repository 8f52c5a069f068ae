namespace Intel.Manageability.Cim.Typed
{
  using System;
  using System.Xml.Serialization;
  using System.Collections.ObjectModel;
  using System.Globalization;
  
  using Intel.Manageability;
  using Intel.Manageability.WSManagement;
  using Intel.Manageability.Cim;
  using Intel.Manageability.Cim.Typed;
                
  /// <SUMMARY>
  /// Defines the contents of the creation class for AMT_BootCapabilities classes.
  ///
  /// AMT Specific Class
  ///
  /// Specifies what boot options are supported in a platform.
  /// </SUMMARY>
  [Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootCapabilities")]
  [XmlRoot("AMT_BootCapabilities", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootCapabilities", IsNullable = false)]
  public class AMT_BootCapabilities : CIM_Capabilities
  {
    /// <SUMMARY>
    /// Creates a new AMT_BootCapabilities instance
    /// </SUMMARY>
    public AMT_BootCapabilities()
    : base()
    {
    }

	  ///<SUMMARY>
    /// Creates a new AMT_BootCapabilities instance with the given XML instance data
    /// </SUMMARY>
    /// <param name="xml">The serialized instance</param>
    public AMT_BootCapabilities(string xml) : base((IWSManClient)null) 
    {
       // The client passed to the base is null, so this instance holds only what Deserialize reads
       // from the given XML.
       Deserialize(xml);
    }

    /// <SUMMARY>
    /// Creates a new AMT_BootCapabilities instance connected to a real device
    /// </SUMMARY>
    /// <param name="client">The WS client</param>
    public AMT_BootCapabilities(IWSManClient client) 
    : base(client)
    {
    }

    /// <summary>
    /// Remove, Exist and the property all address the field through the same literal name. A
    /// spelling change in one of the three strings splits them apart with no compile error.
    /// </summary>
    public virtual void RemoveAMTSecureBootControl() {
      RemoveField("AMTSecureBootControl");
    }

    /// <summary>
    /// Test this before reading AMTSecureBootControl when a device may leave the field out, since
    /// the getter indexes the first value without checking presence.
    /// </summary>
    public virtual bool AMTSecureBootControlExist {
       get {
         return ContainsField("AMTSecureBootControl");
       }
    }

    ///<SUMMARY>
    /// Indicates 802.1x Auth device boot selection support.
    ///Boolean. This property can be modified by a suitably privileged user. 
    ///*  true: 802.1x UEFI option available. 
    ///*  false: 802.1x UEFI option not available.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool AMTSecureBootControl
		{
			// Only the first value of the field is read. bool.Parse accepts "true" or "false" in
			// any letter case, with surrounding white space. Anything else throws FormatException,
			// including the "1" and "0" forms that XML Schema also allows for booleans.
			get
			{
				return bool.Parse(this["AMTSecureBootControl"][0]);
			}
      set
      {
        // bool.ToString yields "True" or "False". Lowercasing gives the XML Schema form "true" or
        // "false". The invariant culture keeps the output the same whatever the thread culture is.
        SetOrAddField("AMTSecureBootControl", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveBIOSPause() {
      RemoveField("BIOSPause");
    }

    /// <summary>
    /// AMT_BootSettingData has a BIOSPause field as well. There it requests the pause for the next
    /// boot, while here it reports whether the option is offered.
    /// </summary>
    public virtual bool BIOSPauseExist {
       get {
         return ContainsField("BIOSPause");
       }
    }

    ///<SUMMARY>
    /// Indicates Setup and Configuration/WinRE boot selection support. Boolean.
    ///This property can be modified by a suitably privileged user.
    ///*  true: BIOS Pause option available.
    ///*  false: BIOS Pause option not available.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool BIOSPause
		{
			get
			{
				// Same parsing rule as AMTSecureBootControl: only "true" or "false", any case, is
				// accepted, or FormatException is thrown.
				return bool.Parse(this["BIOSPause"][0]);
			}
      set
      {
        // Stored lowercase so the text matches what the boolean getters and the XML form expect.
        SetOrAddField("BIOSPause", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveBIOSReflash() {
      RemoveField("BIOSReflash");
    }

    public virtual bool BIOSReflashExist {
       get {
         return ContainsField("BIOSReflash");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Force Bios Reflash boot option is supported boolean.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool BIOSReflash
		{
			get
			{
				// A field sent by the device with a value other than true or false fails here
				// rather than reading as false.
				return bool.Parse(this["BIOSReflash"][0]);
			}
      set
      {
        SetOrAddField("BIOSReflash", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveBIOSSecureBoot() {
      RemoveField("BIOSSecureBoot");
    }

    public virtual bool BIOSSecureBootExist {
       get {
         return ContainsField("BIOSSecureBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates Secure Boot support. Boolean.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Secure Boot option available.
    ///*  false: Secure Boot option not available.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool BIOSSecureBoot
		{
			get
			{
				// Reports whether Secure Boot is offered. The choice for the next boot is
				// EnforceSecureBoot on AMT_BootSettingData.
				return bool.Parse(this["BIOSSecureBoot"][0]);
			}
      set
      {
        SetOrAddField("BIOSSecureBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveBIOSSetup() {
      RemoveField("BIOSSetup");
    }

    public virtual bool BIOSSetupExist {
       get {
         return ContainsField("BIOSSetup");
       }
    }

    ///<SUMMARY>
    /// Indicates Setup and Configuration boolean.
    ///*  true: Setup and Configuration boot option available.
    ///*  false: Setup and Configuration boot option not available.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool BIOSSetup
		{
			get
			{
				return bool.Parse(this["BIOSSetup"][0]);
			}
      set
      {
        SetOrAddField("BIOSSetup", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveConfigurationDataReset() {
      RemoveField("ConfigurationDataReset");
    }

    public virtual bool ConfigurationDataResetExist {
       get {
         return ContainsField("ConfigurationDataReset");
       }
    }

    ///<SUMMARY>
    /// Indicates Configuration Data Reset also referred to as BIOS Reverts to
    ///Default Setting support boolean.
    ///This property can be modified by a suitably privileged user.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false:  Not Supported. This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ConfigurationDataReset
		{
			get
			{
				return bool.Parse(this["ConfigurationDataReset"][0]);
			}
      set
      {
        SetOrAddField("ConfigurationDataReset", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceCDorDVDBoot() {
      RemoveField("ForceCDorDVDBoot");
    }

    public virtual bool ForceCDorDVDBootExist {
       get {
         return ContainsField("ForceCDorDVDBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates support for boot option for Force CD/DVD Boot.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceCDorDVDBoot
		{
			get
			{
				// Parsing happens on each read, so a malformed value throws every time the
				// property is read, not once at load.
				return bool.Parse(this["ForceCDorDVDBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceCDorDVDBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceDiagnosticBoot() {
      RemoveField("ForceDiagnosticBoot");
    }

    public virtual bool ForceDiagnosticBootExist {
       get {
         return ContainsField("ForceDiagnosticBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Force Diagnostic boot option is supported boolean.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceDiagnosticBoot
		{
			get
			{
				return bool.Parse(this["ForceDiagnosticBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceDiagnosticBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceHardDriveBoot() {
      RemoveField("ForceHardDriveBoot");
    }

    public virtual bool ForceHardDriveBootExist {
       get {
         return ContainsField("ForceHardDriveBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Force Hard Drive boot option is supported boolean.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceHardDriveBoot
		{
			get
			{
				return bool.Parse(this["ForceHardDriveBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceHardDriveBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceHardDriveSafeModeBoot() {
      RemoveField("ForceHardDriveSafeModeBoot");
    }

    public virtual bool ForceHardDriveSafeModeBootExist {
       get {
         return ContainsField("ForceHardDriveSafeModeBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Force HardDrive SafeMode boot option is supported boolean.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceHardDriveSafeModeBoot
		{
			get
			{
				return bool.Parse(this["ForceHardDriveSafeModeBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceHardDriveSafeModeBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForcePXEBoot() {
      RemoveField("ForcePXEBoot");
    }

    public virtual bool ForcePXEBootExist {
       get {
         return ContainsField("ForcePXEBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Network Boot with PREBOOT boot option is supported
    ///boolean.
    ///true indicates Supported.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForcePXEBoot
		{
			get
			{
				// Reports support only. Reading it never changes the boot target.
				return bool.Parse(this["ForcePXEBoot"][0]);
			}
      set
      {
        SetOrAddField("ForcePXEBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceUEFIHTTPSBoot() {
      RemoveField("ForceUEFIHTTPSBoot");
    }

    public virtual bool ForceUEFIHTTPSBootExist {
       get {
         return ContainsField("ForceUEFIHTTPSBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates support for HTTPS Boot override.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceUEFIHTTPSBoot
		{
			get
			{
				// HTTPS boot support. The enabled state is UEFIHTTPSBootEnabled on
				// AMT_BootSettingData.
				return bool.Parse(this["ForceUEFIHTTPSBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceUEFIHTTPSBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceUEFIPBABoot() {
      RemoveField("ForceUEFIPBABoot");
    }

    public virtual bool ForceUEFIPBABootExist {
       get {
         return ContainsField("ForceUEFIPBABoot");
       }
    }

    ///<SUMMARY>
    /// Indicates support for UEFI PBA boot. This property can be modified by a
    ///suitably privileged user.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceUEFIPBABoot
		{
			get
			{
				// PBA boot support. The enabled state is UEFILocalPBABootEnabled on
				// AMT_BootSettingData.
				return bool.Parse(this["ForceUEFIPBABoot"][0]);
			}
      set
      {
        SetOrAddField("ForceUEFIPBABoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForceWinREBoot() {
      RemoveField("ForceWinREBoot");
    }

    public virtual bool ForceWinREBootExist {
       get {
         return ContainsField("ForceWinREBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates support for boot option for Force WinRE Boot.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForceWinREBoot
		{
			get
			{
				// WinRE boot support. The enabled state is WinREBootEnabled on
				// AMT_BootSettingData.
				return bool.Parse(this["ForceWinREBoot"][0]);
			}
      set
      {
        SetOrAddField("ForceWinREBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveForcedProgressEvents() {
      RemoveField("ForcedProgressEvents");
    }

    public virtual bool ForcedProgressEventsExist {
       get {
         return ContainsField("ForcedProgressEvents");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Forced Progress Events boolean.
    ///*  true: Forced Progress Events supported.
    ///*  false: Forced Progress Events not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ForcedProgressEvents
		{
			get
			{
				return bool.Parse(this["ForcedProgressEvents"][0]);
			}
      set
      {
        SetOrAddField("ForcedProgressEvents", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveIDER() {
      RemoveField("IDER");
    }

    public virtual bool IDERExist {
       get {
         return ContainsField("IDER");
       }
    }

    ///<SUMMARY>
    /// Indicates support for Media Redirection (also referred to as  IDER)
    ///boolean.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool IDER
		{
			get
			{
				// Media redirection support. The request for the next boot is UseIDER on
				// AMT_BootSettingData.
				return bool.Parse(this["IDER"][0]);
			}
      set
      {
        SetOrAddField("IDER", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveKeyboardLock() {
      RemoveField("KeyboardLock");
    }

    public virtual bool KeyboardLockExist {
       get {
         return ContainsField("KeyboardLock");
       }
    }

    ///<SUMMARY>
    /// Indicates whether locking the keyboard is supported.
    ///This property can be modified by a suitably privileged user.
    ///true indicates Supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool KeyboardLock
		{
			get
			{
				return bool.Parse(this["KeyboardLock"][0]);
			}
      set
      {
        SetOrAddField("KeyboardLock", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemovePlatformErase() {
      RemoveField("PlatformErase");
    }

    public virtual bool PlatformEraseExist {
       get {
         return ContainsField("PlatformErase");
       }
    }

    ///<SUMMARY>
    /// Indicates the type of platform erase (Disk Wipe) operation supported.
    ///uint32.
    ///Defines as a bitmap the platform erase options supported. This property
    ///can be modified by a suitably privileged user.
    ///*  bit 0: Simple Disk Wipe only.
    ///*  bit 1: Simple Disk Wipe with chipset erase.
    ///*  bit 2: Full Disk Wipe, no chipset erase.
    ///*  bit 3: Full Disk Wipe with chipset erase.
    ///* bits 4-31: Reserved.For bits 0-3, a value of 1 indicates supported and
    ///a value of 0 indicates not supported. Only one option as above is
    ///available to the platform.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual uint PlatformErase
		{
			get
			{
				// UInt32.Parse with the invariant culture takes plain decimal text. A leading sign
				// and surrounding white space are accepted. "-1" or anything above 4294967295
				// throws OverflowException, and a hex form such as "0x8" throws FormatException.
				return UInt32.Parse(this["PlatformErase"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        // Written as decimal text. Bits 0 to 3 each flag one erase option, and only one is
        // offered. Full Disk Wipe with chipset erase alone is 1 << 3 = 8, stored as "8", while
        // Simple Disk Wipe only is 1 << 0 = 1.
        SetOrAddField("PlatformErase", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemovePowerButtonLock() {
      RemoveField("PowerButtonLock");
    }

    public virtual bool PowerButtonLockExist {
       get {
         return ContainsField("PowerButtonLock");
       }
    }

    ///<SUMMARY>
    ///Indicates that locking the power button is supported.
    ///true indicates Supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool PowerButtonLock
		{
			get
			{
				return bool.Parse(this["PowerButtonLock"][0]);
			}
      set
      {
        SetOrAddField("PowerButtonLock", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveResetButtonLock() {
      RemoveField("ResetButtonLock");
    }

    public virtual bool ResetButtonLockExist {
       get {
         return ContainsField("ResetButtonLock");
       }
    }

    ///<SUMMARY>
    /// Indicates whether locking the reset button is supported.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool ResetButtonLock
		{
			get
			{
				return bool.Parse(this["ResetButtonLock"][0]);
			}
      set
      {
        SetOrAddField("ResetButtonLock", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveSOL() {
      RemoveField("SOL");
    }

    public virtual bool SOLExist {
       get {
         return ContainsField("SOL");
       }
    }

    ///<SUMMARY>
    /// Indicates support for Serial Over LAN boolean.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool SOL
		{
			get
			{
				// Serial Over LAN support. The request for the next boot is UseSOL on
				// AMT_BootSettingData.
				return bool.Parse(this["SOL"][0]);
			}
      set
      {
        SetOrAddField("SOL", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveSecureErase() {
      RemoveField("SecureErase");
    }

    public virtual bool SecureEraseExist {
       get {
         return ContainsField("SecureErase");
       }
    }

    ///<SUMMARY>
    /// Indicates support for selecting a secure erase boot option.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool SecureErase
		{
			get
			{
				return bool.Parse(this["SecureErase"][0]);
			}
      set
      {
        SetOrAddField("SecureErase", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveSleepButtonLock() {
      RemoveField("SleepButtonLock");
    }

    public virtual bool SleepButtonLockExist {
       get {
         return ContainsField("SleepButtonLock");
       }
    }

    ///<SUMMARY>
    /// Indicates whether locking the Sleep button is supported.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool SleepButtonLock
		{
			get
			{
				return bool.Parse(this["SleepButtonLock"][0]);
			}
      set
      {
        SetOrAddField("SleepButtonLock", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveUEFIWiFiCoExistenceAndProfileShare() {
      RemoveField("UEFIWiFiCoExistenceAndProfileShare");
    }

    public virtual bool UEFIWiFiCoExistenceAndProfileShareExist {
       get {
         return ContainsField("UEFIWiFiCoExistenceAndProfileShare");
       }
    }

    ///<SUMMARY>
    /// Indicates support of the ProfileShareOnUEFIMeBootSupported Option.
    ///Boolean type.True indicates Supported.
    ///*  True: Supported.
    ///*  False: Not Supported.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool UEFIWiFiCoExistenceAndProfileShare
		{
			get
			{
				// The field name differs from the option named in its description, and the literal
				// here is what the device matches.
				return bool.Parse(this["UEFIWiFiCoExistenceAndProfileShare"][0]);
			}
      set
      {
        SetOrAddField("UEFIWiFiCoExistenceAndProfileShare", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveUserPasswordBypass() {
      RemoveField("UserPasswordBypass");
    }

    public virtual bool UserPasswordBypassExist {
       get {
         return ContainsField("UserPasswordBypass");
       }
    }

    ///<SUMMARY>
    /// Indicates whether bypassing or supplying the user password is supported
    ///boolean.
    ///*  true: Supported.
    ///*  false: Not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool UserPasswordBypass
		{
			get
			{
				return bool.Parse(this["UserPasswordBypass"][0]);
			}
      set
      {
        SetOrAddField("UserPasswordBypass", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveVerbosityQuiet() {
      RemoveField("VerbosityQuiet");
    }

    public virtual bool VerbosityQuietExist {
       get {
         return ContainsField("VerbosityQuiet");
       }
    }

    ///<SUMMARY>
    /// Indicates whether verbosity quiet is supported boolean.
    ///*  true: Verbosity quiet supported.
    ///*  false: Verbosity quiet not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool VerbosityQuiet
		{
			get
			{
				return bool.Parse(this["VerbosityQuiet"][0]);
			}
      set
      {
        SetOrAddField("VerbosityQuiet", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveVerbosityScreenBlank() {
      RemoveField("VerbosityScreenBlank");
    }

    public virtual bool VerbosityScreenBlankExist {
       get {
         return ContainsField("VerbosityScreenBlank");
       }
    }

    ///<SUMMARY>
    /// Indicates support for selecting a verbosity mode of blank boolean.
    ///*  true: Supported.
    ///*  false: Not supported.This property can be modified by a suitably
    ///privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool VerbosityScreenBlank
		{
			get
			{
				return bool.Parse(this["VerbosityScreenBlank"][0]);
			}
      set
      {
        SetOrAddField("VerbosityScreenBlank", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveVerbosityVerbose() {
      RemoveField("VerbosityVerbose");
    }

    public virtual bool VerbosityVerboseExist {
       get {
         return ContainsField("VerbosityVerbose");
       }
    }

    ///<SUMMARY>
    /// Indicates whether verbosity verbose is supported boolean.
    ///*  true: Verbosity verbose supported.
    ///*  false: Verbosity verbose not supported.
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool VerbosityVerbose
		{
			get
			{
				return bool.Parse(this["VerbosityVerbose"][0]);
			}
      set
      {
        SetOrAddField("VerbosityVerbose", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    /// <SUMMARY>
    /// Enumerates all the available instances of AMT_BootCapabilities .
    /// </SUMMARY>
    /// <param name="client">the WS client</param>
    /// <param name="cimKeys">the keys of the object instance</param>
    /// <returns>The enumerated instances</returns>
    public static new Collection<AMT_BootCapabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
    {
      // Static members do not dispatch virtually. Calling Enumerate through CIM_Capabilities runs
      // the base method, not this one, so call it on this class to get typed AMT_BootCapabilities
      // items.
      return new Collection<AMT_BootCapabilities>(CimBase.Enumerate<AMT_BootCapabilities>(client, cimKeys));
    }

    /// <SUMMARY>
    /// Enumerates all the available instances of AMT_BootCapabilities .
    /// </SUMMARY>
    /// <param name="client">the WS client</param>
    /// <returns>The enumerated instances</returns>
    public static new Collection<AMT_BootCapabilities> Enumerate(IWSManClient client)
    {
      // Same as the keyed overload but with no key filter. The result is wrapped in a Collection
      // of this type.
      return new Collection<AMT_BootCapabilities>(CimBase.Enumerate<AMT_BootCapabilities>(client));
    }

    /// <SUMMARY>
    /// Deletes a specific AMT_BootCapabilities instance
    /// </SUMMARY>
    /// <param name="client">The WS client</param>
    public static new void Delete(IWSManClient client)
    {
      // The type argument selects which class is deleted. The client selects the device.
      CimBase.Delete<AMT_BootCapabilities>(client);
    }

    /// <SUMMARY>
    /// Defines the keys of AMT_BootCapabilities as defined on the device.
    /// </SUMMARY>
    public new class CimKeys : CIM_Capabilities.CimKeys
    {
      /// <SUMMARY>
      /// Creates a new instance of CimKeys.
      /// </SUMMARY>
      public CimKeys() 
      : base()
      {
      }

    }
  }
}
