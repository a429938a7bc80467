/*
 * Two-way binding converter between a string flag and a bool. Null or exactly "0" gives false and
 * any other string gives true, while true and false convert back to "1" and "0".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelbelix.Converters
{
	public class StringToBoolConverter : IValueConverter
	{
		public StringToBoolConverter ()
		{
		}

		#region IValueConverter implementation

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || (string)value == "0") {
				return false;
			}
			return true;
		}

		public object ConvertBack (object value, Type TargetType, object parameter, CultureInfo culture)
		{
			if ((bool)value) {
				return "1";
			} else {
				return "0";
			}
		}

		#endregion
	}
}
