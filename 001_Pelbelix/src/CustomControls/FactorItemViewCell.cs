/*
 * Builds a white, fixed-height list cell that shows an item's image beside its name. The
 * constructor lays out a single-row grid with three columns: a 16-unit gap, a 64-unit image column
 * and a star column for the text. When the cell's binding context becomes a FactorItem, its Name
 * and ImageUrl are copied into the label and the cached image. The display reads the binding
 * context, not the ItemSource property.
 */
using System;

using Pelbelix;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Views;
using FFImageLoading.Forms;
using XLabs.Forms.Controls;

namespace Pelbelix.CustomControls
{
	public class FactorItemViewCell: ViewCell
	{
		public static readonly BindableProperty ItemSourceProperty =
			BindableProperty.Create ("ItemSource", typeof(FactorItem), typeof(FactorItemViewCell), null, BindingMode.OneWay);


		Label _text;
		CachedImage _image;


		public FactorItemViewCell()
		{
			var grid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				HeightRequest = SizeConstant.BRAND_CELL_HEIGHT,

				BackgroundColor = Color.White,
				ColumnDefinitions = {
					new ColumnDefinition{ Width=new GridLength(16, GridUnitType.Absolute)},
					new ColumnDefinition{Width=new GridLength(64, GridUnitType.Absolute)},
					new ColumnDefinition{ Width=new GridLength(1, GridUnitType.Star)}
				},

				RowDefinitions = {
					new RowDefinition{Height=new GridLength(SizeConstant.BRAND_CELL_HEIGHT, GridUnitType.Absolute)}
				}
			};

			_text = new Label {
				TextColor=Helpers.ColorConstant.THEME_TEXT_COMMON_COLOR,
				FontSize=16,
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions=LayoutOptions.Center
			};

			_image = new CachedImage 
			{
				HeightRequest = SizeConstant.BRAND_CELL_IMAGE_SIZE,
				WidthRequest = SizeConstant.BRAND_CELL_IMAGE_SIZE,

				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions=LayoutOptions.Center,

				CacheDuration=TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),

				DownsampleToViewSize=true,
			};

			// Column 0 stays empty, so the 16-unit column serves as the left margin.
			grid.Children.Add (_image, 1, 0);
			grid.Children.Add (_text, 2, 0);

			var sl = new StackLayout {
				BackgroundColor=Color.White,
				Padding=0,
				HeightRequest=SizeConstant.BRAND_CELL_HEIGHT,
				Children = {
					grid
				}
			};

			View = sl;
		}

		public FactorItem ItemSource
		{
			get { return ((FactorItem)GetValue (ItemSourceProperty)); }
			set
			{
				// A value equal to the one already stored returns early, so no change notification
				// is raised.
				if (ItemSource == value)
					return;

				SetValue (ItemSourceProperty, value);
				OnPropertyChanged ("ItemSource");
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			var item = BindingContext as FactorItem;
			// A null context, or one of another type, leaves the label and image showing whatever
			// they held before.
			if (item != null) {
				_text.Text = item.Name;
				_image.Source = item.ImageUrl;
			}
		}

	}
}
