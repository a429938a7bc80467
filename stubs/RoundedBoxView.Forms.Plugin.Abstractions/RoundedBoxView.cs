// Stand-in for the RoundedBoxView plug-in (RoundedBoxView.Forms.Plugin.Abstractions), which NuGet here doesn't serve: BoxView already rounds its corners.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    public class RoundedBoxView : BoxView
    {
    }
}
