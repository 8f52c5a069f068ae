using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Torritix.Asimov.FrameworkCore.WMI
{
    /// <summary>
    /// Typed view of the ConfigMgr WMI class SMS_ProviderLocation in root\SMS of this machine,
    /// read with the same WQL query the installer utility uses.
    /// </summary>
    public class SMS_ProviderLocation
    {
        private readonly ManagementBaseObject _instance;

        private SMS_ProviderLocation(ManagementBaseObject instance)
        {
            _instance = instance;
        }

        public string Machine => (string)_instance["Machine"];

        public bool IsProviderForLocalSiteNull => _instance["ProviderForLocalSite"] == null;

        public bool ProviderForLocalSite => Convert.ToBoolean(_instance["ProviderForLocalSite"]);

        public static List<SMS_ProviderLocation> GetInstances()
        {
            using (var searcher = new ManagementObjectSearcher(new ManagementScope(@"\\.\root\SMS"), new ObjectQuery("SELECT * FROM SMS_ProviderLocation")))
            {
                return searcher.Get().Cast<ManagementBaseObject>().Select(instance => new SMS_ProviderLocation(instance)).ToList();
            }
        }
    }
}
