/*
 * Builds a list cell that shows one car. A white four-row grid puts the image in the left column
 * across all rows. The right column holds the name, a row with model, year and fuel, the
 * description, and the price next to a fixed unit label. A thin strip with two gray lines sits
 * above the grid. The labels are kept in fields and filled from the binding context whenever it
 * changes to a Car.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Models;

namespace Pelbelix.CustomControls
{
	public class CarViewCell:ViewCell
	{
		Image _image;
		Label _name,_model,_yearModel,_fuel,_desc,_price;
		public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create ("ItemSource",typeof(Models.Car),typeof(CarViewCell),default(Car),BindingMode.OneWay);
		public CarViewCell ()
		{
			// Columns of 2* and 3* give the image 2/5 and the text 3/5 of the width left after the
			// 15-unit gap. Row weights 1, 1, 1.8 and 1.2 sum to 5, so the description row gets
			// 1.8/5 = 36% of the height.
			Grid infoView = new Grid {
				RowSpacing = 0,
				ColumnSpacing=15,
				HeightRequest=SizeConstant.PRODUCT_IMAGE_LIST_HEIGHT,
				BackgroundColor=Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions=LayoutOptions.Center,
				ColumnDefinitions={
					new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) }
				},
				RowDefinitions={
					new RowDefinition {Height=new GridLength(1, GridUnitType.Star)},
					new RowDefinition {Height=new GridLength(1, GridUnitType.Star)},
					new RowDefinition {Height=new GridLength(1.8, GridUnitType.Star)},
					new RowDefinition {Height=new GridLength(1.2, GridUnitType.Star)}
				}

			};
			_image = new Image () {
				Aspect=Aspect.AspectFill
			};
			infoView.Children.Add (_image,0,0);
			// Spanning all four rows lets the image fill the whole left column; AspectFill crops
			// the picture instead of leaving empty bands.
			Grid.SetRowSpan (_image, 4);

			_name = new Label () {
				FontSize = SizeConstant.FONT_TITLE_SIZE,
				TextColor=ColorConstant.THEME_BLACK_TEXT_COLOR,
			};
			infoView.Children.Add (_name,1,0);

			_model = new Label () {
				FontSize = SizeConstant.FONT_COMMON_SIZE,
				TextColor=ColorConstant.THEME_YELLOW_TEXT_COLOR,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
			};
			_yearModel = new Label () {
				FontSize = SizeConstant.FONT_COMMON_SIZE,
				TextColor=ColorConstant.THEME_YELLOW_TEXT_COLOR,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
			};
			_fuel = new Label () {
				FontSize = SizeConstant.FONT_COMMON_SIZE,
				TextColor=ColorConstant.THEME_YELLOW_TEXT_COLOR,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
			};
			// Model, year and fuel share the grid's second row, laid out side by side.
			StackLayout infolayout = new StackLayout {
				HorizontalOptions=LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Fill,
				Children={
					_model,_yearModel,_fuel
				},
				Orientation=StackOrientation.Horizontal,
			};
			infoView.Children.Add (infolayout, 1, 1);

			_desc = new Label () {
				FontSize = SizeConstant.FONT_SMALLEST_SIZE,
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				VerticalOptions=LayoutOptions.Start,
				HorizontalOptions=LayoutOptions.Start,
				HorizontalTextAlignment=TextAlignment.Start,
			};
			infoView.Children.Add (_desc, 1,2);

			_price=new Label(){
					FontSize = 18,
					HeightRequest=16,
					WidthRequest=30,
					TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
					VerticalTextAlignment=TextAlignment.Center,
			};

			Label yuan=new Label(){
					Text="万元",
					FontSize = SizeConstant.FONT_SMALLEST_SIZE,
					TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
					VerticalTextAlignment=TextAlignment.Center,
					HeightRequest=16,
				};

			// Zero spacing keeps the price number directly against the unit label, so they read as
			// one value.
			StackLayout priceLayout = new StackLayout {
				HeightRequest=20,
				Padding=0,
				Spacing=0,
				Orientation=StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Center,
				Children={
					_price,yuan
				}
			};
			infoView.Children.Add (priceLayout,1,3);
				
			// A 5-unit strip in the page background color, holding two 0.7-high gray BoxViews,
			// sits above the grid and separates consecutive cells.
			StackLayout view = new StackLayout {
				Padding=0,
				HorizontalOptions=LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Fill,
				BackgroundColor=ColorConstant.HOME_BG_COLOR,
				Orientation=StackOrientation.Vertical,
				Spacing=0,
				HeightRequest=SizeConstant.PRODUCT_IMAGE_LIST_HEIGHT,
				Children ={ new StackLayout {
						HorizontalOptions=LayoutOptions.Fill,
						HeightRequest=5,
						BackgroundColor=ColorConstant.HOME_BG_COLOR,
						Children={
							new BoxView {
								HorizontalOptions = LayoutOptions.Fill,
								VerticalOptions = LayoutOptions.Start,
								BackgroundColor = ColorConstant.HOME_GRAY_BORDER,
								HeightRequest = .7,
							},new BoxView {
								HorizontalOptions = LayoutOptions.Fill,
								VerticalOptions = LayoutOptions.End,
								BackgroundColor = ColorConstant.HOME_GRAY_BORDER,
								HeightRequest = .7,
							},
						}
					},
					infoView },
			};
			// The finished stack becomes the cell's content. The labels stay in fields so the
			// binding-context handler can fill them later.
			View=view;
		}

		public Models.Car ItemSource {
			get {
				return (Car)GetValue (ItemSourceProperty);
			}
			set {
				// An equal Car skips both SetValue and the extra change notification.
				if (ItemSource == value) {
					return;
				}
				SetValue (ItemSourceProperty, value);
				OnPropertyChanged (nameof(ItemSource));
			}
		}

		/// <summary>
		/// Runs each time the binding context is set. A null or non-Car context leaves the
		/// previously shown values in place.
		/// </summary>
		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			var item = BindingContext as Car;
			if (item != null) {
				_image.Source = item.ImageUrl;
				_name.Text = item.Name;
				_model.Text = item.Model;
				_yearModel.Text = item.YearModel;
				// Fuel and Price go through ToString, so the text shown is whatever that
				// conversion produces for their types.
				_fuel.Text = item.Fuel.ToString();
				_desc.Text = item.Description;
				_price.Text=item.Price.ToString();
			}
		}
	}
}
