/*
 * Extends the address record with a selection flag that raises change notification, and a
 * CreateTime that formats the current clock each time it is read.
 */
using System;

namespace Pelbelix.Models
{

	public class AddressItem : Address
	{
		public AddressItem()
		{ }

		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				if (_isSelected == value)
				{
					return;
				}
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public string CreateTime
		{
			get
			{
				return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			}
		}
	}
}
