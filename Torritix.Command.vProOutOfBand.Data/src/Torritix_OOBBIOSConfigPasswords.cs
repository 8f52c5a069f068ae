/*
 * A LINQ to SQL entity holds one row of password settings: admin and system passwords with their
 * set, length and clear values, continue-on-error and reboot flags, and optional password-rule
 * pairs. Each mapped setter compares the new value with the stored one. On a change it raises
 * PropertyChanging, writes the backing field, then raises PropertyChanged with the property name,
 * so a change tracker listening to both events can record the edit. The row belongs to one
 * Torritix_OOBTasks entity through Fk_task_id. The association setter keeps the key and the task's
 * collection in step, and the Fk_task_id setter refuses a new key once that reference is loaded or
 * assigned.
 */
namespace Torritix.Command.vProOutOfBand.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The attribute gives no Name, so LINQ to SQL maps the class to a table named after the class
	/// itself.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBBIOSConfigPasswords : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Backing field for the identity key; the database fills it in on insert, so it stays 0 on
		/// a new object until it is saved.
		/// </summary>
		private int _Pk_id;
		
		private int _Fk_task_id;
		
		/// <summary>
		/// Columns declared TinyInt NOT NULL use plain byte fields, while columns declared TinyInt
		/// without NOT NULL use Nullable&lt;byte&gt;, where null stands for a database NULL.
		/// </summary>
		private byte _Admin_password_set;
		
		/// <summary>
		/// Holds up to 512 characters per the column type; null is allowed because the column has
		/// no NOT NULL.
		/// </summary>
		private string _Admin_password;
		
		private byte _Admin_password_length_set;
		
		private System.Nullable<byte> _Admin_password_min;
		
		private System.Nullable<byte> _Admin_password_max;
		
		private System.Nullable<byte> _Admin_password_clear;
		
		private byte _System_password_set;
		
		private string _System_password;
		
		private byte _System_password_length_set;
		
		private System.Nullable<byte> _System_password_min;
		
		private System.Nullable<byte> _System_password_max;
		
		private System.Nullable<byte> _System_password_clear;
		
		/// <summary>
		/// This field and _Reboot are NOT NULL bytes that default to 0 on a newly constructed
		/// entity.
		/// </summary>
		private byte _Continue_on_error;
		
		private byte _Reboot;
		
		/// <summary>
		/// From here on, every rule field is a nullable byte, so a row can leave any of these
		/// columns NULL.
		/// </summary>
		private System.Nullable<byte> _Strong_password_set;
		
		private System.Nullable<byte> _Strong_password;
		
		private System.Nullable<byte> _Password_min_length_set;
		
		private System.Nullable<byte> _Password_min_length;
		
		private System.Nullable<byte> _Password_lower_case_required_set;
		
		private System.Nullable<byte> _Password_lower_case_required;
		
		private System.Nullable<byte> _Password_upper_case_required_set;
		
		private System.Nullable<byte> _Password_upper_case_required;
		
		private System.Nullable<byte> _Password_digit_required_set;
		
		private System.Nullable<byte> _Password_digit_required;
		
		private System.Nullable<byte> _Password_special_character_required_set;
		
		private System.Nullable<byte> _Password_special_character_required;
		
		/// <summary>
		/// Wraps the related task so LINQ to SQL can load it on demand or take an assigned object;
		/// its state drives the checks in both the Fk_task_id and association setters.
		/// </summary>
		private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;

		public Torritix_OOBBIOSConfigPasswords()
		{
			// A default EntityRef has neither a loaded nor an assigned value. That is why the
			// first set of Torritix_OOBTasks always passes the check in its setter.
			_Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert makes LINQ to SQL read the generated identity back
		/// into _Pk_id after the insert is submitted, e.g. 0 before the insert and the new identity
		/// value after it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				// An assignment of the value already held raises no events and marks nothing as
				// changed; every other setter follows the same pattern.
				if ((this._Pk_id != value))
				{
					// PropertyChanging is raised before the field is written, so a listener can
					// capture the original state before it is lost.
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}
		
		/// <summary>
		/// This column is also the ThisKey of the task association. Setting it to a new value is
		/// refused once the Torritix_OOBTasks reference is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_task_id", Storage="_Fk_task_id", DbType="Int NOT NULL")]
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
					// Once the task reference has been loaded or set, the key can only change by
					// assigning a different task through the Torritix_OOBTasks property, which
					// rewrites _Fk_task_id directly.
					if (this._Torritix_OOBTasks.HasLoadedOrAssignedValue)
					{
						// The exception fires only when the value differs; assigning the current
						// key again passes through silently.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Fk_task_id = value;
					this.SendPropertyChanged("Fk_task_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_set", Storage="_Admin_password_set", DbType="TinyInt NOT NULL")]
		public byte Admin_password_set
		{
			get
			{
				return this._Admin_password_set;
			}
			set
			{
				if ((this._Admin_password_set != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_set = value;
					this.SendPropertyChanged("Admin_password_set");
				}
			}
		}
		
		/// <summary>
		/// The string inequality operator compares contents, so assigning an equal string raises no
		/// events, while a change from null to an empty string does count as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password", Storage="_Admin_password", DbType="NVarChar(512)")]
		public string Admin_password
		{
			get
			{
				return this._Admin_password;
			}
			set
			{
				if ((this._Admin_password != value))
				{
					this.SendPropertyChanging();
					this._Admin_password = value;
					this.SendPropertyChanged("Admin_password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_length_set", Storage="_Admin_password_length_set", DbType="TinyInt NOT NULL")]
		public byte Admin_password_length_set
		{
			get
			{
				return this._Admin_password_length_set;
			}
			set
			{
				if ((this._Admin_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_length_set = value;
					this.SendPropertyChanged("Admin_password_length_set");
				}
			}
		}
		
		/// <summary>
		/// The lifted nullable comparison treats null and 0 as different, so a change from null to
		/// 0 raises both events and is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_min", Storage="_Admin_password_min", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_min
		{
			get
			{
				return this._Admin_password_min;
			}
			set
			{
				if ((this._Admin_password_min != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_min = value;
					this.SendPropertyChanged("Admin_password_min");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_max", Storage="_Admin_password_max", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_max
		{
			get
			{
				return this._Admin_password_max;
			}
			set
			{
				if ((this._Admin_password_max != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_max = value;
					this.SendPropertyChanged("Admin_password_max");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_clear", Storage="_Admin_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_clear
		{
			get
			{
				return this._Admin_password_clear;
			}
			set
			{
				if ((this._Admin_password_clear != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_clear = value;
					this.SendPropertyChanged("Admin_password_clear");
				}
			}
		}
		
		/// <summary>
		/// The system password group mirrors the admin group column for column, with the same
		/// nullability for each kind of column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_set", Storage="_System_password_set", DbType="TinyInt NOT NULL")]
		public byte System_password_set
		{
			get
			{
				return this._System_password_set;
			}
			set
			{
				if ((this._System_password_set != value))
				{
					this.SendPropertyChanging();
					this._System_password_set = value;
					this.SendPropertyChanged("System_password_set");
				}
			}
		}
		
		/// <summary>
		/// Same length limit and null rules as Admin_password.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password", Storage="_System_password", DbType="NVarChar(512)")]
		public string System_password
		{
			get
			{
				return this._System_password;
			}
			set
			{
				if ((this._System_password != value))
				{
					this.SendPropertyChanging();
					this._System_password = value;
					this.SendPropertyChanged("System_password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_length_set", Storage="_System_password_length_set", DbType="TinyInt NOT NULL")]
		public byte System_password_length_set
		{
			get
			{
				return this._System_password_length_set;
			}
			set
			{
				if ((this._System_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._System_password_length_set = value;
					this.SendPropertyChanged("System_password_length_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_min", Storage="_System_password_min", DbType="TinyInt")]
		public System.Nullable<byte> System_password_min
		{
			get
			{
				return this._System_password_min;
			}
			set
			{
				if ((this._System_password_min != value))
				{
					this.SendPropertyChanging();
					this._System_password_min = value;
					this.SendPropertyChanged("System_password_min");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_max", Storage="_System_password_max", DbType="TinyInt")]
		public System.Nullable<byte> System_password_max
		{
			get
			{
				return this._System_password_max;
			}
			set
			{
				if ((this._System_password_max != value))
				{
					this.SendPropertyChanging();
					this._System_password_max = value;
					this.SendPropertyChanged("System_password_max");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_clear", Storage="_System_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> System_password_clear
		{
			get
			{
				return this._System_password_clear;
			}
			set
			{
				if ((this._System_password_clear != value))
				{
					this.SendPropertyChanging();
					this._System_password_clear = value;
					this.SendPropertyChanged("System_password_clear");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL, so the value is always sent as a byte; a new entity saved without setting it
		/// stores 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="continue_on_error", Storage="_Continue_on_error", DbType="TinyInt NOT NULL")]
		public byte Continue_on_error
		{
			get
			{
				return this._Continue_on_error;
			}
			set
			{
				if ((this._Continue_on_error != value))
				{
					this.SendPropertyChanging();
					this._Continue_on_error = value;
					this.SendPropertyChanged("Continue_on_error");
				}
			}
		}
		
		/// <summary>
		/// Also NOT NULL and stored as a byte, with the same default of 0 on a new entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="reboot", Storage="_Reboot", DbType="TinyInt NOT NULL")]
		public byte Reboot
		{
			get
			{
				return this._Reboot;
			}
			set
			{
				if ((this._Reboot != value))
				{
					this.SendPropertyChanging();
					this._Reboot = value;
					this.SendPropertyChanged("Reboot");
				}
			}
		}
		
		/// <summary>
		/// Each rule in this group is a pair: a _set column next to a value column, and both may be
		/// NULL independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="strong_password_set", Storage="_Strong_password_set", DbType="TinyInt")]
		public System.Nullable<byte> Strong_password_set
		{
			get
			{
				return this._Strong_password_set;
			}
			set
			{
				if ((this._Strong_password_set != value))
				{
					this.SendPropertyChanging();
					this._Strong_password_set = value;
					this.SendPropertyChanged("Strong_password_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="strong_password", Storage="_Strong_password", DbType="TinyInt")]
		public System.Nullable<byte> Strong_password
		{
			get
			{
				return this._Strong_password;
			}
			set
			{
				if ((this._Strong_password != value))
				{
					this.SendPropertyChanging();
					this._Strong_password = value;
					this.SendPropertyChanged("Strong_password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_min_length_set", Storage="_Password_min_length_set", DbType="TinyInt")]
		public System.Nullable<byte> Password_min_length_set
		{
			get
			{
				return this._Password_min_length_set;
			}
			set
			{
				if ((this._Password_min_length_set != value))
				{
					this.SendPropertyChanging();
					this._Password_min_length_set = value;
					this.SendPropertyChanged("Password_min_length_set");
				}
			}
		}
		
		/// <summary>
		/// Stored as a single TinyInt, so the value is limited to 0 through 255, or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_min_length", Storage="_Password_min_length", DbType="TinyInt")]
		public System.Nullable<byte> Password_min_length
		{
			get
			{
				return this._Password_min_length;
			}
			set
			{
				if ((this._Password_min_length != value))
				{
					this.SendPropertyChanging();
					this._Password_min_length = value;
					this.SendPropertyChanged("Password_min_length");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_lower_case_required_set", Storage="_Password_lower_case_required_set", DbType="TinyInt")]
		public System.Nullable<byte> Password_lower_case_required_set
		{
			get
			{
				return this._Password_lower_case_required_set;
			}
			set
			{
				if ((this._Password_lower_case_required_set != value))
				{
					this.SendPropertyChanging();
					this._Password_lower_case_required_set = value;
					this.SendPropertyChanged("Password_lower_case_required_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_lower_case_required", Storage="_Password_lower_case_required", DbType="TinyInt")]
		public System.Nullable<byte> Password_lower_case_required
		{
			get
			{
				return this._Password_lower_case_required;
			}
			set
			{
				if ((this._Password_lower_case_required != value))
				{
					this.SendPropertyChanging();
					this._Password_lower_case_required = value;
					this.SendPropertyChanged("Password_lower_case_required");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_upper_case_required_set", Storage="_Password_upper_case_required_set", DbType="TinyInt")]
		public System.Nullable<byte> Password_upper_case_required_set
		{
			get
			{
				return this._Password_upper_case_required_set;
			}
			set
			{
				if ((this._Password_upper_case_required_set != value))
				{
					this.SendPropertyChanging();
					this._Password_upper_case_required_set = value;
					this.SendPropertyChanged("Password_upper_case_required_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_upper_case_required", Storage="_Password_upper_case_required", DbType="TinyInt")]
		public System.Nullable<byte> Password_upper_case_required
		{
			get
			{
				return this._Password_upper_case_required;
			}
			set
			{
				if ((this._Password_upper_case_required != value))
				{
					this.SendPropertyChanging();
					this._Password_upper_case_required = value;
					this.SendPropertyChanged("Password_upper_case_required");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_digit_required_set", Storage="_Password_digit_required_set", DbType="TinyInt")]
		public System.Nullable<byte> Password_digit_required_set
		{
			get
			{
				return this._Password_digit_required_set;
			}
			set
			{
				if ((this._Password_digit_required_set != value))
				{
					this.SendPropertyChanging();
					this._Password_digit_required_set = value;
					this.SendPropertyChanged("Password_digit_required_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_digit_required", Storage="_Password_digit_required", DbType="TinyInt")]
		public System.Nullable<byte> Password_digit_required
		{
			get
			{
				return this._Password_digit_required;
			}
			set
			{
				if ((this._Password_digit_required != value))
				{
					this.SendPropertyChanging();
					this._Password_digit_required = value;
					this.SendPropertyChanged("Password_digit_required");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_special_character_required_set", Storage="_Password_special_character_required_set", DbType="TinyInt")]
		public System.Nullable<byte> Password_special_character_required_set
		{
			get
			{
				return this._Password_special_character_required_set;
			}
			set
			{
				if ((this._Password_special_character_required_set != value))
				{
					this.SendPropertyChanging();
					this._Password_special_character_required_set = value;
					this.SendPropertyChanged("Password_special_character_required_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password_special_character_required", Storage="_Password_special_character_required", DbType="TinyInt")]
		public System.Nullable<byte> Password_special_character_required
		{
			get
			{
				return this._Password_special_character_required;
			}
			set
			{
				if ((this._Password_special_character_required != value))
				{
					this.SendPropertyChanging();
					this._Password_special_character_required = value;
					this.SendPropertyChanged("Password_special_character_required");
				}
			}
		}
		
		/// <summary>
		/// ThisKey pairs this row's Fk_task_id with the task's Pk_id, and IsForeignKey marks this
		/// side as the one that stores the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBIOSConfigPasswords", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBTasks Torritix_OOBTasks
		{
			get
			{
				// Reading Entity may make LINQ to SQL load the task on first access if it has not
				// been loaded or assigned yet.
				return this._Torritix_OOBTasks.Entity;
			}
			set
			{
				Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
				// The second test lets the body run even when the same object or null is assigned
				// to a reference that was never loaded or assigned, so the first assignment always
				// sets the key and raises events.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Detaching from the old task happens only when there was one, so a first
					// assignment skips the Remove call.
					if ((previousValue != null))
					{
						// The reference is cleared before the old task's collection is updated, so
						// during that update this row no longer points at the previous task.
						this._Torritix_OOBTasks.Entity = null;
						previousValue.Torritix_OOBBIOSConfigPasswords.Remove(this);
					}
					// The new task is stored before it is added to its collection, so this row
					// already points at it when the collection changes.
					this._Torritix_OOBTasks.Entity = value;
					if ((value != null))
					{
						// Adding to the new task's collection keeps the other side of the relation
						// in step with this reference.
						value.Torritix_OOBBIOSConfigPasswords.Add(this);
						// The key is written to the field, not the property. It raises no event of
						// its own and is reported only as part of the "Torritix_OOBTasks" change.
						// Example: assigning a task whose Pk_id is 7 leaves Fk_task_id at 7.
						this._Fk_task_id = value.Pk_id;
					}
					else
					{
						// Setting the reference to null resets the key to 0; for example, a row
						// with Fk_task_id 7 holds 0 after Torritix_OOBTasks is set to null.
						this._Fk_task_id = default(int);
					}
					// Only this one PropertyChanged is raised for the association, even though the
					// key field may also have changed.
					this.SendPropertyChanged("Torritix_OOBTasks");
				}
			}
		}
		
		/// <summary>
		/// Raised before any mapped value changes; handlers receive the shared args instance that
		/// has an empty property name.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value changes, with the name of the property that changed.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Always passes the same static args object, so a listener can learn that the object is
		/// about to change but not which property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// The event is read once for the null test and again for the call, and nothing is
				// raised when no handler is attached.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is created on each call to carry the property name given by the
		/// setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// One args instance with an empty name serves every PropertyChanging call from every
		/// instance of this class.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
