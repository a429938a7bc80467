/*
 * Renders one message row in a list: an envelope icon on the left, with the message time above a
 * one-line detail to its right. The constructor builds the view tree once and keeps the icon and
 * labels in fields. OnBindingContextChanged then fills them from the MessageItem bound to the
 * cell, so a reused cell is refreshed whenever its context changes.
 */
using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using XLabs.Forms.Mvvm;
using Xamarin.Forms.Xaml;

namespace Pelbelix.CustomControls
{	
	public class MessageViewCell:ViewCell
	{		
		/// <summary>
		/// Bindable store for ItemSource, typed to MessageItem and defaulting to null; the labels
		/// and icon are filled from BindingContext in OnBindingContextChanged.
		/// </summary>
		public static readonly BindableProperty ItemSourceProperty =
			BindableProperty.Create<MessageViewCell, MessageItem>(p => p.ItemSource, null);
		
		public MessageItem ItemSource { 
			get { return (MessageItem)GetValue (ItemSourceProperty); }
			set { 
				if(this.ItemSource == value)
					return;
				SetValue (ItemSourceProperty, value);
				OnPropertyChanged ("ItemSource");
			}
		}			
		readonly Label _detail, _dateTime;
		readonly Image _image; 
		public MessageViewCell() {
			// Column 0 is a fixed 50 units for the icon and column 1 takes the rest; two equal
			// star rows split the fixed height. Device.OnPlatform takes iOS, Android and Windows
			// Phone values in that order, so rows touch on iOS and have 5 units between them
			// elsewhere.
			var layout = new Grid {
				ColumnDefinitions = { 
					new ColumnDefinition{ Width = new GridLength(50, GridUnitType.Absolute) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }                    
                },
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }                    
                },
				RowSpacing = Device.OnPlatform(0,5,5),
				ColumnSpacing = 5,
				HeightRequest = SizeConstant.MESSAGE_CELL_HEIGHT,
				BackgroundColor =  Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
			};

			_image = new Image {				
				HeightRequest = 30,
				WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
			};	
			
			layout.Children.Add (_image, 0,0);
			// Spanning both rows centres the 30x30 icon across the whole cell height.
			Grid.SetRowSpan(_image,2);

			_detail = new Label {				
                FontSize = 11,
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode=LineBreakMode.TailTruncation
			};

			_dateTime = new Label {				
                FontSize = 13,
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
			};
			
			layout.Children.Add (_dateTime, 1,0);
			layout.Children.Add(_detail, 1, 1);

			var sl = new StackLayout();
			sl.Padding= new Thickness(15, 0);
			sl.Spacing = 0;
			sl.HeightRequest = SizeConstant.MESSAGE_CELL_HEIGHT;
			sl.BackgroundColor = Color.White;
			sl.Children.Add (layout);
			this.View = sl;
		}
		protected override void OnBindingContextChanged() {	
            base.OnBindingContextChanged();
			MessageItem item = BindingContext as MessageItem;
			// A null context or one that is not a MessageItem leaves the previous text and icon
			// showing.
			if (item != null) {
				_detail.Text = item.MsgDetail;
				_dateTime.Text = item.MsgDateTime;
				// Only a read flag of exactly 1 shows the open envelope; 0 or any other value
				// shows the closed one.
				_image.Source = item.MsgIsReaded == 1 ? "Images/Account/envelope_open" : "Images/Account/envelope";
			}
           
        }
	}
}
