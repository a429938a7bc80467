/*
 * Restyles every Xamarin.Forms Picker on Android the same way as the date picker renderer, but at
 * 13 sp. A white background takes the place of the native default, and the text is right-aligned
 * in theme gray; sp units follow the user's font size setting.
 */
using Android.Content;
using Pelbelix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Pelbelix.Helpers;

[assembly: ExportRenderer(typeof(Picker), typeof(NoBorderPickerDroidrenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class NoBorderPickerDroidrenderer : PickerRenderer
    {
        public NoBorderPickerDroidrenderer()
        {
        
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            Control.SetBackgroundColor(Color.White.ToAndroid());
            Control.SetTextColor(ColorConstant.THEME_GRAY_TEXT_COLOR.ToAndroid());
            Control.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
            Control.Gravity = Android.Views.GravityFlags.Right;
        }
    }
}
