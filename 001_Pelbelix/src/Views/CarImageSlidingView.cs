/*
 * Shows one cached image, fitted inside a square as wide as the screen. Its source is bound to an
 * ImageSource property of the view's binding context.
 */
using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using FFImageLoading.Forms;

namespace Pelbelix.Views
{
	public class CarImageSlidingView : ContentView
	{
		public CarImageSlidingView () {
			var image = new CachedImage() {
				Aspect=Aspect.AspectFit,
				WidthRequest=Helpers.Utility.SCREEN_WIDTH,
				HeightRequest=Helpers.Utility.SCREEN_WIDTH
			};

			image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageSource");

			var sl = new StackLayout () {
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = {
					image
				}
			};

			Content = sl;
		}

	}
}
