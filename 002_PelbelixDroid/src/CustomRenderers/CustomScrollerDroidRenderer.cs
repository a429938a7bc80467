/*
 * Registers a renderer for every Xamarin.Forms ScrollView that only passes element changes to the
 * base ScrollViewRenderer, so scroll views keep the default Android behavior.
 */
using Android.Content;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ScrollView = Xamarin.Forms.ScrollView;

[assembly: ExportRenderer(typeof(ScrollView), typeof(Pelbelix.Droid.CustomRenderers.CustomScrollerDroidRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class CustomScrollerDroidRenderer : ScrollViewRenderer
    {
        public CustomScrollerDroidRenderer()
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
        }
    }
}
