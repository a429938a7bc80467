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
		/// <summary>
		/// Puts a busy indicator, bound to the page's view model IsBusy, above the content.
		/// </summary>
		public static View ConfigureViewWithLoadStatus(this ContentPage page, XLabs.Forms.Mvvm.ViewModel viewModel, View content)
		{
			var indicator = new ActivityIndicator();
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			indicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			return new StackLayout { Children = { indicator, content } };
		}
	}
}
