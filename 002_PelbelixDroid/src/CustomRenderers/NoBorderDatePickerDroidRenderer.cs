/*
 * Restyles every Xamarin.Forms DatePicker on Android. A plain white background replaces the native
 * default background, and the date is shown right-aligned in the theme gray text color at 14 sp,
 * which follows the user's font size setting.
 */
using Android.Content;
using Pelbelix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Pelbelix.Helpers;

[assembly: ExportRenderer(typeof(DatePicker), typeof(NoBorderDatePickerDroidRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class NoBorderDatePickerDroidRenderer : DatePickerRenderer
    {
        public NoBorderDatePickerDroidRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            Control.SetBackgroundColor(Color.White.ToAndroid());
            Control.SetTextColor(ColorConstant.THEME_GRAY_TEXT_COLOR.ToAndroid());
            Control.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            Control.Gravity = Android.Views.GravityFlags.Right;
        }
    }
}
