#pragma warning disable 1591

namespace HomeWP
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class Device : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _Address;
		
		private string _State;
		
		private string _Parent;
		
		private string _Type;
		
		private string _ParentType;
		
		private string _Firmware;
		
		private System.Nullable<int> _Direction;
		
		private System.Nullable<int> _Version;
		
		private System.Nullable<int> _Flags;
		
		private string _LINK_SOURCE_ROLES;
		
		private string _LINK_TARGET_ROLES;
		
		private string _Group;
		
		private string _Team;
		
		private string _Team_TAG;
		
		private string _Interface;
		
		private System.Nullable<bool> _Roaming;
		
		private string _Paramset;
		
		private System.DateTime _Modified;
		
		private string _DisplayName;
		
		private string _Bus;
		
		private EntitySet<ParamSet> _ParamSets;
		
		private EntitySet<Children> _Childrens;

		public Device()
		{
			this._ParamSets = new EntitySet<ParamSet>(new Action<ParamSet>(this.attach_ParamSets), new Action<ParamSet>(this.detach_ParamSets));
			this._Childrens = new EntitySet<Children>(new Action<Children>(this.attach_Childrens), new Action<Children>(this.detach_Childrens));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address", CanBeNull=false, IsPrimaryKey=true)]
		public string Address
		{
			get
			{
				return this._Address;
			}
			set
			{
				if ((this._Address != value))
				{
					this.SendPropertyChanging();
					this._Address = value;
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_State")]
		public string State
		{
			get
			{
				return this._State;
			}
			set
			{
				if ((this._State != value))
				{
					this.SendPropertyChanging();
					this._State = value;
					this.SendPropertyChanged("State");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parent")]
		public string Parent
		{
			get
			{
				return this._Parent;
			}
			set
			{
				if ((this._Parent != value))
				{
					this.SendPropertyChanging();
					this._Parent = value;
					this.SendPropertyChanged("Parent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type")]
		public string Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentType")]
		public string ParentType
		{
			get
			{
				return this._ParentType;
			}
			set
			{
				if ((this._ParentType != value))
				{
					this.SendPropertyChanging();
					this._ParentType = value;
					this.SendPropertyChanged("ParentType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Firmware")]
		public string Firmware
		{
			get
			{
				return this._Firmware;
			}
			set
			{
				if ((this._Firmware != value))
				{
					this.SendPropertyChanging();
					this._Firmware = value;
					this.SendPropertyChanged("Firmware");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Direction")]
		public System.Nullable<int> Direction
		{
			get
			{
				return this._Direction;
			}
			set
			{
				if ((this._Direction != value))
				{
					this.SendPropertyChanging();
					this._Direction = value;
					this.SendPropertyChanged("Direction");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version")]
		public System.Nullable<int> Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Flags")]
		public System.Nullable<int> Flags
		{
			get
			{
				return this._Flags;
			}
			set
			{
				if ((this._Flags != value))
				{
					this.SendPropertyChanging();
					this._Flags = value;
					this.SendPropertyChanged("Flags");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LINK_SOURCE_ROLES")]
		public string LINK_SOURCE_ROLES
		{
			get
			{
				return this._LINK_SOURCE_ROLES;
			}
			set
			{
				if ((this._LINK_SOURCE_ROLES != value))
				{
					this.SendPropertyChanging();
					this._LINK_SOURCE_ROLES = value;
					this.SendPropertyChanged("LINK_SOURCE_ROLES");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LINK_TARGET_ROLES")]
		public string LINK_TARGET_ROLES
		{
			get
			{
				return this._LINK_TARGET_ROLES;
			}
			set
			{
				if ((this._LINK_TARGET_ROLES != value))
				{
					this.SendPropertyChanging();
					this._LINK_TARGET_ROLES = value;
					this.SendPropertyChanged("LINK_TARGET_ROLES");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Group")]
		public string Group
		{
			get
			{
				return this._Group;
			}
			set
			{
				if ((this._Group != value))
				{
					this.SendPropertyChanging();
					this._Group = value;
					this.SendPropertyChanged("Group");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Team")]
		public string Team
		{
			get
			{
				return this._Team;
			}
			set
			{
				if ((this._Team != value))
				{
					this.SendPropertyChanging();
					this._Team = value;
					this.SendPropertyChanged("Team");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Team_TAG")]
		public string Team_TAG
		{
			get
			{
				return this._Team_TAG;
			}
			set
			{
				if ((this._Team_TAG != value))
				{
					this.SendPropertyChanging();
					this._Team_TAG = value;
					this.SendPropertyChanged("Team_TAG");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Interface")]
		public string Interface
		{
			get
			{
				return this._Interface;
			}
			set
			{
				if ((this._Interface != value))
				{
					this.SendPropertyChanging();
					this._Interface = value;
					this.SendPropertyChanged("Interface");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Roaming")]
		public System.Nullable<bool> Roaming
		{
			get
			{
				return this._Roaming;
			}
			set
			{
				if ((this._Roaming != value))
				{
					this.SendPropertyChanging();
					this._Roaming = value;
					this.SendPropertyChanged("Roaming");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Paramset")]
		public string Paramset
		{
			get
			{
				return this._Paramset;
			}
			set
			{
				if ((this._Paramset != value))
				{
					this.SendPropertyChanging();
					this._Paramset = value;
					this.SendPropertyChanged("Paramset");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Modified")]
		public System.DateTime Modified
		{
			get
			{
				return this._Modified;
			}
			set
			{
				if ((this._Modified != value))
				{
					this.SendPropertyChanging();
					this._Modified = value;
					this.SendPropertyChanged("Modified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisplayName")]
		public string DisplayName
		{
			get
			{
				return this._DisplayName;
			}
			set
			{
				if ((this._DisplayName != value))
				{
					this.SendPropertyChanging();
					this._DisplayName = value;
					this.SendPropertyChanged("DisplayName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bus", CanBeNull=false)]
		public string Bus
		{
			get
			{
				return this._Bus;
			}
			set
			{
				if ((this._Bus != value))
				{
					this.SendPropertyChanging();
					this._Bus = value;
					this.SendPropertyChanged("Bus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Device_ParamSet", Storage="_ParamSets", ThisKey="Address", OtherKey="Address")]
		public EntitySet<ParamSet> ParamSets
		{
			get
			{
				return this._ParamSets;
			}
			set
			{
				this._ParamSets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Device_Children", Storage="_Childrens", ThisKey="Address", OtherKey="ParentAddress")]
		public EntitySet<Children> Childrens
		{
			get
			{
				return this._Childrens;
			}
			set
			{
				this._Childrens.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_ParamSets(ParamSet entity)
		{
			this.SendPropertyChanging();
			entity.Device = this;
		}
		
		private void detach_ParamSets(ParamSet entity)
		{
			this.SendPropertyChanging();
			entity.Device = null;
		}
		
		private void attach_Childrens(Children entity)
		{
			this.SendPropertyChanging();
			entity.Device = this;
		}
		
		private void detach_Childrens(Children entity)
		{
			this.SendPropertyChanging();
			entity.Device = null;
		}
	}
}
#pragma warning restore 1591
