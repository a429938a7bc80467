/*
 * Renders one MyOrderItem as a fixed-height card in a list. The card has a header row with the
 * dealer icon, name and status, a body with the first item's image, title, price, address and
 * order number, and a footer with the date and an action label. The constructor builds the layout
 * once. OnBindingContextChanged refills the controls from the bound item and then calls
 * BuildActionButton. That method chooses the action label's text and visibility from OrderType and
 * OrderStatus, and wires a tap that publishes the item through MessagingCenter. OrderType is read
 * while the fields are filled, so it has to be assigned before the binding context changes.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using Pelbelix.Helpers;
using Pelbelix.Models;

namespace Pelbelix.CustomControls
{
    public class MyOrderItemViewCell : ViewCell
    {
        /// <summary>
        /// Holds the value behind ItemSource as a one-way bindable property with a null default;
        /// the controls themselves are filled from BindingContext in OnBindingContextChanged.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create ("ItemSource", typeof (MyOrderItem), typeof (MyOrderItemViewCell), null, BindingMode.OneWay);

        /// <summary>
        /// These controls are kept as fields because every rebind of a reused cell overwrites their
        /// Source, Text and IsVisible in place.
        /// </summary>
        private readonly Image _dealerIcon;
        private readonly FFImageLoading.Forms.CachedImage _carImage;
        private readonly Label _dealerName, _status, _price, _title, _date, _action, _address, _orderNo;

        public MyOrderItemViewCell () : base ()
        {
            _dealerIcon = new Image {
                HeightRequest = 13,
                WidthRequest = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            
            _dealerName = new Label {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 13,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
            };

            var chevron = new Image {
                HeightRequest = 13,
                WidthRequest = 13,
                Source = "Images/Account/cell_arrow",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
            };

            _status = new Label {
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                FontSize = 13,
                MinimumWidthRequest = 60,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = MessageConstant.TEXT_ORDER_SUCCESS,
            };

            // This Label acts as the button; it becomes tappable only through the recognizer that
            // BuildActionButton attaches, and Device.OnPlatform picks a height of 25 on iOS and 30
            // on the other two platforms.
            _action = new Label
            {
                TextColor = Color.White,
                BackgroundColor = ColorConstant.BUTTON_INSIDE_COLOR,
                FontSize = 12,
                WidthRequest = 100,
                HeightRequest = Device.OnPlatform<int>(25, 30, 30),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            // The FFImageLoading image keeps downloads cached for SizeConstant.CACHE_DAY_NUM days
            // and decodes them at the view's size rather than full resolution.
            _carImage = new FFImageLoading.Forms.CachedImage {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                CacheDuration = TimeSpan.FromDays (SizeConstant.CACHE_DAY_NUM),
                DownsampleToViewSize = true,
            };

            _title = new Label {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 15,
                BackgroundColor = Color.Transparent,
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            _price = new Label {
                TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                FontSize = 13,
                BackgroundColor = Color.Transparent,
            };

            _orderNo = new Label {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 11,
                BackgroundColor = Color.Transparent,
            };

            // Shown only for EnumOrderType.卖家 orders; OnBindingContextChanged sets its visibility
            // on each bind.
            _address = new Label {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 11,
                BackgroundColor = Color.Transparent,
                HeightRequest = 40,
            };

            _date = new Label {
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 13,
                BackgroundColor = Color.Transparent,
                HeightRequest = 36,
                VerticalTextAlignment = TextAlignment.Center,
            };

            // Four one-unit separator lines, each placed in one of the one-unit rows and spanned
            // across all four columns.
            var topDiv = new BoxView () { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            var midDiv = new BoxView () { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            var tmpDiv = new BoxView () { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            var bottomDiv = new BoxView () { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };

            // The outer columns are 16-unit margins and the middle two split the remaining width
            // 40/60, so a SCREEN_WIDTH of 360 gives 131.2 and 196.8; the row heights add up to
            // 1+36+1+8+100+8+1+36+1 = 192, matching HeightRequest, and widths are fixed at
            // construction.
            var grid = new Grid () {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 192,
                BackgroundColor = Color.White,
                ColumnDefinitions = {
                    new ColumnDefinition () { Width = new GridLength (16, GridUnitType.Absolute) },
                    new ColumnDefinition () { Width = new GridLength ((Utility.SCREEN_WIDTH - 32) * 0.4, GridUnitType.Absolute) },
                    new ColumnDefinition () { Width = new GridLength ((Utility.SCREEN_WIDTH - 32) * 0.6, GridUnitType.Absolute) },
                    new ColumnDefinition () { Width = new GridLength (16, GridUnitType.Absolute) }
                },
                RowDefinitions = {
                    new RowDefinition () { Height = new GridLength (1, GridUnitType.Absolute) },   // top border
                    new RowDefinition () { Height = new GridLength (36, GridUnitType.Absolute) },  // Logo, Status
                    new RowDefinition () { Height = new GridLength (1, GridUnitType.Absolute) },   // middle border
                    new RowDefinition () { Height = new GridLength (8, GridUnitType.Absolute) },   // Splitter
                    new RowDefinition () { Height = new GridLength (100, GridUnitType.Absolute) }, // car details
                    new RowDefinition () { Height = new GridLength (8, GridUnitType.Absolute) },   // Splitter
                    new RowDefinition () { Height = new GridLength (1, GridUnitType.Absolute) },   // temp border
                    new RowDefinition () { Height = new GridLength (36, GridUnitType.Absolute) },  // Date, Action
                    new RowDefinition () { Height = new GridLength (1, GridUnitType.Absolute) }    // bottom border
                },
            };
            // Children.Add takes the column first and then the row, so this is column 0, row 0.
            grid.Children.Add (topDiv, 0, 0);
            Grid.SetColumnSpan (topDiv, 4);

            grid.Children.Add (new StackLayout {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness (0),
                Spacing = 5,
                Children = {
                    _dealerIcon,
                    _dealerName,
                    chevron,
                    _status,
                }
            }, 1, 1);
            // The last child is the header stack just added; spanning two columns gives it the
            // full width between the margins.
            Grid.SetColumnSpan (grid.Children [grid.Children.Count - 1], 2);

            grid.Children.Add (midDiv, 0, 2);
            Grid.SetColumnSpan (midDiv, 4);

            // The image takes the 40% column of the 100-unit details row, with the text stack
            // beside it in the 60% column.
            grid.Children.Add (_carImage, 1, 4);

            grid.Children.Add (new StackLayout {
                Padding = new Thickness (10d, 0d, 0d, 0d),
                Spacing = 10,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
                Children = {
                    _title,
                    _price,
                    _address,
                    _orderNo,
                },
            }, 2, 4);

            grid.Children.Add (tmpDiv, 0, 6);
            Grid.SetColumnSpan (tmpDiv, 4);

            grid.Children.Add (new StackLayout {
                Padding = new Thickness (0, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    _date,
                    _action,
                }
            }, 1, 7);
            // Spans the date and action footer across both content columns, the same way as the
            // header.
            Grid.SetColumnSpan (grid.Children [grid.Children.Count - 1], 2);

            grid.Children.Add (bottomDiv, 0, 8);
            Grid.SetColumnSpan (bottomDiv, 4);

            // The height of 202 is the 192-unit grid plus the 10-unit top padding, and that
            // padding shows PAGE_BG_COLOR as a gap between cards.
            View = new StackLayout () {
                HeightRequest = Device.OnPlatform<int> (202, 202, 202),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ColorConstant.PAGE_BG_COLOR,
                Padding = new Thickness (0, 10, 0, 0),
                Children = {
                    grid,
                },
            };
        }

        /// <summary>
        /// The setter returns early when == reports the same value; otherwise it stores the value
        /// and raises a change for "ItemSource".
        /// </summary>
        public MyOrderItem ItemSource {
            set {
                if ( ItemSource == value ) {
                    return;
                }
                SetValue ( ItemSourceProperty, value );
                OnPropertyChanged ( "ItemSource" );
            }
            get { return ( MyOrderItem ) GetValue ( ItemSourceProperty ); }
        }

        /// <summary>
        /// A plain CLR property, not bindable, so callers set it in code; changing it raises a
        /// notification but does not refill the controls until the next binding-context change.
        /// </summary>
        private EnumOrderType _orderType;
        public EnumOrderType OrderType {
            get { return _orderType; }
            set { 
                if ( _orderType != value ) {
                    _orderType = value;
                    OnPropertyChanged ( "OrderType" );
                }
            }
        }

        /// <summary>
        /// Runs on the first bind and again whenever a cell is reused; a null or non-MyOrderItem
        /// context leaves every control showing the previous values.
        /// </summary>
        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            var item = BindingContext as MyOrderItem;
            if ( item != null ) {
                _dealerIcon.Source = item.DealerIcon;
                // EnumOrderType.买家 shows the shop name, while every other order type shows the
                // recipient.
                _dealerName.Text = OrderType == EnumOrderType.买家 ? item.ShopName : item.Recipient;
                _orderNo.Text = " 订单号：" + item.OrderNo;
                _status.Text = item.OrderStatus;
                // The amount is concatenated as it stands, so a totalAmount of 12.5 gives "售价：12.5
                // 万元".
                _price.Text = "售价：" + item.totalAmount + " 万元";
                _date.Text = "日期：" + item.OrderDate;
                _address.IsVisible = OrderType == EnumOrderType.卖家;
                _address.Text = "地址：" + item.RecipientAddress;

                // Runs after OrderStatus has been written to _status, but reads the status from
                // the item directly.
                BuildActionButton ( item );

                // Only the first element of Items is shown; a null or empty list leaves the image
                // and title from whatever item was bound before.
                var itm = item.Items == null ? null : item.Items.FirstOrDefault ();
                if ( itm != null ) {
                    _carImage.Source = itm.ItemImage;
                    _title.Text = itm.ItemName;
                }
            }
        }

        /// <summary>
        /// Hides the action, then shows it again only for a status that has a step; each handler
        /// captures this item, so a tap publishes the order the cell currently shows.
        /// </summary>
        private void BuildActionButton ( MyOrderItem item )
        {
            _action.IsVisible = false;
            var tapAction = new TapGestureRecognizer ();

            // For EnumOrderType.卖家, each of the three status values maps to its own label text and
            // message id, and any other status leaves the action hidden.
            if ( OrderType == EnumOrderType.卖家 ) { 
                // For seller
                switch(item.OrderStatus) {
                    case "未受理":   // Waiting to Proceed
                        _action.Text = "受理";
                        tapAction.Tapped += (object sender, EventArgs e) => {
                            // Subscribers must register with MyOrderItemViewCell as the sender
                            // type and MyOrderItem as the argument type to receive this.
                            MessagingCenter.Send<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PROCESS, item);
                        };
                        _action.IsVisible = true;
                        break;
                    case "已受理":    // Accepted
                        _action.Text = "备货";
                        tapAction.Tapped += (object sender, EventArgs e) => {
                            MessagingCenter.Send<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PREPARE, item);
                        };
                        _action.IsVisible = true;
                        break;
                    case "备货中":  // Prepared
                        _action.Text = "配送";
                        tapAction.Tapped += (object sender, EventArgs e) => {
                            MessagingCenter.Send<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_DELIVER, item);
                        };
                        _action.IsVisible = true;
                        break;
                    default:
                        break;
                }
            } else {
                // Every order type other than 卖家 takes this branch, and only the "配送中" status
                // shows an action.
                if ( item.OrderStatus == "配送中" ) {
                    _action.Text = "确认收货";
                    tapAction.Tapped += (object sender, EventArgs e) => {
                        MessagingCenter.Send<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_RECEIVED, item);
                    };
                    _action.IsVisible = true;
                }
            }

            // Clearing first keeps at most one recognizer on the label, so a reused cell does not
            // also fire handlers for items it showed earlier; when no case matches, an empty
            // recognizer is added to the hidden label.
            _action.GestureRecognizers.Clear();
            _action.GestureRecognizers.Add(tapAction);
        }
    }
}
