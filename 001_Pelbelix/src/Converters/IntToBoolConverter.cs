/*
 * Two-way binding converter between an int and a bool. Any value above zero gives true, so 0 and
 * negatives give false. Back, true gives 1 and false gives 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelbelix.Converters
{
	public class IntToBoolConverter : IValueConverter
	{
		public IntToBoolConverter ()
		{
		}

		#region IValueConverter implementation

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (int) value > 0;
		}

		public object ConvertBack (object value, Type TargetType, object parameter, CultureInfo culture)
		{
			if ((bool)value) {
				return 1;
			} else {
				return 0;
			}
		}

		#endregion
	}
}
