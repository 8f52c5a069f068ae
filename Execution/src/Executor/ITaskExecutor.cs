/*
 * Declares the operations an executor offers for one target machine: configuration changes, power
 * and disk commands, and queries. Every method takes the Connection and a SystemInfo and returns
 * TaskResults; the query methods also take report objects or collections.
 */
namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
  using System.Collections.Generic;
  using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
  using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
  using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
  using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
  using Torritix.Command.vProOutOfBand.Data.Tasks;

  /// <summary>
  /// Being internal, this interface is not part of the assembly's public surface.
  /// </summary>
  internal interface ITaskExecutor
  {
    TaskResults ConfigureIntelManageability(Connection connection, SystemInfo systemInfo,
        ConfigureIntelManageability configuration);
    TaskResults ConfigureBoot(Connection connection,
         SystemInfo systemInfo, ConfigureBoot configuration);
    TaskResults ConfigureBIOS(Connection connection,
         SystemInfo systemInfo, ConfigureBIOS configuration);
    TaskResults ConfigureBIOSPassword(Connection connection,
         SystemInfo systemInfo, ConfigureBIOSPassword configuration);
    TaskResults ManagePower(Connection connection,
          SystemInfo systemInfo, ManagePower command);
    TaskResults WipeHdd(Connection connection,
          SystemInfo systemInfo, WipeHdd command);
    TaskResults QueryIntelManageability(Connection connection,
        SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo);
    TaskResults QueryProvisioning(Connection connection,
        SystemInfo systemInfo, ProvisioningInfo provisioningInfo);
    TaskResults QueryBatteryHealth(Connection connection,
        SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo);
    /// <summary>
    /// Takes one collection per hardware category. Because these are passed as ICollection
    /// references, items an implementation adds are visible to the caller.
    /// </summary>
    TaskResults QueryHardwareInventory(Connection connection,
        SystemInfo systemInfo,
      ICollection<Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory.CdDvdInfo> colCdDvdInfo,
      ICollection<Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory.HddInfo> colHddInfo,
      ICollection<Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory.MemoryInfo> colMemoryInfo,
      ICollection<Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory.NetworkDeviceInfo> colNetworkDeviceInfo,
      ICollection<Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory.ProcessorInfo> colProcessorInfo);
    /// <summary>
    /// Has the same parameters as QuerySystemInfo.GetSystemInfo, which writes host, BIOS, chassis
    /// and OS details into the given SystemInfo and reports the outcome through TaskResults.
    /// </summary>
    TaskResults QuerySystemInfo(Connection connection, SystemInfo systemInfo);
    TaskResults RetrieveStatusHDD(Connection connection,
          SystemInfo systemInfo, RetrieveHdd command);
  }
}
