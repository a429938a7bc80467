/*
 * Hides the status bar whenever the landing page appears, by adding the full-screen flag to the
 * window of the activity hosting the page.
 */
using System;
using Pelbelix.Views;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LandingPage), typeof(Pelbelix.Droid.CustomRenderers.LandingPageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class LandingPageRenderer : PageRenderer
    {
        public LandingPageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            //don't move this
            LandingPage page = e.NewElement as LandingPage;
            // A renderer that is let go gets no new element.
            if (page == null)
                return;

            page.Appearing += (object sender, EventArgs args) =>
            {
                //Hide Status bar
                var window = Context as Activity;
                // The flag is set on each Appearing, not just once, because other page renderers
                // here clear it when their own pages appear.
                window.Window.AddFlags(WindowManagerFlags.Fullscreen);
            };
        }
    }
}
