/*
 * Shows one car listing as a list cell, with the image on the left and the title, colour line,
 * price and an edit label stacked on the right. The constructor builds the layout once, and
 * OnBindingContextChanged fills it each time the cell is bound to a CarInfo. It also points the
 * edit label at the publish page for that car's Id.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Pelbelix.Models;
using Pelbelix.ViewModels;
using Pelbelix.Views;

using XLabs.Forms.Mvvm;
using Pelbelix.Helpers;

namespace Pelbelix.CustomControls
{
	public class MyCarSourceItemViewCell : ViewCell
	{
		private readonly CachedImage _carImage;
		private readonly Label _title;
		private readonly Label _orderInfo;
		private readonly Label _price;
		private readonly Label _edit;

		public MyCarSourceItemViewCell ()
		{
			this._edit = new Label {
				TextColor = Color.White,
				BackgroundColor = ColorConstant.BUTTON_INSIDE_COLOR,
				FontSize =12,
				WidthRequest=80,
				HeightRequest=Device.OnPlatform<int>(30,30,30),
				VerticalOptions=LayoutOptions.EndAndExpand,
				HorizontalOptions=LayoutOptions.EndAndExpand,
				Text= MessageConstant.TEXT_EDIT_CAR_SOURCE,
				HorizontalTextAlignment=TextAlignment.Center,
				VerticalTextAlignment=TextAlignment.Center
			};
			this._carImage = new CachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Fill,
				CacheDuration=TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
				DownsampleToViewSize=true
			};

			this._title = new Label {
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 15,
				BackgroundColor = Color.Transparent
			};

			this._orderInfo = new Label {
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 13,BackgroundColor = Color.Transparent
			};

			this._price = new Label {
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = 13,BackgroundColor = Color.Transparent
			};
				
			var separateLineView = new BoxView { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
			var separateLineView2 = new BoxView { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };

			// The two middle columns split the screen width, minus the two 16-unit side columns,
			// 40/60; e.g. a 360-wide screen leaves 328, giving 131.2 for the image and 196.8 for
			// the text.
			double ivWith = (Utility.SCREEN_WIDTH - 32) * 0.4;
			double tvWith = (Utility.SCREEN_WIDTH - 32) * 0.6;
			// Row heights 1+8+100+8+1 add up to the 118 requested here; the outer layout's 10-unit
			// top padding brings the whole cell to 128.
			var gv = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				HeightRequest = 118,
				BackgroundColor = Color.White,
				ColumnDefinitions ={
					new ColumnDefinition { Width= new GridLength(16,GridUnitType.Absolute)},
					new ColumnDefinition{ Width=new GridLength(ivWith,GridUnitType.Absolute)},
					new ColumnDefinition{ Width=new GridLength(tvWith,GridUnitType.Absolute)},
					new ColumnDefinition{ Width=new GridLength(16,GridUnitType.Absolute)}
				},
				RowDefinitions ={
					new RowDefinition{Height=new GridLength(1,GridUnitType.Absolute)},
					new RowDefinition{ Height= new GridLength(8,GridUnitType.Absolute)},
					new RowDefinition{Height= new GridLength(100,GridUnitType.Absolute)},
					new RowDefinition{ Height= new GridLength(8,GridUnitType.Absolute)},
					new RowDefinition{Height= new GridLength(1,GridUnitType.Absolute)},
				}
			};

			gv.Children.Add(separateLineView, 0, 0);
			// Spanning all four columns makes the line run across the side margins as well.
			Grid.SetColumnSpan(separateLineView, 4);

			// The image sits in column 1 and row 2, the 100-unit content row.
			gv.Children.Add(this._carImage, 1, 2);
			gv.Children.Add (new StackLayout{ 
				Padding=new Thickness(10,0,0,0),
				HorizontalOptions=LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Fill,
				Orientation= StackOrientation.Vertical,
				Children={ this._title,this._orderInfo,this._price,this._edit}
			}, 2, 2);

			gv.Children.Add(separateLineView2, 0, 4);
			Grid.SetColumnSpan(separateLineView2, 4);

			// The page background colour in the 10-unit top padding shows as a gap between cells.
			var sl = new StackLayout {
				Padding=new Thickness (0, 10, 0, 0),
				Spacing=0,
				HeightRequest = Device.OnPlatform<int>(128,128,128),
				Orientation=StackOrientation.Horizontal,
				BackgroundColor=ColorConstant.PAGE_BG_COLOR,
				Children ={ gv }
			};

			View = sl;
		}

		public static readonly BindableProperty ItemSourceProperty =
			BindableProperty.Create ("ItemSource", typeof(CarInfo), typeof(MyCarSourceItemViewCell),
				null, BindingMode.OneWay);

		public CarInfo ItemSource {
			get { return (CarInfo)GetValue (ItemSourceProperty); }
			set {
				// Returns early when the new value is == the current one, so no extra change
				// notification is raised for it.
				if (ItemSource == value)
					return;

				SetValue (ItemSourceProperty, value);
				OnPropertyChanged ("ItemSource");
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			var item = BindingContext as CarInfo;
			// A null or non-CarInfo context leaves the earlier item's image and text in place.
			if (item != null) {
				var tap3 = new TapGestureRecognizer ();
				tap3.Tapped += async (sender, e) => {
					// The lambda captures this binding's item, and its setup callback copies that
					// item's Id into the view model's GoodsId.
					await App.Navigation.PushAsync (ViewFactory.CreatePage<PublishCarSourceViewModel,PublishCarSourcePage>((viewmodel, page)=>{
						viewmodel.GoodsId=item.Id;
					}));
				};
				// Clearing first keeps one recognizer per binding, so a rebound cell does not
				// stack taps that would push several pages.
				_edit.GestureRecognizers.Clear ();
				_edit.GestureRecognizers.Add (tap3);
				this._carImage.Source = item.ImageUrl;
				this._title.Text = item.Title;
				this._orderInfo.Text = string.Format ("内饰:{0} 外观:{1}", item.InnerColor, item.OutterColor);
				// The price gets a 万元 suffix; e.g. a SellerPrice of 12.5 shows as "12.5万元".
				this._price.Text = string.Format("{0}万元",item.SellerPrice);
			}
		}
	}
}
