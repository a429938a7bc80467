/*
 * Builds a list row for a car: a cached picture on the left and three text lines on the right,
 * inside a fixed-height white frame. The views are created once in the constructor and kept in
 * fields. Each time the row gets a new binding context, OnBindingContextChanged copies the image
 * URL, brand, name and model from the HotCar into those views. A bindable ItemSource property is
 * also declared, but the views are filled from BindingContext only.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	public class HotCarViewCell : ViewCell
	{
		private CachedImage _image;
		private Label _brand;
		private Label _model;
		private Label _carName;

		public HotCarViewCell()
		{
			// Two star columns split 2:3, so the image takes two fifths of the width, and three
			// equal star rows give each text line a third of the height.
			Grid grid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 15,
				HeightRequest = SizeConstant.NEWS_LIST_IMAGE_HEIGHT,
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				ColumnDefinitions = 
                {
                    new ColumnDefinition { Width = new GridLength(2,GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3,GridUnitType.Star) }
                },
				RowDefinitions = 
                {
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Star) }
                }
			};
			// DownsampleToViewSize decodes the picture at the view's size rather than full
			// resolution, and the cache keeps it for CACHE_DAY_NUM days.
			_image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
                DownsampleToViewSize = true
            };
            grid.Children.Add(this._image, 0, 0);
            // Spanning all three rows lets the image fill the whole left column.
            Grid.SetRowSpan(this._image, 3);

            this._brand = new Label()
            {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = SizeConstant.FONT_TITLE_SIZE
            };
            this._model = new Label()
			{
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = 13
			};
            this._carName = new Label()
			{
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = 13
			};
			// Rows run brand, then car name, then model, which is not the order the fields were
			// created in.
			grid.Children.Add(this._brand, 1, 0);
            grid.Children.Add(this._carName, 1, 1);
            grid.Children.Add(this._model, 1, 2);
			View = new StackLayout { Padding = new Thickness(15, 5, 15, 5), BackgroundColor = Color.White, Orientation = StackOrientation.Vertical, Spacing = 0, HeightRequest = SizeConstant.NEWS_LIST_HEIGHT, Children = { grid } };
		}
		public static readonly BindableProperty ItemSourceProperty =
           BindableProperty.Create("ItemSource", typeof(HotCar), typeof(HotCarViewCell), default(HotCar), BindingMode.OneWay, null, null);

		public HotCar ItemSource
		{
			get
			{
				return (HotCar)GetValue(ItemSourceProperty);
			}
			set
			{
				// An equal value returns early, so no change notice is raised for it.
				if (ItemSource == value) return;
				SetValue(ItemSourceProperty, value);
				OnPropertyChanged("ItemSource");
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var source = this.BindingContext as HotCar;
			// A context that is not a HotCar returns here, leaving the image and texts from the
			// row's previous item in place.
			if (source == null) return;

			// The URL string becomes an image source through implicit conversion.
			_image.Source = source.ImageUrl;
            _brand.Text = source.BrandName;
            _model.Text = source.ModelName;
            _carName.Text = source.Name;
		}
	}
}
