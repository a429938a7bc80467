/*
 * Draws an Entry with a bordered rectangular background and an optional square icon on its left,
 * all set up when the renderer gets its element. OnElementChanged copies colors, font size,
 * padding and alignment from the BorderImageEntry onto the native control. getDrawableByName turns
 * the element's image name into an Android drawable for that icon.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Pelbelix.CustomControls;
using Pelbelix.Droid.CustomRenderers;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderImageEntry), typeof(BorderImageEntryDroidRenderer))]
namespace Pelbelix.Droid.CustomRenderers
{
    public class BorderImageEntryDroidRenderer : EntryRenderer
    {
        public BorderImageEntryDroidRenderer()
    {
    }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            
            var element = (BorderImageEntry)e.NewElement;
            if (Control != null)
            {
                var gd = new GradientDrawable();
                gd.SetColor(element.BackgroundColor.ToAndroid());

                gd.SetShape(ShapeType.Rectangle);
                // The stroke width 2 is in raw pixels, not scaled by screen density.
                gd.SetStroke(2, element.BorderColor.ToAndroid());

                Control.SetBackground(gd);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)element.FontSize);        //Font Size
                Control.SetTextColor(element.TextColor.ToAndroid());
                Control.SetPadding(5, 3, 5, 3);     //Padding for Text
                // Vertical centering is the default; the Center check below widens it to both
                // axes, and any other alignment keeps the text at the left.
                Control.Gravity = Android.Views.GravityFlags.CenterVertical;

                if (element.HorizontalTextAlignment == TextAlignment.Center)
                {
                    Control.Gravity = Android.Views.GravityFlags.Center;
                }

                if (element.HasImage)
                {
                    Drawable d = getDrawableByName(element.ImageName);
                    // The icon is a square whose side is HeightRequest converted to pixels, e.g.
                    // 40 at density 2.0 gives 80 by 80.
                    d.SetBounds(0, 0, (int)(element.HeightRequest * Resources.DisplayMetrics.Density), (int)(element.HeightRequest * Resources.DisplayMetrics.Density));
                    Control.SetCompoundDrawables(d, null, null, null);
                    Control.SetHintTextColor(Color.Gray.ToAndroid());
                }
            }
        }
        public Drawable getDrawableByName(string name)
        {
            // GetIdentifier looks the name up among the package's drawable resources, and an
            // unknown name gives 0.
            int resourceId = Context.Resources.GetIdentifier(name, "drawable", Context.PackageName);
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
                return Context.GetDrawable(resourceId);
            else
                return Context.Resources.GetDrawable(resourceId);
        }
    }
}
