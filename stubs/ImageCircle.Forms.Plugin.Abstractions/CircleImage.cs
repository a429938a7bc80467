// Stand-in for the ImageCircle plug-in (ImageCircle.Forms.Plugin.Abstractions), which NuGet here doesn't serve.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    /// <summary>
    /// An Image clipped to a circle; the border is left to the platform renderer.
    /// </summary>
    public class CircleImage : Image
    {
        public int BorderThickness { get; set; }

        public Color BorderColor { get; set; }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            var radius = Math.Min(width, height) / 2;
            Clip = new EllipseGeometry(new Point(width / 2, height / 2), radius, radius);
        }
    }
}
