/*
 * Hides the status bar each time the car detail image page appears, by putting the hosting
 * activity's window into full-screen mode.
 */
using System;
using Pelbelix.Views;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CarDetailImagePage), typeof(Pelbelix.Droid.CustomRenderers.CarDetailImagePageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class CarDetailImagePageRenderer : PageRenderer
    {
        public CarDetailImagePageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            //don't move this
            CarDetailImagePage page = e.NewElement as CarDetailImagePage;
            // A renderer that is let go gets no new element.
            if (page == null)
                return;

            page.Appearing += (object sender, EventArgs args) =>
            {
                //Hide Status bar
                var window = Context as Activity;
                // The flag stays on the shared activity window after this page leaves; the buyer,
                // seller and login page renderers clear it again when their pages appear.
                window.Window.AddFlags(WindowManagerFlags.Fullscreen);
            };
        }
    }
}
