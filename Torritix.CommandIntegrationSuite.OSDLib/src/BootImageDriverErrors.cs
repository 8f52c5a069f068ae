using System;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    /// <summary>
    /// Why drivers of a library may not go into a boot image; the results of several images are
    /// combined.
    /// </summary>
    [Flags]
    public enum BootImageDriverErrors
    {
        None = 0,
        Same_Driver_Error = 1,
        Older_Driver_Error = 2,
        Invalid_Driver_Manifest_Error = 4,
        Unknown_Error = 8,
        BootImageAlreadyHasDrivers = Same_Driver_Error,
        BootImageHasHigherVersions = Older_Driver_Error,
        InvalidCabVersion = Invalid_Driver_Manifest_Error,
        Undetermined = Unknown_Error
    }
}
