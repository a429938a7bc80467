/*
 * Shows the status bar each time the seller home page appears and, on Android 5.0 and later,
 * paints it theme blue, matching the buyer home page. The element is used as a plain Page, so the
 * handler is attached to whatever page this renderer receives.
 */
using System;
using Pelbelix.Helpers;
using Pelbelix.Views;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SellerHomePage), typeof(Pelbelix.Droid.CustomRenderers.SellerHomePageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class SellerHomePageRenderer : PageRenderer
    {
        public SellerHomePageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            var page = e.NewElement;
            // A renderer that is let go gets no new element.
            if (page == null)
                return;

            page.Appearing += (object sender, EventArgs arg) => {
                //Show the status bar
                var window = Context as Activity;
                window.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                //Color the status bar
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    // Translucent status must be cleared and system bar background drawing
                    // enabled, or SetStatusBarColor has no visible effect.
                    window.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    window.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    window.Window.SetStatusBarColor(ColorConstant.THEME_BLUE.ToAndroid());
                }
            };
        }
    }
}
