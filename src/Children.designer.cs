#pragma warning disable 1591

namespace HomeWP
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class Children : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _ParentAddress;
		
		private string _ChildAddress;
		
		private EntityRef<Device> _Device;

		public Children()
		{
			this._Device = default(EntityRef<Device>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentAddress", CanBeNull=false, IsPrimaryKey=true)]
		public string ParentAddress
		{
			get
			{
				return this._ParentAddress;
			}
			set
			{
				if ((this._ParentAddress != value))
				{
					if (this._Device.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentAddress = value;
					this.SendPropertyChanged("ParentAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChildAddress", CanBeNull=false, IsPrimaryKey=true)]
		public string ChildAddress
		{
			get
			{
				return this._ChildAddress;
			}
			set
			{
				if ((this._ChildAddress != value))
				{
					this.SendPropertyChanging();
					this._ChildAddress = value;
					this.SendPropertyChanged("ChildAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Device_Children", Storage="_Device", ThisKey="ParentAddress", OtherKey="Address", IsForeignKey=true)]
		public Device Device
		{
			get
			{
				return this._Device.Entity;
			}
			set
			{
				Device previousValue = this._Device.Entity;
				if (((previousValue != value) 
							|| (this._Device.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Device.Entity = null;
						previousValue.Childrens.Remove(this);
					}
					this._Device.Entity = value;
					if ((value != null))
					{
						value.Childrens.Add(this);
						this._ParentAddress = value.Address;
					}
					else
					{
						this._ParentAddress = default(string);
					}
					this.SendPropertyChanged("Device");
				}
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
	}
}
#pragma warning restore 1591
