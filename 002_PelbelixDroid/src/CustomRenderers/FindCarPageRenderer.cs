/*
 * Registers a renderer for the find-car page that only passes element changes to the base
 * PageRenderer, so the page draws as it would with the default renderer.
 */
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FindCarPage = Pelbelix.Views.FindCarPage;
using FindCarPageRenderer = Pelbelix.Droid.CustomRenderers.FindCarPageRenderer;

[assembly: ExportRenderer(typeof(FindCarPage), typeof(FindCarPageRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class FindCarPageRenderer : PageRenderer
    {
        public FindCarPageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
        }
    }
}
