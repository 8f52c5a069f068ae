namespace Torritix.Command.vProOutOfBand.Defs.Battery
{
    // This is auto-generated C# class, enum, union types corresponding to R types.
    // Do not change or add definitions here. Write regular C# classes in Defs.cs.

    public enum BatteryStatus
    {
        /// <summary>
        /// Numbering starts at 1 and Undefined sits at 10 before PartiallyCharged at 11. Both must
        /// match the values reported by the source, so they cannot be reordered.
        /// </summary>
        Other = 1,
        Unknown = 2,
        FullyCharged = 3,
        Low = 4,
        Critical = 5,
        Charging = 6,
        ChargingAndHigh = 7,
        ChargingAndLow = 8,
        ChargingAndCritical = 9,
        Undefined = 10,
        PartiallyCharged = 11
    }
}
