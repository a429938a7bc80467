/*
 * Returns the theme blue when the bound color equals it, and white for any other color or for
 * null. Converting back is not supported.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

using Pelbelix.Helpers;

namespace Pelbelix.Converters

{
	public class ColorConverter : IValueConverter
	{
		public ColorConverter ()
		{

		}

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if ( value != null) {
				// Color equality compares component values, so any color with the same components
				// as the theme blue matches.
				if (((Color)value).Equals(ColorConstant.THEME_BLUE))
					return ColorConstant.THEME_BLUE;
				return Color.White;
			}
			return Color.White;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}

	}
}
