/*
 * A data-bound delivery address record that Json.NET reads and writes under camelCase keys. Each
 * stored property's setter compares the new value ordinally with the current one, stores it only
 * when it differs, and then raises PropertyChanged. FullLocation and WholeAddress have no backing
 * fields and are concatenated from the area names and detail line on each read. The setters of
 * their inputs therefore raise those two names as well, so bound views refresh them.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace Pelbelix.Models
{
	public class Address : INotifyPropertyChanged
	{
		public Address()
		{ }

		private string _id;
		[JsonProperty(PropertyName = "id")]
		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				// The comparison is ordinal, so a value that differs only in letter case still
				// counts as a change and raises the event. Assigning an equal string, or null over
				// null, returns without notifying.
				if (string.Equals(_id, value, StringComparison.Ordinal))
				{
					return;
				}
				_id = value;
				OnPropertyChanged("Id");
			}
		}

		private string _userId;
		[JsonProperty(PropertyName = "userId")]
		public string UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				if (string.Equals(_userId, value, StringComparison.Ordinal))
				{
					return;
				}
				_userId = value;
				OnPropertyChanged("UserId");
			}
		}

		private string _userName;
		[JsonProperty(PropertyName = "userName")]
		public string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				if (string.Equals(_userName, value, StringComparison.Ordinal))
				{
					return;
				}
				_userName = value;
				OnPropertyChanged("UserName");
			}
		}

		private string _userPhone;
		[JsonProperty(PropertyName = "userPhone")]
		public string UserPhone
		{
			get
			{
				return _userPhone;
			}
			set
			{
				if (string.Equals(_userPhone, value, StringComparison.Ordinal))
				{
					return;
				}
				_userPhone = value;
				OnPropertyChanged("UserPhone");
			}
		}

		private string _userTel;
		[JsonProperty(PropertyName = "userTel")]
		public string UserTel
		{
			get
			{
				return _userTel;
			}
			set
			{
				if (string.Equals(_userTel, value, StringComparison.Ordinal))
				{
					return;
				}
				_userTel = value;
				OnPropertyChanged("UserTel");
			}
		}

		private string _areaId1;
		[JsonProperty(PropertyName = "areaId1")]
		public string AreaId1
		{
			get
			{
				return _areaId1;
			}
			set
			{
				if (string.Equals(_areaId1, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaId1 = value;
				OnPropertyChanged("AreaId1");
			}
		}

		private string _areaId2;
		[JsonProperty(PropertyName = "areaId2")]
		public string AreaId2
		{
			get
			{
				return _areaId2;
			}
			set
			{
				if (string.Equals(_areaId2, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaId2 = value;
				OnPropertyChanged("AreaId2");
			}
		}

		private string _areaId3;
		[JsonProperty(PropertyName = "areaId3")]
		public string AreaId3
		{
			get
			{
				return _areaId3;
			}
			set
			{
				if (string.Equals(_areaId3, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaId3 = value;
				OnPropertyChanged("AreaId3");
			}
		}

		private string _areaName1;
		[JsonProperty(PropertyName = "areaName1")]
		public string AreaName1
		{
			get
			{
				return _areaName1;
			}
			set
			{
				if (string.Equals(_areaName1, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaName1 = value;
				// FullLocation and WholeAddress are computed from this field, so they are raised
				// here along with AreaName1 itself; otherwise bindings to them would keep showing
				// the old text.
				OnPropertyChanged("FullLocation");
				OnPropertyChanged("WholeAddress");
				OnPropertyChanged("AreaName1");
			}
		}

		private string _areaName2;
		[JsonProperty(PropertyName = "areaName2")]
		public string AreaName2
		{
			get
			{
				return _areaName2;
			}
			set
			{
				if (string.Equals(_areaName2, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaName2 = value;
				OnPropertyChanged("FullLocation");
				OnPropertyChanged("WholeAddress");
				OnPropertyChanged("AreaName2");
			}
		}

		private string _areaName3;
		[JsonProperty(PropertyName = "areaName3")]
		public string AreaName3
		{
			get
			{
				return _areaName3;
			}
			set
			{
				if (string.Equals(_areaName3, value, StringComparison.Ordinal))
				{
					return;
				}
				_areaName3 = value;
				OnPropertyChanged("FullLocation");
				OnPropertyChanged("WholeAddress");
				OnPropertyChanged("AreaName3");
			}
		}

		private string _addressDetail;
		/// <summary>
		/// The JSON key is "address", not the property name, so serialized payloads carry the
		/// detail line under that key.
		/// </summary>
		[JsonProperty(PropertyName = "address")]
		public string AddressDetail
		{
			get
			{
				return _addressDetail;
			}
			set
			{
				if (string.Equals(_addressDetail, value, StringComparison.Ordinal))
				{
					return;
				}
				_addressDetail = value;
				// The detail line feeds only WholeAddress, so FullLocation is not raised here.
				OnPropertyChanged("WholeAddress");
				OnPropertyChanged("AddressDetail");
			}
		}

		/// <summary>
		/// Starts as "0". The edit view model reads null, empty or "0" as not default and any other
		/// string as default.
		/// </summary>
		private string _isDefault = "0";
		[JsonProperty(PropertyName = "isDefault")]
		public string IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				if (string.Equals(_isDefault, value, StringComparison.Ordinal))
				{
					return;
				}
				_isDefault = value;
				OnPropertyChanged("IsDefault");
			}
		}

		public string FullLocation
		{
			get
			{
				string location = string.Empty;
				// Null or empty parts add nothing, and no separator is inserted. For example, the
				// names "A", null and "C" yield "AC".
				location += string.IsNullOrEmpty(AreaName1) ? string.Empty : AreaName1;
				location += string.IsNullOrEmpty(AreaName2) ? string.Empty : AreaName2;
				location += string.IsNullOrEmpty(AreaName3) ? string.Empty : AreaName3;
				return location;
			}
		}

		public string WholeAddress
		{
			get
			{
				// String concatenation treats a null AddressDetail as empty, so in that case the
				// result is just FullLocation.
				return FullLocation + AddressDetail;
			}
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="E:PropertyChanged" /> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		public virtual void OnPropertyChanged(string propertyName)
		{
			// The handler list is read once into a local, so the null check and the invocation use
			// the same delegate.
			var propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this,
					new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
