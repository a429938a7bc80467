/*
 * Builds one list row for a car search result as a fixed-size Xamarin.Forms cell whose labels, tag
 * boxes and images all bind to properties of the row's binding context. The constructor derives
 * two column widths from the screen width and creates each view with its binding. It then places
 * the views on a single grid with fixed row heights and wraps that grid in a padded stack that
 * becomes the cell's view. A black overlay and a sold badge sit over the car photo, and both are
 * shown or hidden together through the same property.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Converters;
using FFImageLoading.Forms;

namespace Pelbelix.CustomControls
{
    public class FindCarResultViewCell : ViewCell
    {
        Label _title;
        Label _detail;
        Label _dealer;
        Label _price;
        StackLayout _tags;
        CachedImage _image;
        BorderImageEntry _tag1;
        BorderImageEntry _tag2;
        BorderImageEntry _tag3;
        Image _sold_image;
        BoxView _sold_bg;
        /// <summary>
        /// Width of the photo column: 40% of the screen width left after the two 8-unit spacer
        /// columns.
        /// </summary>
        double leftWidth;
        /// <summary>
        /// Width of the text column: the other 60% of that same remaining width, so the four grid
        /// columns together add up to exactly the screen width.
        /// </summary>
        double rightWidth;

        public FindCarResultViewCell()
        {
            // The 16 subtracted covers the two 8-wide spacer columns. For example, a 376-wide
            // screen gives 360, so the photo column is 144 and the text column is 216, and 8 + 144
            // + 8 + 216 = 376.
            leftWidth = (Utility.SCREEN_WIDTH - 16) * 0.4;
            rightWidth = (Utility.SCREEN_WIDTH - 16) * 0.6;
            _title = new Label()
            {
                TextColor = Color.Black,
                FontSize = Device.OnPlatform(15, 15, 15),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            _title.SetBinding(Label.TextProperty, "Title");

            _detail = new Label()
            {
                TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
                FontSize = Device.OnPlatform(13, 13, 13),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            _detail.SetBinding(Label.TextProperty, "CarDescribe");

            _tag1 = new BorderImageEntry()
            {
				FontSize = Device.OnPlatform (12, 12, 12),
				HeightRequest = Device.OnPlatform (19, 19, 19),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                IsEnabled = false,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            _tag1.SetBinding(Entry.TextProperty, "CarSource");
			// Visibility comes from the length of the CarSource string passed through
			// IntToBoolConverter, so the tag is shown or hidden according to that length. Tags two
			// and three use the same pattern with Resource and FuelOil.
			_tag1.SetBinding(Entry.IsVisibleProperty, new Binding("CarSource.Length", BindingMode.OneWay, new IntToBoolConverter()));

			_tag2 = new BorderImageEntry()
            {
				FontSize = Device.OnPlatform (12, 12, 12),
				HeightRequest = Device.OnPlatform (19, 19, 19),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                IsEnabled = false,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            _tag2.SetBinding(Entry.TextProperty, "Resource");
			_tag2.SetBinding(Entry.IsVisibleProperty, new Binding("Resource.Length", BindingMode.OneWay, new IntToBoolConverter()));

			_tag3 = new BorderImageEntry()
            {
				FontSize = Device.OnPlatform (12, 12, 12),
				HeightRequest = Device.OnPlatform (19, 19, 19),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                IsEnabled = false,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            _tag3.SetBinding(Entry.TextProperty, "FuelOil");
			_tag3.SetBinding(Entry.IsVisibleProperty, new Binding("FuelOil.Length", BindingMode.OneWay, new IntToBoolConverter()));

			// Spacing of 5 separates the visible tags; a hidden tag takes no space in the stack,
			// so the remaining tags move left.
			_tags = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0),
                Spacing = 5,
                Children = { _tag1, _tag2, _tag3}
            };

            // EndAndExpand lets the price take the row's spare height and sit at its bottom, while
            // the unit label beside it is centred.
            _price = new Label()
            {
                FontSize = Device.OnPlatform(20, 20, 20),
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.End
            };
            _price.SetBinding(Label.TextProperty, "Price");

            Label unit = new Label()
            {
                FontSize = Device.OnPlatform(13, 13, 13),
                TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
                Text = MessageConstant.TEXT_PRICE_UNIT,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

			StackLayout priceLayout = new StackLayout ()
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
				Padding = new Thickness(0),
				Children = {_price, unit}
			};

            _image = new CachedImage()
            {
                Aspect = Aspect.Fill,
                WidthRequest = leftWidth,
				HeightRequest = 98,
                CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
                DownsampleToViewSize = true
            };
            _image.SetBinding(CachedImage.SourceProperty, "ImageUrl");


            // Semi-transparent black box laid over the photo to darken it when the car is marked
            // sold.
            _sold_bg = new BoxView()
            {
                Color = Color.Black,
                Opacity = 0.5,
                WidthRequest = leftWidth,
				HeightRequest = _image.WidthRequest,
            };

            _sold_bg.SetBinding(VisualElement.IsVisibleProperty, "Sold");

            _sold_image = new Image()
            {
                Source = "Images/Car/sold",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // The badge and the dark box both bind to Sold, so they always appear and disappear
            // together.
            _sold_image.SetBinding(VisualElement.IsVisibleProperty, "Sold");

            _dealer = new Label()
            {
                TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
                FontSize = Device.OnPlatform(13, 13, 13),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            _dealer.SetBinding(Label.TextProperty, "CarDealer");

			// The row heights add up to 141 (1 + 5 + 25 + 24 + 25 + 24 + 5 + 1 + 30 + 1), matching
			// HeightRequest. Columns 0 and 2 are the 8-wide gaps, column 1 holds the photo and
			// column 3 holds the text.
			Grid rootGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				IsClippedToBounds = true,
				HeightRequest = 141,
				BackgroundColor = Color.White,
				ColumnDefinitions = {
					new ColumnDefinition {Width = new GridLength(8)},
					new ColumnDefinition {Width = new GridLength(leftWidth, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength(8)},
					new ColumnDefinition {Width = new GridLength(rightWidth, GridUnitType.Absolute)},
				},
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(1)}, 
					new RowDefinition { Height = new GridLength(5)},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(24, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute)}, 
					new RowDefinition { Height = new GridLength(24, GridUnitType.Absolute)}, 
					new RowDefinition { Height = new GridLength(5)},
					new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
					new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute)},
					new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
				}
			};

			BoxView line1 = new BoxView ()
            {
                HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// The top divider sits in row 0 and spans all four columns, so it crosses the full
			// width of the cell.
			rootGrid.Children.Add (line1, 0, 0);
			Grid.SetColumnSpan (line1, 4);

			// The photo, the overlay and the badge share the same cell and are added in this
			// order, so each later one is drawn on top of the earlier ones.
			rootGrid.Children.Add (_image, 1, 2);
			rootGrid.Children.Add (_sold_bg, 1, 2);
			rootGrid.Children.Add (_sold_image, 1, 2);
			Grid.SetRowSpan (_image, 4);
			Grid.SetRowSpan (_sold_bg, 4);
			Grid.SetRowSpan (_sold_image, 4);

			// Rows 2 to 5 of the text column hold the title, tags, description and price, one row
			// each, beside the photo's four-row span.
			rootGrid.Children.Add (_title, 3, 2);
			rootGrid.Children.Add (_tags,  3, 3);
			rootGrid.Children.Add (_detail, 3, 4);
			rootGrid.Children.Add (priceLayout, 3, 5);


			BoxView line2 = new BoxView ()
			{
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
			};
			// Row 6 is left empty as a 5-unit gap before this divider in row 7.
			rootGrid.Children.Add (line2, 0, 7);
			Grid.SetColumnSpan (line2, 4);

			Image shopimg = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				HeightRequest = 30,
				WidthRequest = 30,
			};
			shopimg.SetBinding(Image.SourceProperty, "ShopImg");

			StackLayout dealerLayout = new StackLayout ()
			{
                 
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(5, 0, 0, 0),
				Spacing = 0,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Children = { shopimg, _dealer }
			};

			// The 30-high row 8 holds the shop icon and dealer name, spanning all columns under
			// both the photo and the text.
			rootGrid.Children.Add (dealerLayout, 0, 8);

			Grid.SetColumnSpan (dealerLayout, 4);


			BoxView line3 = new BoxView ()
			{
				HeightRequest = 1,
				Color = ColorConstant.SPLIT_LINE_FIRST_COLOR,
			};
			rootGrid.Children.Add (line3, 0, 9);
			Grid.SetColumnSpan (line3, 4);


			// Height 146 is the grid's 141 plus the 5-unit top padding, which shows the page
			// background colour as a gap between rows.
			var tmpRoot = new StackLayout ()
			{
				Padding = new Thickness (0, 5, 0, 0),
				Spacing = 0,
				HeightRequest = Device.OnPlatform(146, 146, 146),
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = ColorConstant.PAGE_BG_COLOR,
				Children = { rootGrid }
			};

					 // Assigning View makes the stack the content of this cell; every binding
					 // above resolves against the cell's binding context.
					 View = tmpRoot;
	}
    }
}
