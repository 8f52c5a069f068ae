using System.Data.Linq;

namespace Torritix.Command.vProOutOfBand.Data
{
    using System.Data.Linq.Mapping;
    using System;
    using System.ComponentModel;

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBIntelManageabilityReports")]
    public class Torritix_OOBIntelManageabilityReports : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Pk_id;

        private int _Fk_system_id;

        private System.DateTime _Last_updated;

        private byte _Management_type;

        private byte _User_consent;

        private short _User_consent_timeout;

        private byte _Kvm_enabled;

        private byte _Sol_enabled;

        private byte _Ider_enabled;

        private byte _Power_package;

        private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

        public Torritix_OOBIntelManageabilityReports()
        {
            this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", Storage = "_Pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Pk_id
        {
            get
            {
                return this._Pk_id;
            }
            set
            {
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "fk_system_id", Storage = "_Fk_system_id", DbType = "Int NOT NULL")]
        public int Fk_system_id
        {
            get
            {
                return this._Fk_system_id;
            }
            set
            {
                if ((this._Fk_system_id != value))
                {
                    this.SendPropertyChanging();
                    this._Fk_system_id = value;
                    this.SendPropertyChanged("Fk_system_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "last_updated", Storage = "_Last_updated", DbType = "DateTime NOT NULL")]
        public System.DateTime Last_updated
        {
            get
            {
                return this._Last_updated;
            }
            set
            {
                if ((this._Last_updated != value))
                {
                    this.SendPropertyChanging();
                    this._Last_updated = value;
                    this.SendPropertyChanged("Last_updated");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "management_type", Storage = "_Management_type", DbType = "TinyInt NOT NULL")]
        public byte Management_type
        {
            get
            {
                return this._Management_type;
            }
            set
            {
                if ((this._Management_type != value))
                {
                    this.SendPropertyChanging();
                    this._Management_type = value;
                    this.SendPropertyChanged("Management_type");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "user_consent", Storage = "_User_consent", DbType = "TinyInt NOT NULL")]
        public byte User_consent
        {
            get
            {
                return this._User_consent;
            }
            set
            {
                if ((this._User_consent != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent = value;
                    this.SendPropertyChanged("User_consent");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "user_consent_timeout", Storage = "_User_consent_timeout", DbType = "SmallInt NOT NULL")]
        public short User_consent_timeout
        {
            get
            {
                return this._User_consent_timeout;
            }
            set
            {
                if ((this._User_consent_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent_timeout = value;
                    this.SendPropertyChanged("User_consent_timeout");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "kvm_enabled", Storage = "_Kvm_enabled", DbType = "TinyInt NOT NULL")]
        public byte Kvm_enabled
        {
            get
            {
                return this._Kvm_enabled;
            }
            set
            {
                if ((this._Kvm_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Kvm_enabled = value;
                    this.SendPropertyChanged("Kvm_enabled");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "sol_enabled", Storage = "_Sol_enabled", DbType = "TinyInt NOT NULL")]
        public byte Sol_enabled
        {
            get
            {
                return this._Sol_enabled;
            }
            set
            {
                if ((this._Sol_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Sol_enabled = value;
                    this.SendPropertyChanged("Sol_enabled");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ider_enabled", Storage = "_Ider_enabled", DbType = "TinyInt NOT NULL")]
        public byte Ider_enabled
        {
            get
            {
                return this._Ider_enabled;
            }
            set
            {
                if ((this._Ider_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Ider_enabled = value;
                    this.SendPropertyChanged("Ider_enabled");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "power_package", Storage = "_Power_package", DbType = "TinyInt NOT NULL")]
        public byte Power_package
        {
            get
            {
                return this._Power_package;
            }
            set
            {
                if ((this._Power_package != value))
                {
                    this.SendPropertyChanging();
                    this._Power_package = value;
                    this.SendPropertyChanged("Power_package");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBSystems_Torritix_OOBIntelManageabilityReports", Storage = "_Torritix_OOBSystems", ThisKey = "Fk_system_id", OtherKey = "Pk_id", IsForeignKey = true)]
        public Torritix_OOBSystems Torritix_OOBSystems
        {
            get
            {
                return this._Torritix_OOBSystems.Entity;
            }
            set
            {
                Torritix_OOBSystems previousValue = this._Torritix_OOBSystems.Entity;
                if (((previousValue != value)
                            || (this._Torritix_OOBSystems.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Torritix_OOBSystems.Entity = null;
                        previousValue.Torritix_OOBIntelManageabilityReports.Remove(this);
                    }
                    this._Torritix_OOBSystems.Entity = value;
                    if ((value != null))
                    {
                        value.Torritix_OOBIntelManageabilityReports.Add(this);
                        this._Fk_system_id = value.Pk_id;
                    }
                    else
                    {
                        this._Fk_system_id = default(int);
                    }
                    this.SendPropertyChanged("Torritix_OOBSystems");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBKvmSettings")]
    public class Torritix_OOBKvmSettings : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Pk_id;

        private byte _Default_video_screen;

        private byte _User_consent;

        private short _User_consent_timeout;

        private short _Session_timeout;

        private string _Vnc_license_key;

        public Torritix_OOBKvmSettings()
        {
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", Storage = "_Pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Pk_id
        {
            get
            {
                return this._Pk_id;
            }
            set
            {
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "default_video_screen", Storage = "_Default_video_screen", DbType = "TinyInt NOT NULL")]
        public byte Default_video_screen
        {
            get
            {
                return this._Default_video_screen;
            }
            set
            {
                if ((this._Default_video_screen != value))
                {
                    this.SendPropertyChanging();
                    this._Default_video_screen = value;
                    this.SendPropertyChanged("Default_video_screen");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "user_consent", Storage = "_User_consent", DbType = "TinyInt NOT NULL")]
        public byte User_consent
        {
            get
            {
                return this._User_consent;
            }
            set
            {
                if ((this._User_consent != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent = value;
                    this.SendPropertyChanged("User_consent");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "user_consent_timeout", Storage = "_User_consent_timeout", DbType = "SmallInt NOT NULL")]
        public short User_consent_timeout
        {
            get
            {
                return this._User_consent_timeout;
            }
            set
            {
                if ((this._User_consent_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent_timeout = value;
                    this.SendPropertyChanged("User_consent_timeout");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "session_timeout", Storage = "_Session_timeout", DbType = "SmallInt NOT NULL")]
        public short Session_timeout
        {
            get
            {
                return this._Session_timeout;
            }
            set
            {
                if ((this._Session_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._Session_timeout = value;
                    this.SendPropertyChanged("Session_timeout");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Vnc_license_key")]
        public string Vnc_license_key
        {
            get
            {
                return this._Vnc_license_key;
            }
            set
            {
                if ((this._Vnc_license_key != value))
                {
                    this.SendPropertyChanging();
                    this._Vnc_license_key = value;
                    this.SendPropertyChanged("Vnc_license_key");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBPowerCommands")]
    public class Torritix_OOBPowerCommands : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Pk_id;

        private int _Fk_task_id;

        private byte _Power_command;

        private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;

        public Torritix_OOBPowerCommands()
        {
            this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", Storage = "_Pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Pk_id
        {
            get
            {
                return this._Pk_id;
            }
            set
            {
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "fk_task_id", Storage = "_Fk_task_id", DbType = "Int NOT NULL")]
        public int Fk_task_id
        {
            get
            {
                return this._Fk_task_id;
            }
            set
            {
                if ((this._Fk_task_id != value))
                {
                    if (this._Torritix_OOBTasks.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._Fk_task_id = value;
                    this.SendPropertyChanged("Fk_task_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "power_command", Storage = "_Power_command", DbType = "TinyInt NOT NULL")]
        public byte Power_command
        {
            get
            {
                return this._Power_command;
            }
            set
            {
                if ((this._Power_command != value))
                {
                    this.SendPropertyChanging();
                    this._Power_command = value;
                    this.SendPropertyChanged("Power_command");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBTasks_Torritix_OOBPowerCommands", Storage = "_Torritix_OOBTasks", ThisKey = "Fk_task_id", OtherKey = "Pk_id", IsForeignKey = true)]
        public Torritix_OOBTasks Torritix_OOBTasks
        {
            get
            {
                return this._Torritix_OOBTasks.Entity;
            }
            set
            {
                Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
                if (((previousValue != value)
                            || (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Torritix_OOBTasks.Entity = null;
                        previousValue.Torritix_OOBPowerCommands.Remove(this);
                    }
                    this._Torritix_OOBTasks.Entity = value;
                    if ((value != null))
                    {
                        value.Torritix_OOBPowerCommands.Add(this);
                        this._Fk_task_id = value.Pk_id;
                    }
                    else
                    {
                        this._Fk_task_id = default(int);
                    }
                    this.SendPropertyChanged("Torritix_OOBTasks");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "Torritix_OOBProvisioningReports")]
    public class Torritix_OOBProvisioningReports : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Pk_id;

        private int _Fk_system_id;

        private System.DateTime _Last_updated;

        private System.Nullable<byte> _Mode;

        private string _Ip_address;

        private string _Fqdn;

        private System.Nullable<System.DateTime> _Prov_date;

        private System.Nullable<byte> _Dns;

        private System.Nullable<byte> _Host_initiated;

        private string _Hash_data;

        private System.Nullable<byte> _Hash_algorithm;

        private System.Nullable<byte> _Is_default;

        private string _Ca_serial_number;

        private System.Nullable<byte> _Time_validity_pass;

        private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

        public Torritix_OOBProvisioningReports()
        {
            this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "pk_id", Storage = "_Pk_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Pk_id
        {
            get
            {
                return this._Pk_id;
            }
            set
            {
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "fk_system_id", Storage = "_Fk_system_id", DbType = "Int NOT NULL")]
        public int Fk_system_id
        {
            get
            {
                return this._Fk_system_id;
            }
            set
            {
                if ((this._Fk_system_id != value))
                {
                    this.SendPropertyChanging();
                    this._Fk_system_id = value;
                    this.SendPropertyChanged("Fk_system_id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "last_updated", Storage = "_Last_updated", DbType = "DateTime NOT NULL")]
        public System.DateTime Last_updated
        {
            get
            {
                return this._Last_updated;
            }
            set
            {
                if ((this._Last_updated != value))
                {
                    this.SendPropertyChanging();
                    this._Last_updated = value;
                    this.SendPropertyChanged("Last_updated");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "mode", Storage = "_Mode", DbType = "TinyInt")]
        public System.Nullable<byte> Mode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                if ((this._Mode != value))
                {
                    this.SendPropertyChanging();
                    this._Mode = value;
                    this.SendPropertyChanged("Mode");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ip_address", Storage = "_Ip_address", DbType = "NVarChar(64)")]
        public string Ip_address
        {
            get
            {
                return this._Ip_address;
            }
            set
            {
                if ((this._Ip_address != value))
                {
                    this.SendPropertyChanging();
                    this._Ip_address = value;
                    this.SendPropertyChanged("Ip_address");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "fqdn", Storage = "_Fqdn", DbType = "NVarChar(256)")]
        public string Fqdn
        {
            get
            {
                return this._Fqdn;
            }
            set
            {
                if ((this._Fqdn != value))
                {
                    this.SendPropertyChanging();
                    this._Fqdn = value;
                    this.SendPropertyChanged("Fqdn");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "prov_date", Storage = "_Prov_date", DbType = "DateTime")]
        public System.Nullable<System.DateTime> Prov_date
        {
            get
            {
                return this._Prov_date;
            }
            set
            {
                if ((this._Prov_date != value))
                {
                    this.SendPropertyChanging();
                    this._Prov_date = value;
                    this.SendPropertyChanged("Prov_date");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "dns", Storage = "_Dns", DbType = "TinyInt")]
        public System.Nullable<byte> Dns
        {
            get
            {
                return this._Dns;
            }
            set
            {
                if ((this._Dns != value))
                {
                    this.SendPropertyChanging();
                    this._Dns = value;
                    this.SendPropertyChanged("Dns");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "host_initiated", Storage = "_Host_initiated", DbType = "TinyInt")]
        public System.Nullable<byte> Host_initiated
        {
            get
            {
                return this._Host_initiated;
            }
            set
            {
                if ((this._Host_initiated != value))
                {
                    this.SendPropertyChanging();
                    this._Host_initiated = value;
                    this.SendPropertyChanged("Host_initiated");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "hash_data", Storage = "_Hash_data", DbType = "NVarChar(256)")]
        public string Hash_data
        {
            get
            {
                return this._Hash_data;
            }
            set
            {
                if ((this._Hash_data != value))
                {
                    this.SendPropertyChanging();
                    this._Hash_data = value;
                    this.SendPropertyChanged("Hash_data");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "hash_algorithm", Storage = "_Hash_algorithm", DbType = "TinyInt")]
        public System.Nullable<byte> Hash_algorithm
        {
            get
            {
                return this._Hash_algorithm;
            }
            set
            {
                if ((this._Hash_algorithm != value))
                {
                    this.SendPropertyChanging();
                    this._Hash_algorithm = value;
                    this.SendPropertyChanged("Hash_algorithm");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "is_default", Storage = "_Is_default", DbType = "TinyInt")]
        public System.Nullable<byte> Is_default
        {
            get
            {
                return this._Is_default;
            }
            set
            {
                if ((this._Is_default != value))
                {
                    this.SendPropertyChanging();
                    this._Is_default = value;
                    this.SendPropertyChanged("Is_default");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ca_serial_number", Storage = "_Ca_serial_number", DbType = "NVarChar(256)")]
        public string Ca_serial_number
        {
            get
            {
                return this._Ca_serial_number;
            }
            set
            {
                if ((this._Ca_serial_number != value))
                {
                    this.SendPropertyChanging();
                    this._Ca_serial_number = value;
                    this.SendPropertyChanged("Ca_serial_number");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "time_validity_pass", Storage = "_Time_validity_pass", DbType = "TinyInt")]
        public System.Nullable<byte> Time_validity_pass
        {
            get
            {
                return this._Time_validity_pass;
            }
            set
            {
                if ((this._Time_validity_pass != value))
                {
                    this.SendPropertyChanging();
                    this._Time_validity_pass = value;
                    this.SendPropertyChanged("Time_validity_pass");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Torritix_OOBSystems_Torritix_OOBProvisioningReports", Storage = "_Torritix_OOBSystems", ThisKey = "Fk_system_id", OtherKey = "Pk_id", IsForeignKey = true)]
        public Torritix_OOBSystems Torritix_OOBSystems
        {
            get
            {
                return this._Torritix_OOBSystems.Entity;
            }
            set
            {
                Torritix_OOBSystems previousValue = this._Torritix_OOBSystems.Entity;
                if (((previousValue != value)
                            || (this._Torritix_OOBSystems.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Torritix_OOBSystems.Entity = null;
                        previousValue.Torritix_OOBProvisioningReports.Remove(this);
                    }
                    this._Torritix_OOBSystems.Entity = value;
                    if ((value != null))
                    {
                        value.Torritix_OOBProvisioningReports.Add(this);
                        this._Fk_system_id = value.Pk_id;
                    }
                    else
                    {
                        this._Fk_system_id = default(int);
                    }
                    this.SendPropertyChanged("Torritix_OOBSystems");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
