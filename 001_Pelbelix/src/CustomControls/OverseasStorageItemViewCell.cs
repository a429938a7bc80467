/*
 * Builds a fixed-layout list cell for one storage item, with an image on the left and, on the
 * right, a title, a row of two read-only tag boxes, a detail line and a price with a unit label.
 * Every changing value comes from bindings on the cell's BindingContext (Title, FixLengthDetail,
 * CarSource, Resource, Price, ImageUrl), so the cell keeps no state beyond its child views. Sizes
 * are picked per platform through Device.OnPlatform, with iOS, Android and Windows Phone values in
 * that order. The whole view tree is built once in the constructor and handed to View.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Pelbelix.Helpers;
using Pelbelix.Converters;
namespace Pelbelix.CustomControls
{
	public class OverseasStorageItemViewCell : ViewCell
	{
		readonly Label _title;
		readonly Label _detail;
		readonly Label _price;
		readonly StackLayout _tags;
		readonly CachedImage _image;
        readonly BorderImageEntry _carSource;
        readonly BorderImageEntry _resource;
		public OverseasStorageItemViewCell()
		{
			_title = new Label
			{
				TextColor = Color.Black,
				FontSize = Device.OnPlatform ((int)SizeConstant.INDIR_CELL_TEXT_FONTSIZE_IOS, (int)SizeConstant.INDIR_CELL_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.INDIR_CELL_TEXT_FONTSIZE_WP),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				LineBreakMode = LineBreakMode.TailTruncation,
			};
			// Tail truncation keeps a long title on its single 25-unit grid row instead of
			// wrapping into the tags row.
			_title.SetBinding (Label.TextProperty, "Title");

			_detail =  new Label {
				TextColor =  ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = Device.OnPlatform ((int)SizeConstant.INDIR_CELL_DETAIL_TEXT_FONTSIZE_IOS, (int)SizeConstant.INDIR_CELL_DETAIL_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.INDIR_CELL_DETAIL_TEXT_FONTSIZE_WP),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			_detail.SetBinding (Label.TextProperty, "FixLengthDetail");

            // A BorderImageEntry serves as a bordered tag; IsEnabled false makes it display-only,
            // so the user cannot focus or edit the text.
            this._carSource = new BorderImageEntry()
            {
                FontSize = Device.OnPlatform((int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_IOS, (int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_WP),
                HeightRequest = Device.OnPlatform((int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_IOS, (int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_WP),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                IsEnabled = false,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            this._carSource.SetBinding(Entry.TextProperty,"CarSource");
            // Visibility follows the length of the CarSource string, passed through
            // IntToBoolConverter, so the tag's presence depends on the bound text rather than a
            // separate flag.
            this._carSource.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "CarSource.Length", mode: BindingMode.OneWay, converter: new IntToBoolConverter()));

            this._resource = new BorderImageEntry()
            {
                FontSize = Device.OnPlatform((int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_IOS, (int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_WP),
                HeightRequest = Device.OnPlatform((int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_IOS, (int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_WP),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                IsEnabled = false,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            this._resource.SetBinding(Entry.TextProperty,"Resource");
            // Same visibility rule as the car source tag, driven by the length of Resource.
            this._resource.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "Resource.Length", mode: BindingMode.OneWay, converter: new IntToBoolConverter()));
			// StackLayout skips invisible children in layout, so a hidden tag leaves no gap and
			// the other slides to the start.
			this._tags = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = 0,
                Spacing = 5,
                Children = {
                    this._carSource,
                    this._resource
                }
			};

			// EndAndExpand with end text alignment pins the price to the bottom of its 24-unit
			// row.
			_price = new Label {
				FontSize =  Device.OnPlatform ((int)SizeConstant.INDIR_CELL_PRICE_TEXT_FONTSIZE_IOS, (int)SizeConstant.INDIR_CELL_PRICE_TEXT_FONTSIZE_ANDROID, (int)SizeConstant.INDIR_CELL_PRICE_TEXT_FONTSIZE_WP),
				TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.End
			};

			_price.SetBinding (Label.TextProperty, "Price");

			// The unit text is a fixed constant, not bound, so it is the same for every item.
			var unitLabel = new Label {
				FontSize =  Device.OnPlatform ((int)SizeConstant.INDIR_CELL_PRICE_UNIT_FONTSIZE_IOS, (int)SizeConstant.INDIR_CELL_PRICE_UNIT_FONTSIZE_ANDROID, (int)SizeConstant.INDIR_CELL_PRICE_UNIT_FONTSIZE_WP),
				TextColor =  ColorConstant.THEME_GRAY_TEXT_COLOR,
				Text = MessageConstant.TEXT_PRICE_UNIT,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start, 
			};

			var priceContainer = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
				Padding = 0,
				Children = {
					_price,
					unitLabel
				}
			};

			// DownsampleToViewSize decodes the downloaded image at the view's size rather than
			// full resolution, and CacheDuration keeps it cached for CACHE_DAY_NUM days.
			_image =  new CachedImage {
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
				DownsampleToViewSize = true
			};
			_image.SetBinding (CachedImage.SourceProperty, "ImageUrl");

			// Columns are a 10-unit margin, 40% of (screen width minus 30), a 10-unit gutter, 60%
			// of the same, and a 10-unit margin; the three 10s are the 30 subtracted. For a 375
			// screen width: 345 left, giving 138 and 207. Rows sum to 1+5+25+24+25+24+5+1 = 110,
			// matching HeightRequest.
			var grid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				HeightRequest = 110,
				BackgroundColor = Color.White,
				ColumnDefinitions =  {
					new ColumnDefinition {Width = new GridLength (10, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength ((Utility.SCREEN_WIDTH - 30) * 0.4, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength (10, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength ((Utility.SCREEN_WIDTH - 30) * 0.6, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength (10, GridUnitType.Absolute)}
				},
				RowDefinitions = {
					new RowDefinition {Height = new GridLength (1, GridUnitType.Absolute)},
					new RowDefinition {Height = new GridLength (5, GridUnitType.Absolute)},
					new RowDefinition {Height = new GridLength (25, GridUnitType.Absolute)},  //title
					new RowDefinition {Height = new GridLength (24, GridUnitType.Absolute)},  //tags
					new RowDefinition {Height = new GridLength (25, GridUnitType.Absolute)},  //detail
					new RowDefinition {Height = new GridLength (24, GridUnitType.Absolute)},  //price
					new RowDefinition {Height = new GridLength (5, GridUnitType.Absolute)},
					new RowDefinition {Height = new GridLength (1, GridUnitType.Absolute)},
				}
			};

			var firstTopBorderLine = new BoxView {
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// Children.Add takes column then row, so this puts the top line in column 0, row 0,
			// then spans it across all five columns.
			grid.Children.Add (firstTopBorderLine, 0, 0);
			Grid.SetColumnSpan (firstTopBorderLine, 5);
			// The image sits in column 1 and spans rows 2 to 5, the four content rows (98 units in
			// total).
			grid.Children.Add (_image, 1, 2);
			Grid.SetRowSpan (_image, 4);
			// Title, tags, detail and price fill rows 2 to 5 of the wide right-hand column, one
			// per row.
			grid.Children.Add (_title, 3, 2);
			grid.Children.Add (_tags, 3, 3);
			grid.Children.Add (_detail, 3, 4);
			grid.Children.Add (priceContainer, 3, 5);

			var firstBottomBorderLine = new BoxView {
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// Row 7 is the final 1-unit row, mirroring the top border line.
			grid.Children.Add (firstBottomBorderLine, 0, 7);
			Grid.SetColumnSpan (firstBottomBorderLine, 5);

			// The 5-unit top padding shows the page background colour above the white grid, giving
			// a visible gap between cells.
			var container = new StackLayout
			{
				Padding = new Thickness (0, 5, 0, 0),
				Spacing = 0,
				HeightRequest = Device.OnPlatform ((int)SizeConstant.INDIR_CELL_TOTAL_HEIGHT_IOS, (int)SizeConstant.INDIR_CELL_TOTAL_HEIGHT_ANDROID, (int)SizeConstant.INDIR_CELL_TOTAL_HEIGHT_WP),
				Orientation = StackOrientation.Vertical,
				BackgroundColor = ColorConstant.PAGE_BG_COLOR ,
				Children =
				{
					grid
				}
			};
			// Assigning View is what makes the ViewCell render this tree.
			this.View = container;
		}

	}
}
