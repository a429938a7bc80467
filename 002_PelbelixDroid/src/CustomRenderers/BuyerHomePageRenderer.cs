/*
 * Restyles the status bar whenever the buyer home page appears. The window leaves full-screen mode
 * so the bar shows, and on Android 5.0 (Lollipop) and later the bar is painted in the theme blue.
 * The handler is attached when the renderer receives the page, so it runs on every later
 * Appearing.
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
using BuyerHomePage = Pelbelix.Views.BuyerHomePage;
using BuyerHomePageRenderer = Pelbelix.Droid.CustomRenderers.BuyerHomePageRenderer;

[assembly: ExportRenderer(typeof(BuyerHomePage), typeof(BuyerHomePageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class BuyerHomePageRenderer : PageRenderer
    {
        public BuyerHomePageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            //don't move this
            BuyerHomePage page = e.NewElement as BuyerHomePage;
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
                    // A translucent status bar would ignore the color, and the window must draw
                    // system bar backgrounds itself before SetStatusBarColor takes effect.
                    window.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    window.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    window.Window.SetStatusBarColor(ColorConstant.THEME_BLUE.ToAndroid());
                }
            };
        }
    }
}
