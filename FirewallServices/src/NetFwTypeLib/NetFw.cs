/*
 * Declares the Windows Firewall COM interfaces and the rule-direction enum that FirewallService
 * uses to drive the firewall objects through typed members. Each interface carries the GUID of the
 * COM interface it stands for, and each member carries its dispatch ID. TypeIdentifier lets the
 * runtime treat these declarations as equivalent to other declarations with the same GUID.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Manager created by class ID in GetFirewallManager; FirewallService uses it only to read
    /// LocalPolicy.CurrentProfile.FirewallEnabled.
    /// </summary>
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [ComImport]
    [TypeIdentifier]
    public interface INetFwMgr
    {
        [DispId(1)]
        INetFwPolicy LocalPolicy { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), ComImport]
    [TypeIdentifier]
    public interface INetFwPolicy
    {
        [DispId(1)]
        INetFwProfile CurrentProfile { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Policy created from the HNetCfg.FwPolicy2 ProgID. Rules gives the rule collection, and
    /// EnableRuleGroup switches a named group on or off.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    public interface INetFwPolicy2
    {
        [DispId(1)]
        int CurrentProfileTypes { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        [DispId(7)]
        INetFwRules Rules { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// profileTypesBitmask combines profile flags; EnableFirewallService passes the requested
        /// Profile cast to int, or 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void EnableRuleGroup([In] int profileTypesBitmask, [MarshalAs(UnmanagedType.BStr), In] string @group, [In] bool enable);
    }

    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [TypeIdentifier]
    public interface INetFwProfile
    {
        [DispId(2)]
        bool FirewallEnabled { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In] set; }
    }

    /// <summary>
    /// Each property maps one rule attribute; AddFirewallRule writes them, and the search methods
    /// read them back into FirewallRuleData.
    /// </summary>
    [TypeIdentifier, ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    public interface INetFwRule
    {
        [DispId(1)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [DispId(5)]
        int Protocol { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In] set; }

        /// <summary>
        /// Comma-separated port text; ParseLocalPorts and SearchFirewallRulePort both split it on
        /// commas.
        /// </summary>
        [DispId(6)]
        string LocalPorts { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [DispId(11)]
        NET_FW_RULE_DIRECTION_ Direction { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [param: In] set; }

        [DispId(14)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [param: In] set; }

        /// <summary>
        /// Profile bitmask of the rule; RemoveFirewallRule requires it to equal the requested value
        /// exactly.
        /// </summary>
        [DispId(0x10)]
        int Profiles { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] [param: In] set; }
    }

    /// <summary>
    /// Inheriting IEnumerable lets foreach walk the rules, as the search methods do.
    /// </summary>
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), TypeIdentifier, ComImport]
    public interface INetFwRules : IEnumerable
    {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([MarshalAs(UnmanagedType.Interface), In] INetFwRule rule);

        /// <summary>
        /// Removes a rule by its name rather than by the rule object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Remove([MarshalAs(UnmanagedType.BStr), In] string Name);

        /// <summary>
        /// DispId -4 is the standard COM new-enumerator member, and the custom marshaler turns the
        /// returned COM enumerator into a .NET IEnumerator.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Direction stores these numbers as they are, so they must stay as declared; AddFirewallRule
    /// accepts only IN (1) and OUT (2).
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        NET_FW_RULE_DIR_IN = 1,
        NET_FW_RULE_DIR_MAX = 3,
        NET_FW_RULE_DIR_OUT = 2
    }
}
