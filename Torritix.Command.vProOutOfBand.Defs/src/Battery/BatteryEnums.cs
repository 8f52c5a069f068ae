/*
 * Declares enums for the battery properties a device reports: chemistry, operational, health,
 * enabled and requested state, and charging status.
 */
namespace Torritix.Command.vProOutOfBand.Defs.Battery
{
    // Values are the ones the device reports (CIM_Battery and its managed-element parents), so the
    // raw numbers read from a device cast straight to these enums.

    public enum Chemistry
    {
        /// <summary>
        /// No member has the value 0, so a default Chemistry, or a raw 0 cast to it, is an unnamed
        /// value whose ToString gives "0".
        /// </summary>
        Other = 1,
        Unknown = 2,
        LeadAcid = 3,
        NickelCadmium = 4,
        NickelMetalHydride = 5,
        LithiumIon = 6,
        ZincAir = 7,
        LithiumPolymer = 8
    }

    public enum OperationalStatus
    {
        Unknown = 0,
        Other = 1,
        Ok = 2,
        Degraded = 3,
        Stressed = 4,
        PredictiveFailure = 5,
        Error = 6,
        NonRecoverableError = 7,
        Starting = 8,
        Stopping = 9,
        Stopped = 10,
        InService = 11,
        NoContact = 12,
        LostCommunication = 13,
        Aborted = 14,
        Dormant = 15,
        SupportingEntityInError = 16,
        Completed = 17,
        PowerMode = 18
    }

    public enum HealthState
    {
        Unknown = 0,
        /// <summary>
        /// HealthState steps by 5. A raw value between the steps, for example 7, casts to an
        /// unnamed value rather than to the nearest member.
        /// </summary>
        Ok = 5,
        Degraded = 10,
        Minor = 15,
        Major = 20,
        Critical = 25,
        NonRecoverable = 30
    }

    public enum EnabledState
    {
        Unknown = 0,
        Other = 1,
        Enabled = 2,
        Disabled = 3,
        ShuttingDown = 4,
        NotApplicable = 5,
        EnabledButOffline = 6,
        InTest = 7,
        Deferred = 8,
        Quiesce = 9,
        Starting = 10
    }

    public enum RequestedState
    {
        /// <summary>
        /// RequestedState has no member for 1, unlike EnabledState.
        /// </summary>
        Unknown = 0,
        Enabled = 2,
        Disabled = 3,
        ShutDown = 4,
        NoChange = 5,
        Offline = 6,
        Test = 7,
        Deferred = 8,
        Quiesce = 9,
        Reboot = 10,
        Reset = 11,
        NotApplicable = 12
    }

    public enum ChargingStatus
    {
        /// <summary>
        /// ChargingStatus has no 0 member either, so a default value is unnamed.
        /// </summary>
        Charging = 1,
        Discharging = 2,
        Idle = 3
    }
}
