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
  /// Defines the contents of the creation class for AMT_BootSettingData classes.
  ///
  /// AMT Specific Class
  ///
  /// Defines boot settings and provides information about available boot
  ///options.
  /// </SUMMARY>
  [Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootSettingData")]
  [XmlRoot("AMT_BootSettingData", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootSettingData", IsNullable = false)]
  public class AMT_BootSettingData : CIM_BootSettingData
  {
    /// <SUMMARY>
    /// Creates a new AMT_BootSettingData instance
    /// </SUMMARY>
    public AMT_BootSettingData()
    : base()
    {
    }

	  ///<SUMMARY>
    /// Creates a new AMT_BootSettingData instance with the given XML instance data
    /// </SUMMARY>
    /// <param name="xml">The serialized instance</param>
    public AMT_BootSettingData(string xml) : base((IWSManClient)null) 
    {
       // The client passed to the base is null, so this instance holds only what Deserialize reads
       // from the given XML.
       Deserialize(xml);
    }

    /// <SUMMARY>
    /// Creates a new AMT_BootSettingData instance connected to a real device
    /// </SUMMARY>
    /// <param name="client">The WS client</param>
    public AMT_BootSettingData(IWSManClient client) 
    : base(client)
    {
    }

    public virtual void RemoveBIOSLastStatus() {
      RemoveField("BIOSLastStatus");
    }

    public virtual bool BIOSLastStatusExist {
       get {
         return ContainsField("BIOSLastStatus");
       }
    }

    ///<SUMMARY>
    /// Subset of CIM_Settingdata.BIOSLastStatus.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual UInt16[] BIOSLastStatus
		{
			get
			{
				// Unlike the scalar fields, every value of the field is converted, not only the
				// first.
				return CimTypesUtils.StringArrayToArray<UInt16>(this["BIOSLastStatus"]);
			}
      set
      {
        // The array is stored as a multi-valued field, one string per element.
        string[] fieldStringArray = CimTypesUtils.ArrayToStringArray<UInt16>(value);
        SetOrAddField("BIOSLastStatus", fieldStringArray);
      }
    }

    ///<SUMMARY>
    /// Indicates whether BIOS Pause pauses before BIOS POST to allow a user
    ///to enter the BIOS Setup.
    ///boolean. * true: BIOS Pause.
    ///*  false: No BIOS Pause.
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool BIOSPause
		{
			get
			{
				// Fields marked CimFieldAttribute(false, true) in this class have no Remove or
				// Exist member, unlike those marked (false, false).
				return bool.Parse(this["BIOSPause"][0]);
			}
      set
      {
        SetOrAddField("BIOSPause", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Indicates whether Setup and Configuration or WinRE boot option is
    ///requested.
    ///boolean. * true: Setup and Configuration Mode.
    ///*  false: Normal boot
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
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

    ///<SUMMARY>
    /// Indicates a boot media selection target device. uint16.
    ///Target of the AMT Boot Config.Valid if BootAction is set to
    ///ForceBootFromAlternateDevice.
    ///* 0:  Primary Boot Device 
    ///* 1:  Secondary Boot Source * 2**16-1: Not Specified * Other values are
    ///reserved.
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual UInt16 BootMediaIndex
		{
			get
			{
				// UInt16.Parse accepts 0 to 65535. "Not Specified" is 2^16 - 1 = 65535, the
				// largest value the type holds, so it round-trips. "65536" throws
				// OverflowException.
				return UInt16.Parse(this["BootMediaIndex"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        // Written as decimal text. Only 0 and 1 name a device, and values 2 to 65534 are reserved
        // per the description.
        SetOrAddField("BootMediaIndex", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveBootguardStatus() {
      RemoveField("BootguardStatus");
    }

    public virtual bool BootguardStatusExist {
       get {
         return ContainsField("BootguardStatus");
       }
    }

    ///<SUMMARY>
    /// Reflects status of the Boot Guard capability of the platform.
    ///uint32 * 0x0:  status of Boot Guard feature unknown.
    ///This value will be set only if the subsystem is operating properly
    ///* 0x1:  Boot Guard in Measurement mode.
    ///* 0x2:  Boot Guard in Verified mode. * 0x3:  Boot Guard not supported.
    ///* 0x4:  Boot Guard in Transition mode - see the Boot Guard Configuration
    ///ACM Status Policy Responses * 0x5:  No record of Boot Guard. This value
    ///will be set when the platform cannot determine Boot Guard status.
    ///*  0x6 - 0xFFFFFFFF:  Reserved
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual UInt32 BootguardStatus
		{
			get
			{
				// Codes listed in hex arrive as decimal text: Verified mode 0x2 is "2" and no
				// record 0x5 is "5". Text such as "0x2" throws FormatException.
				return UInt32.Parse(this["BootguardStatus"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        SetOrAddField("BootguardStatus", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Specifies that a the BIOS to boot with Setup defaults. Note:
    ///Configuration Data Reset also referred to as BIOS Reverts to Default
    ///Setting..
    ///A CIM_BootService.SetBootConfigRole method is used by the ISV to request
    ///the boot media/medium to boot the platform.
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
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

    public virtual void RemoveEnforceSecureBoot() {
      RemoveField("EnforceSecureBoot");
    }

    public virtual bool EnforceSecureBootExist {
       get {
         return ContainsField("EnforceSecureBoot");
       }
    }

    ///<SUMMARY>
    /// Indicates whether UEFI Secure Boot will be enabled.
    ///This property can be modified by a suitably privileged user.
    ///*  true: Force UEFI Secure Boot Enabled
    ///*  false:  Force UEFI Secure Boot Disabled. Note that this setting will
    ///not result in changing BIOS Setup state.
    ///*  false: Force UEFI Secure Boot Disabled
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool EnforceSecureBoot
		{
			get
			{
				return bool.Parse(this["EnforceSecureBoot"][0]);
			}
      set
      {
        SetOrAddField("EnforceSecureBoot", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Gives a generic indication of the amount of progress and error
    ///reporting the firmware is expected to do on the platform.
    ///uint8 mode. * 0  Normal firmware operation
    ///* 1 Minimum CPU operation
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual byte FirmwareVerbosity
		{
			get
			{
				// byte.Parse accepts 0 to 255, and "256" throws OverflowException. The description
				// lists only modes 0 and 1.
				return byte.Parse(this["FirmwareVerbosity"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        SetOrAddField("FirmwareVerbosity", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to send all of its progress code events to
    ///Intel AMT.boolean. * true:  Forced Progress Events
    ///*  false: Normal firmware behavior
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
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

    ///<SUMMARY>
    /// Selects the boot device for an IDER boot.
    ///uint8 device. * 0 CD/DVD or ISO
    ///*  1 Floppy disk or IMG media
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual byte IDERBootDevice
		{
			get
			{
				// Same 0 to 255 parse range. 0 selects CD/DVD or ISO, and 1 selects floppy or IMG
				// media.
				return byte.Parse(this["IDERBootDevice"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        SetOrAddField("IDERBootDevice", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to lock the keyboard.
    ///boolean * true: Keyboard Locked
    ///*  false: Keyboard not locked
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool LockKeyboard
		{
			get
			{
				return bool.Parse(this["LockKeyboard"][0]);
			}
      set
      {
        SetOrAddField("LockKeyboard", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to lock the power button.
    ///boolean * true: Power Button Locked
    ///*  false: Power Button not locked
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool LockPowerButton
		{
			get
			{
				return bool.Parse(this["LockPowerButton"][0]);
			}
      set
      {
        SetOrAddField("LockPowerButton", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to lock the reset button.
    ///boolean. * true: Reset Button Locked
    ///*  false: Reset Button not locked
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool LockResetButton
		{
			get
			{
				return bool.Parse(this["LockResetButton"][0]);
			}
      set
      {
        SetOrAddField("LockResetButton", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to lock the sleep button.
    ///boolean. * true: Sleep Button Locked
    ///*  false: Sleep Button not locked
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool LockSleepButton
		{
			get
			{
				return bool.Parse(this["LockSleepButton"][0]);
			}
      set
      {
        SetOrAddField("LockSleepButton", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveOptionsCleared() {
      RemoveField("OptionsCleared");
    }

    public virtual bool OptionsClearedExist {
       get {
         return ContainsField("OptionsCleared");
       }
    }

    ///<SUMMARY>
    /// Define boot options not explicitly called out in the above list.
    ///A value of TRUE clears the existing options.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool OptionsCleared
		{
			get
			{
				return bool.Parse(this["OptionsCleared"][0]);
			}
      set
      {
        SetOrAddField("OptionsCleared", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    /// <summary>
    /// This overrides the base member, so calls through a CIM_BootSettingData reference reach this
    /// field as well.
    /// </summary>
    public override void RemoveOwningEntity() {
      RemoveField("OwningEntity");
    }

    public override bool OwningEntityExist {
       get {
         return ContainsField("OwningEntity");
       }
    }

    ///<SUMMARY>
    /// Determines the managing entity.
    ///String. * String will be set as Intel(r) AMT.
    ///*  ManageabilitySwitch (6)
    ///*  REDMAgent
    ///*  ManagementConsole
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public override string OwningEntity
		{
			get
			{
				// The string is returned as stored, with no parsing or case change, unlike the
				// boolean fields.
				return GetField("OwningEntity")[0];
			}
      set
      {
        // Stored exactly as given. Case and spelling must match one of the values in the
        // description.
        SetOrAddField("OwningEntity", value);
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
    /// Instructs the firmware to run erase.
    ///boolean. * true: platform erase selected.
    ///*  false: platform erase not selected.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool PlatformErase
		{
			get
			{
				// Here PlatformErase is a boolean selection. In AMT_BootCapabilities the same
				// field name is a uint bitmap, so the two cannot be copied across directly.
				return bool.Parse(this["PlatformErase"][0]);
			}
      set
      {
        SetOrAddField("PlatformErase", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveRPEEnabled() {
      RemoveField("RPEEnabled");
    }

    public virtual bool RPEEnabledExist {
       get {
         return ContainsField("RPEEnabled");
       }
    }

    ///<SUMMARY>
    /// Indicates whether Remote Platform Erase is enabled.
    ///boolean. No action will be taken on set calls
    ///*  true: Remote Platform erase is enabled.
    ///*  false: Remote platform erase is not enabled.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool RPEEnabled
		{
			get
			{
				return bool.Parse(this["RPEEnabled"][0]);
			}
      set
      {
        SetOrAddField("RPEEnabled", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveRSEPassword() {
      RemoveField("RSEPassword");
    }

    public virtual bool RSEPasswordExist {
       get {
         return ContainsField("RSEPassword");
       }
    }

    ///<SUMMARY>
    /// Specifies the remote service element  password.
    ///String. This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual string RSEPassword
		{
			get
			{
				// Read as stored, with no conversion.
				return GetField("RSEPassword")[0];
			}
      set
      {
        // The password text is put in the field as given, with no encoding applied here.
        SetOrAddField("RSEPassword", value);
      }
    }

    ///<SUMMARY>
    /// Specifies that a the BIOS to reflash itself.
    ///boolean. * true: Force the BIOS to reflash itself
    ///*  false: No action.
    ///A CIM_BootService.SetBootConfigRole method is used by the ISV to request
    ///the boot media/medium to boot the platform.
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool ReflashBIOS
		{
			get
			{
				return bool.Parse(this["ReflashBIOS"][0]);
			}
      set
      {
        SetOrAddField("ReflashBIOS", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveSecureBootControlEnabled() {
      RemoveField("SecureBootControlEnabled");
    }

    public virtual bool SecureBootControlEnabledExist {
       get {
         return ContainsField("SecureBootControlEnabled");
       }
    }

    ///<SUMMARY>
    /// Enables AMTSecureBootControl Boot in BIOS.
    ///boolean. This property can be modified by a suitably privileged user.
    ///*  true: Enable 802.1x boot in BIOS
    ///*  false: Disable 802.1x boot in BIOS
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool SecureBootControlEnabled
		{
			get
			{
				return bool.Parse(this["SecureBootControlEnabled"][0]);
			}
      set
      {
        SetOrAddField("SecureBootControlEnabled", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Instructs the firmware to use erase operation.
    ///boolean * true: Enable Secure Erase mode
    ///*  false: Secure Erase mode not enabled
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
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

    public virtual void RemoveUEFIHTTPSBootEnabled() {
      RemoveField("UEFIHTTPSBootEnabled");
    }

    public virtual bool UEFIHTTPSBootEnabledExist {
       get {
         return ContainsField("UEFIHTTPSBootEnabled");
       }
    }

    ///<SUMMARY>
    /// Indicates Status of UEFI Http Boot support in BIOS.
    ///* true - enabled
    ///*  false - disabled
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool UEFIHTTPSBootEnabled
		{
			get
			{
				return bool.Parse(this["UEFIHTTPSBootEnabled"][0]);
			}
      set
      {
        SetOrAddField("UEFIHTTPSBootEnabled", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveUEFILocalPBABootEnabled() {
      RemoveField("UEFILocalPBABootEnabled");
    }

    public virtual bool UEFILocalPBABootEnabledExist {
       get {
         return ContainsField("UEFILocalPBABootEnabled");
       }
    }

    ///<SUMMARY>
    /// Indicates Status of UEFI PBA Boot support in BIOS. boolean.
    ///* true - enabled
    ///*  false - disabled
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool UEFILocalPBABootEnabled
		{
			get
			{
				return bool.Parse(this["UEFILocalPBABootEnabled"][0]);
			}
      set
      {
        SetOrAddField("UEFILocalPBABootEnabled", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveUefiBootNumberOfParams() {
      RemoveField("UefiBootNumberOfParams");
    }

    public virtual bool UefiBootNumberOfParamsExist {
       get {
         return ContainsField("UefiBootNumberOfParams");
       }
    }

    ///<SUMMARY>
    /// Indicate the number of elements in the UEFI Boot Parameters Array.
    /// </SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual UInt32 UefiBootNumberOfParams
		{
			get
			{
				// The count lives in its own field. Nothing in this class derives it from
				// UefiBootParametersArray, so both are written separately.
				return UInt32.Parse(this["UefiBootNumberOfParams"][0], CultureInfo.InvariantCulture);
			}
      set
      {
        SetOrAddField("UefiBootNumberOfParams", (value.ToString(CultureInfo.InvariantCulture)));
      }
    }

    public virtual void RemoveUefiBootParametersArray() {
      RemoveField("UefiBootParametersArray");
    }

    public virtual bool UefiBootParametersArrayExist {
       get {
         return ContainsField("UefiBootParametersArray");
       }
    }

    ///<SUMMARY>
    /// The buffer contains the UEFI Boot Parameters that are to be passed to
    ///the next boot.
    /// </SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual byte[] UefiBootParametersArray
		{
			get
			{
				// The field holds base64 text of the raw buffer. Malformed characters or bad
				// padding make FromBase64String throw FormatException.
				return Convert.FromBase64String(GetField("UefiBootParametersArray")[0]);
			}
      set
      {
        // Every 3 bytes become 4 characters, padded to a multiple of 4. For example, bytes 01 02
        // 03 become "AQID" and a single byte 01 becomes "AQ==". A null array throws
        // ArgumentNullException.
        SetOrAddField("UefiBootParametersArray", Convert.ToBase64String(value));
      }
    }

    ///<SUMMARY>
    /// Indicates whether this is a IDER Boot device.
    ///boolean. * true:  IDER selected. This setting overrides BootMedia index.
    ///*  false:  No Action
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool UseIDER
		{
			get
			{
				// Per the description, true overrides BootMediaIndex for the next boot.
				return bool.Parse(this["UseIDER"][0]);
			}
      set
      {
        SetOrAddField("UseIDER", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Specifies the SOL boot device.
    ///boolean. * true: Uses SOL. (ignore BootMediaIndex)
    ///*  false: Normal boot
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool UseSOL
		{
			get
			{
				// Per the description, true makes BootMediaIndex ignored.
				return bool.Parse(this["UseSOL"][0]);
			}
      set
      {
        SetOrAddField("UseSOL", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Indicates whether to use a special variety of a device.
    ///Reserved for the ATA/ATAPI boot, boolean. * true: Use Safe Boot mode.
    ///*  false: Use normal device.
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
		public virtual bool UseSafeMode
		{
			get
			{
				return bool.Parse(this["UseSafeMode"][0]);
			}
      set
      {
        SetOrAddField("UseSafeMode", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    ///<SUMMARY>
    /// Indicates whether to bypass a user password at boot.
    /// boolean. This property can be modified by a suitably privileged user. * true:  Bypass Password
    ///*  false:  Require User Password
    ///</SUMMARY>
    [CimFieldAttribute(false, true)]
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

    public virtual void RemoveWinREBootEnabled() {
      RemoveField("WinREBootEnabled");
    }

    public virtual bool WinREBootEnabledExist {
       get {
         return ContainsField("WinREBootEnabled");
       }
    }

    ///<SUMMARY>
    /// Indicates Status of WinRE Boot support in platform BIOS.
    ///boolean. * true - enabled
    ///*  false - disabled
    ///This property can be modified by a suitably privileged user.
    ///</SUMMARY>
    [CimFieldAttribute(false, false)]
		public virtual bool WinREBootEnabled
		{
			get
			{
				return bool.Parse(this["WinREBootEnabled"][0]);
			}
      set
      {
        SetOrAddField("WinREBootEnabled", (value.ToString().ToLower(CultureInfo.InvariantCulture)));
      }
    }

    /// <SUMMARY>
    /// Enumerates all the available instances of AMT_BootSettingData .
    /// </SUMMARY>
    /// <param name="client">the WS client</param>
    /// <param name="cimKeys">the keys of the object instance</param>
    /// <returns>The enumerated instances</returns>
    public static new Collection<AMT_BootSettingData> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
    {
      // Static members do not dispatch virtually. Calling Enumerate through CIM_BootSettingData
      // runs the base method, so call it on this class for typed items.
      return new Collection<AMT_BootSettingData>(CimBase.Enumerate<AMT_BootSettingData>(client, cimKeys));
    }

    /// <SUMMARY>
    /// Enumerates all the available instances of AMT_BootSettingData .
    /// </SUMMARY>
    /// <param name="client">the WS client</param>
    /// <returns>The enumerated instances</returns>
    public static new Collection<AMT_BootSettingData> Enumerate(IWSManClient client)
    {
      return new Collection<AMT_BootSettingData>(CimBase.Enumerate<AMT_BootSettingData>(client));
    }

    /// <SUMMARY>
    /// Deletes a specific AMT_BootSettingData instance
    /// </SUMMARY>
    /// <param name="client">The WS client</param>
    public static new void Delete(IWSManClient client)
    {
      // The type argument selects which class is deleted. The client selects the device.
      CimBase.Delete<AMT_BootSettingData>(client);
    }

    /// <SUMMARY>
    /// Defines the keys of AMT_BootSettingData as defined on the device.
    /// </SUMMARY>
    public new class CimKeys : CIM_BootSettingData.CimKeys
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
