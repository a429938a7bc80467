/*
 * Builds one favourites row entirely in the constructor and leaves all content to data bindings,
 * so the cell shows whatever MyFavoriteItem it is given. A horizontal root stack holds a 40-wide
 * checkbox strip beside a 110-high grid. The grid's five columns are sized from
 * Utility.SCREEN_WIDTH, and its eight rows hold two separator lines, the photo on the left and
 * four text rows on the right. The three tag badges pass their text lengths through
 * IntToBoolConverter, so empty tags are hidden.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Converters;

namespace Pelbelix.CustomControls
{
	/// <summary>
	/// Favourites list cell: an optional checkbox column on the left, then a white card with photo,
	/// title, tags, detail and price. Every binding expects a MyFavoriteItem as
	/// BindingContext.
	/// </summary>
	public class MyFavoriteItemViewCell : ViewCell
	{
		public MyFavoriteItemViewCell ()
		{
			
			// Fixed 19×19 check mark. Its picture changes only through CheckImageUrl on the item,
			// not in this cell.
			_checkImage = new Image {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 19,
				WidthRequest = 19,
				Aspect = Aspect.Fill
			};
			_checkImage.SetBinding<MyFavoriteItem> (Image.SourceProperty, arg => arg.CheckImageUrl);

			_checkImageContainer = new RelativeLayout { 
				Padding = new Thickness (0),
				HeightRequest = 115,
				WidthRequest = 40,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.Start
			};
			// Placed at x 10, y 48 with size 19, which centres it in the 40×115 strip: (40 − 19) /
			// 2 ≈ 10 and (115 − 19) / 2 = 48.
			_checkImageContainer.Children.Add (_checkImage, Constraint.Constant (10), Constraint.Constant (48), Constraint.Constant (19), Constraint.Constant (19));
			// The whole strip, not only the image, shows or hides with IsShowCheckbox.
			_checkImageContainer.SetBinding<MyFavoriteItem> (RelativeLayout.IsVisibleProperty, vm => vm.IsShowCheckbox);

			_title = new Label {
				TextColor = Color.Black,
				FontSize = Device.OnPlatform<int> (15, 15, 15),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill, 
				LineBreakMode = LineBreakMode.TailTruncation
			};
			_title.SetBinding<MyFavoriteItem> (Label.TextProperty, arg => arg.Title);

			_detail = new Label {
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = Device.OnPlatform<int> (13, 13, 13),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Shows FixLengthDetail rather than a raw detail value. Unlike the title, this label
			// sets no truncation mode.
			_detail.SetBinding<MyFavoriteItem> (Label.TextProperty, arg => arg.FixLengthDetail);

			// Disabled entries act as read-only bordered badges; IsEnabled false keeps the user
			// from typing into them.
			_tag1 = new BorderImageEntry {
				FontSize = Device.OnPlatform<int> (12, 12, 12),
				HeightRequest = Device.OnPlatform<int>(19, 19, 19),
				TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				IsEnabled = false,
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			_tag1.SetBinding<MyFavoriteItem> (Entry.TextProperty, arg => arg.CarSource);
			// Visibility follows the text length through IntToBoolConverter: "abc" has length 3
			// and gives true, while an empty string has length 0 and hides the badge. OneWay keeps
			// the converter's back path from ever trying to write 1 or 0 into the read-only
			// Length.
			_tag1.SetBinding<MyFavoriteItem> (BorderImageEntry.IsVisibleProperty, arg => arg.CarSource.Length, BindingMode.OneWay, new IntToBoolConverter ());

			_tag2 = new BorderImageEntry {
				FontSize = Device.OnPlatform<int> (12, 12, 12),
				HeightRequest = Device.OnPlatform<int>(19, 19, 19),
				TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				IsEnabled = false,
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			_tag2.SetBinding<MyFavoriteItem> (Entry.TextProperty, arg => arg.Resource);
			_tag2.SetBinding<MyFavoriteItem> (BorderImageEntry.IsVisibleProperty, arg => arg.Resource.Length, BindingMode.OneWay, new IntToBoolConverter ());

			_tag3 = new BorderImageEntry {
				FontSize = Device.OnPlatform<int> (12, 12, 12),
				HeightRequest = Device.OnPlatform<int>(19, 19, 19),
				TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				IsEnabled = false,
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			_tag3.SetBinding<MyFavoriteItem> (Entry.TextProperty, arg => arg.FuelOil);
			_tag3.SetBinding<MyFavoriteItem> (BorderImageEntry.IsVisibleProperty, arg => arg.FuelOil.Length, BindingMode.OneWay, new IntToBoolConverter ());

			var tagLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Padding = new Thickness (0),
				Spacing = 5
			};
			tagLayout.Children.Add (_tag1);
			tagLayout.Children.Add (_tag2);
			tagLayout.Children.Add (_tag3);
			// Kept in _tags so the stack can be placed as one child in grid row 3.
			_tags = tagLayout;

			_price = new Label {
				FontSize = Device.OnPlatform<int> (20, 20, 20),
				TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.End
			};
			_price.SetBinding<MyFavoriteItem> (Label.TextProperty, arg => arg.Price);

			// Fixed unit text with no binding. It sits right after the bound price number in
			// priceLayout.
			var unitLabel = new Label {
				FontSize = Device.OnPlatform<int> (13, 13, 13),
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				Text = MessageConstant.TEXT_PRICE_UNIT,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start
			};

			var priceLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Orientation = StackOrientation.Horizontal,
				Spacing = 5f,
				Padding = 0,
				Children = {
					_price,
					unitLabel}
			};

			// The remote photo is cached for SizeConstant.CACHE_DAY_NUM days and decoded down to
			// the size of the view.
			_image = new CachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				CacheDuration = TimeSpan.FromDays (SizeConstant.CACHE_DAY_NUM),
				DownsampleToViewSize = true
			};
			_image.SetBinding<MyFavoriteItem> (CachedImage.SourceProperty, arg => arg.ImageUrl);

			var grid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				HeightRequest = 110,
				BackgroundColor = Color.White,
			};

			grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (10, GridUnitType.Absolute) });
			// The two content columns split what is left after the three 10-wide gutters: for a
			// width of 375, (375 − 30) gives 345, so 138 for the photo and 207 for the text. The
			// columns then add back up to exactly 375.
			grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength ((Utility.SCREEN_WIDTH - 30) * 0.4, GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (10, GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength ((Utility.SCREEN_WIDTH - 30) * 0.6, GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (10, GridUnitType.Absolute) });

			// Row heights 1+5+25+24+25+24+5+1 add up to 110, matching the grid's HeightRequest.
			// Changing one row means changing that total too.
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (1, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (5, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (25, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (24, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (25, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (24, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (5, GridUnitType.Absolute) });
			grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (1, GridUnitType.Absolute) });

			var gridLineF = new BoxView {
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// Top separator in row 0, spanning all five columns so it runs under the gutters as
			// well.
			grid.Children.Add (gridLineF, 0, 0);
			Grid.SetColumnSpan (gridLineF, 5);

			// The photo spans rows 2 to 5, 25+24+25+24 = 98 high. Title, tags, detail and price
			// each take one of those rows in column 3 beside it.
			grid.Children.Add (_image, 1, 2);
			Grid.SetRowSpan (_image, 4);
			grid.Children.Add (_title, 3, 2);
			grid.Children.Add (_tags, 3, 3);
			grid.Children.Add (_detail, 3, 4);
			grid.Children.Add (priceLayout, 3, 5);

			var gridLineL = new BoxView {
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// Bottom separator in the last 1-high row, spanning all columns like the top one.
			grid.Children.Add (gridLineL, 0, 7);
			Grid.SetColumnSpan (gridLineL, 5);


			// Top padding 5 plus the 110 grid gives the 115 also used by the checkbox strip.
			// PAGE_BG_COLOR shows in that 5-high gap above each white card.
			var rootLayout = new StackLayout {
				Padding = new Thickness (0, 5, 0, 0),
				Spacing = 0,
				HeightRequest = Device.OnPlatform<int> (115, 115, 115),
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = ColorConstant.PAGE_BG_COLOR,
				Children = { 
					_checkImageContainer,
					grid
				}
			};
			// The root stack becomes the cell's visual content.
			View = rootLayout;
		}

		/// <summary>
		/// References to the bound views; they are set once in the constructor and not read
		/// anywhere else in this class.
		/// </summary>
		Label _title;
		Label _detail;
		StackLayout _tags;
		RelativeLayout _checkImageContainer;
		CachedImage _image;
		Label _price;
		Image _checkImage;
		BorderImageEntry _tag1;
		BorderImageEntry _tag2;
		BorderImageEntry _tag3;
	}
}
