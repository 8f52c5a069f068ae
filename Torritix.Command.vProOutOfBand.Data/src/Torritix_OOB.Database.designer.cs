#pragma warning disable 1591

namespace Torritix.Command.vProOutOfBand.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="torritix_oob")]
	public partial class TorritixAMTPlugin : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		public TorritixAMTPlugin() : 
				base(global::Torritix.Command.vProOutOfBand.Data.Properties.Settings.Default.torritix_oobConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public TorritixAMTPlugin(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public TorritixAMTPlugin(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public TorritixAMTPlugin(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public TorritixAMTPlugin(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<Torritix_OOBBatteryReports> Torritix_OOBBatteryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBBatteryReports>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBBIOSAttributes> Torritix_OOBBIOSAttributes
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSAttributes>();
			}
		}

        public System.Data.Linq.Table<Torritix_OOBBIOSConfigPasswords> Torritix_OOBBIOSConfigPasswords
        {
            get
            {
                return this.GetTable<Torritix_OOBBIOSConfigPasswords>();
            }
        }

        public System.Data.Linq.Table<Torritix_OOBBIOSConfigs> Torritix_OOBBIOSConfigs
        {
            get
            {
                return this.GetTable<Torritix_OOBBIOSConfigs>();
            }
        }

        public System.Data.Linq.Table<Torritix_OOBBootConfigs> Torritix_OOBBootConfigs
        {
            get
            {
                return this.GetTable<Torritix_OOBBootConfigs>();
            }
        }

        public System.Data.Linq.Table<Torritix_OOBBootDevices> Torritix_OOBBootDevices
		{
			get
			{
				return this.GetTable<Torritix_OOBBootDevices>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBCertificateLocation> Torritix_OOBCertificateLocation
		{
			get
			{
				return this.GetTable<Torritix_OOBCertificateLocation>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBClients> Torritix_OOBClients
		{
			get
			{
				return this.GetTable<Torritix_OOBClients>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBConnections> Torritix_OOBConnections
		{
			get
			{
				return this.GetTable<Torritix_OOBConnections>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBCountryCode> Torritix_OOBCountryCode
		{
			get
			{
				return this.GetTable<Torritix_OOBCountryCode>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwCdDvdReports> Torritix_OOBHwCdDvdReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwCdDvdReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwHddReports> Torritix_OOBHwHddReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwHddReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwMemoryReports> Torritix_OOBHwMemoryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwMemoryReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwNetworkReports> Torritix_OOBHwNetworkReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwNetworkReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwProcessorReports> Torritix_OOBHwProcessorReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwProcessorReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBIntelManageabilityConfigs> Torritix_OOBIntelManageabilityConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityConfigs>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBIntelManageabilityReports> Torritix_OOBIntelManageabilityReports
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityReports>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBKvmSettings> Torritix_OOBKvmSettings
		{
			get
			{
				return this.GetTable<Torritix_OOBKvmSettings>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBPowerCommands> Torritix_OOBPowerCommands
		{
			get
			{
				return this.GetTable<Torritix_OOBPowerCommands>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBProvisioningReports> Torritix_OOBProvisioningReports
		{
			get
			{
				return this.GetTable<Torritix_OOBProvisioningReports>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBSystems> Torritix_OOBSystems
		{
			get
			{
				return this.GetTable<Torritix_OOBSystems>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBTasks> Torritix_OOBTasks
		{
			get
			{
				return this.GetTable<Torritix_OOBTasks>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBTaskList> Torritix_OOBTaskLists
		{
			get
			{
				return this.GetTable<Torritix_OOBTaskList>();
			}
		}
		
		public System.Data.Linq.Table<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM> v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs
		{
			get
			{
				return this.GetTable<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM>();
			}
		}
		
		public System.Data.Linq.Table<Torritix_OOBGlobalSettings> Torritix_OOBGlobalSettings
		{
			get
			{
				return this.GetTable<Torritix_OOBGlobalSettings>();
			}
		}
	}
}
#pragma warning restore 1591
