/*
 * Turns a boolean selection flag into a background color: true gives ColorConstant.SELECTED_COLOR,
 * while false or null gives white, and it converts one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.Converters
{
    public class SelectedColorConverter : IValueConverter
    {
        public SelectedColorConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value != null)
            {
                // A non-null value that is not a bool makes this unboxing cast throw
                // InvalidCastException.
                var isSelected = (bool)value;

                return isSelected ? ColorConstant.SELECTED_COLOR : Color.White;
            }
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
