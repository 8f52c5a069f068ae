/*
 * Chooses which saved warranties GetSavedDcwWarranty returns; AnyWarranty is the default.
 */
namespace Torritix.Command.Warranty.Data
{
    public enum DcwFilter
    {
        AnyWarranty,
        ActiveWarranty,
        ExpiredWarranty,
        WarrantyExpiringIn30Days
    }
}
