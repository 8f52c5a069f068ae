namespace RalvaVik.DataAccess
{
    /// <summary>
    /// Values index VproData.IntelManageabilitySkuFullNames. Unknown is the value of a SKU that was
    /// never read.
    /// </summary>
    public enum IntelManageabilitySku
    {
        Unknown = 0,
        AMT = 1,
        ISM = 2,
        SBA = 3,
        LVL3 = 4,
        Consumer = 5
    }
}
