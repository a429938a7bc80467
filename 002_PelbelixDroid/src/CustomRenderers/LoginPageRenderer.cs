/*
 * Shows the status bar whenever the login page appears, undoing the full-screen mode that the
 * landing and car detail pages set on the shared activity window.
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

[assembly: ExportRenderer(typeof(LoginPage), typeof(Pelbelix.Droid.CustomRenderers.LoginPageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class LoginPageRenderer : PageRenderer
    {
        public LoginPageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            LoginPage page = e.NewElement as LoginPage;
            // A renderer that is let go gets no new element.
            if (page == null)
                return;

            page.Appearing += (object sender, EventArgs arg) =>
            {
                var window = Context as Activity;
                // Only the full-screen flag is cleared here; unlike the home pages, the status bar
                // keeps whatever color it already has.
                window.Window.ClearFlags(WindowManagerFlags.Fullscreen);
            };
        }
    }
}
