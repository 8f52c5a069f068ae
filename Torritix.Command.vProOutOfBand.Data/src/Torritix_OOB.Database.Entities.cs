/*
 * Maps entity classes to database tables for LINQ to SQL through Table, Column and Association
 * attributes, and turns off the compiler warning for public members that have no XML documentation
 * comment. Torritix_OOBSystems and Torritix_OOBTasks each have an identity primary key, Pk_id, and
 * two one-to-many associations to child entities, which refer back to them through Fk_system_id or
 * Fk_task_id. The remaining classes carry only the table name their class is bound to.
 */
#pragma warning disable 1591

namespace Torritix.Command.vProOutOfBand.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBSystems")]
	public partial class Torritix_OOBSystems
	{
		/// <summary>
		/// Both sets are created with the entity, so the association getters never return null,
		/// even for an entity that was built in code and has not been loaded.
		/// </summary>
		private EntitySet<Torritix_OOBIntelManageabilityReports> _Torritix_OOBIntelManageabilityReports = new EntitySet<Torritix_OOBIntelManageabilityReports>();
		private EntitySet<Torritix_OOBProvisioningReports> _Torritix_OOBProvisioningReports = new EntitySet<Torritix_OOBProvisioningReports>();

		/// <summary>
		/// The database assigns the identity value, so an insert leaves this property out, and
		/// AutoSync.OnInsert reads the new value back into Pk_id once the insert has run.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
		public int Pk_id { get; set; }

		/// <summary>
		/// Child report rows whose Fk_system_id equals this Pk_id. LINQ to SQL fills the private
		/// field named in Storage directly, not this property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBSystems_Torritix_OOBIntelManageabilityReports", Storage = "_Torritix_OOBIntelManageabilityReports", ThisKey = "Pk_id", OtherKey = "Fk_system_id")]
		public EntitySet<Torritix_OOBIntelManageabilityReports> Torritix_OOBIntelManageabilityReports
		{
			get { return this._Torritix_OOBIntelManageabilityReports; }
			// Assign replaces the contents of the existing set rather than the field itself, so
			// the instance that Storage points to stays in place for change tracking.
			set { this._Torritix_OOBIntelManageabilityReports.Assign(value); }
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBSystems_Torritix_OOBProvisioningReports", Storage = "_Torritix_OOBProvisioningReports", ThisKey = "Pk_id", OtherKey = "Fk_system_id")]
		public EntitySet<Torritix_OOBProvisioningReports> Torritix_OOBProvisioningReports
		{
			get { return this._Torritix_OOBProvisioningReports; }
			set { this._Torritix_OOBProvisioningReports.Assign(value); }
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBTasks")]
	public partial class Torritix_OOBTasks
	{
		/// <summary>
		/// Same pattern as the system associations: each field is created up front and is the
		/// Storage target of its association.
		/// </summary>
		private EntitySet<Torritix_OOBPowerCommands> _Torritix_OOBPowerCommands = new EntitySet<Torritix_OOBPowerCommands>();
		private EntitySet<Torritix_OOBBIOSConfigPasswords> _Torritix_OOBBIOSConfigPasswords = new EntitySet<Torritix_OOBBIOSConfigPasswords>();

		/// <summary>
		/// Identity key matched by the Fk_task_id of the power command and BIOS password rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
		public int Pk_id { get; set; }

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBTasks_Torritix_OOBPowerCommands", Storage = "_Torritix_OOBPowerCommands", ThisKey = "Pk_id", OtherKey = "Fk_task_id")]
		public EntitySet<Torritix_OOBPowerCommands> Torritix_OOBPowerCommands
		{
			get { return this._Torritix_OOBPowerCommands; }
			// As with the other associations, assigning the property replaces the set's contents
			// and keeps its instance.
			set { this._Torritix_OOBPowerCommands.Assign(value); }
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBTasks_Torritix_OOBBIOSConfigPasswords", Storage = "_Torritix_OOBBIOSConfigPasswords", ThisKey = "Pk_id", OtherKey = "Fk_task_id")]
		public EntitySet<Torritix_OOBBIOSConfigPasswords> Torritix_OOBBIOSConfigPasswords
		{
			get { return this._Torritix_OOBBIOSConfigPasswords; }
			set { this._Torritix_OOBBIOSConfigPasswords.Assign(value); }
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBBatteryReports")]
	public partial class Torritix_OOBBatteryReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBBIOSAttributes")]
	public partial class Torritix_OOBBIOSAttributes
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBBIOSConfigs")]
	public partial class Torritix_OOBBIOSConfigs
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBBootConfigs")]
	public partial class Torritix_OOBBootConfigs
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBBootDevices")]
	public partial class Torritix_OOBBootDevices
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBCertificateLocation")]
	public partial class Torritix_OOBCertificateLocation
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBClients")]
	public partial class Torritix_OOBClients
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBConnections")]
	public partial class Torritix_OOBConnections
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBCountryCode")]
	public partial class Torritix_OOBCountryCode
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBHwCdDvdReports")]
	public partial class Torritix_OOBHwCdDvdReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBHwHddReports")]
	public partial class Torritix_OOBHwHddReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBHwMemoryReports")]
	public partial class Torritix_OOBHwMemoryReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBHwNetworkReports")]
	public partial class Torritix_OOBHwNetworkReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBHwProcessorReports")]
	public partial class Torritix_OOBHwProcessorReports
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBIntelManageabilityConfigs")]
	public partial class Torritix_OOBIntelManageabilityConfigs
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBTaskList")]
	public partial class Torritix_OOBTaskList
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "v_TORRITIX_AMT_GS_COMPUTER_SYSTEM")]
	public partial class v_TORRITIX_AMT_GS_COMPUTER_SYSTEM
	{
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBGlobalSettings")]
	public partial class Torritix_OOBGlobalSettings
	{
	}
}
