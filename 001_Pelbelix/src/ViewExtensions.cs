using Pelbelix.CustomControls;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace Pelbelix
{
	/// <summary>
	/// Static so its members can be extension methods called on views.
	/// </summary>
	public static class ViewExtensions
	{
	}
}
