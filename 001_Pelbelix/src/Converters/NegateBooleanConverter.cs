namespace Pelbelix.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;

    /// <summary>
    ///     Negates the boolean value of the current binding
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Convert a boolean value the the negated boolean value
        /// </summary>
        /// <param name="value">
        /// Boolean value
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// Negated boolean value
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws when the bound value is null or not a bool, so bind this only to
            // non-null bool sources.
            return !(bool)value;
        }

        /// <summary>
        /// Convert a boolean value the the negated boolean value
        /// </summary>
        /// <param name="value">
        /// Boolean value
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// Negated boolean value
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is the same negation as Convert, so a two-way binding round-trips: true shows
            // as false and is stored back as true.
            return !(bool)value;
        }

        #endregion
    }
}
