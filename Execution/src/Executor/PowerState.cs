//////////////////////////////////////////////////////////////////////////////
// Power.cs
//
// Defines Power States
//////////////////////////////////////////////////////////////////////////////

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    ///   The Power State constants based upon the CIM power management model.
    /// </summary>
    public enum PowerState
    {
        /// <summary>
        /// Values follow the CIM power-state numbering, so they can be passed to the management
        /// interface as-is; 1 is not defined.
        /// </summary>
        Unknown = 0,

        PowerOn = 2,
        SleepLight = 3,
        SleepDeep = 4,
        PowerCycleSoft = 5,
        PowerOffHard = 6,

        Hibernate = 7,

        PowerOffSoft = 8,
        PowerCycleHard = 9,

        MasterBusReset = 10,
        DiagnosticInterrupt = 11,

        PowerOffSoftGraceful = 12,
        PowerOffHardGraceful = 13,
        MasterBusResetGraceful = 14,
        PowerCycleSoftGraceful = 15,
        PowerCycleHardGraceful = 16
    }

} // End of Namespace - Torritix.Command.vProOutOfBand.Execution.Executor
///////////////////////////////////////////////////////////////////////////////
// End of Power.cs
//////////////////////////////////////////////////////////////////////////////
