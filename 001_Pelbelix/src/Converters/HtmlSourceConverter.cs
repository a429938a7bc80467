/*
 * Wraps a bound value in an HtmlWebViewSource for a Xamarin.Forms WebView, HTML-decoding its
 * string form; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Net;
using Xamarin.Forms;

namespace Pelbelix.Converters
{
    public class HtmlSourceConverter : IValueConverter
    {
        public HtmlSourceConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var htmlWebViewSource = new HtmlWebViewSource();

            // A null value still returns a source, just with Html left unset.
            if (value != null)
            {
                // Decoding turns "&lt;b&gt;" into "<b>", so the WebView renders markup instead of
                // escaped text.
                htmlWebViewSource.Html = WebUtility.HtmlDecode(value.ToString());
            }
            return htmlWebViewSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
