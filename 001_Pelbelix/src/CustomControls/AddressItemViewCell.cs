/*
 * Renders one shipping-address row in a list: a selection tick on the left, name and phone on the
 * top line, the address below, a thin divider, and an edit icon on the right. The constructor
 * builds this fixed layout once. OnBindingContextChanged fills it from the bound AddressItem,
 * colors the text blue for the default address, and rewires the edit icon's tap to open the edit
 * page for that item. The ItemSource bindable property is stored, but the display reads only from
 * BindingContext.
 */
using System;

using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.CustomControls
{   
    public class AddressItemViewCell : ViewCell
    {
        /// <summary>
        /// One-way bindable property holding an AddressItem, null by default.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create<AddressItemViewCell, AddressItem>(w => w.ItemSource, null, BindingMode.OneWay);

        Image _editImage;
        Image _defaultImage;
        Label _name, _phone, _address;

        public AddressItemViewCell()
        {
            _editImage = new Image 
                { 
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "Images/Car/modify"
                };

            _defaultImage = new Image 
                { 
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "Images/Car/select_1"
                };

            _name = new Label 
                {
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.Start, 
                    TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR, 
                    FontSize = 15, 
                    FontAttributes = FontAttributes.Bold,
                };

            _phone = new Label 
                {
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.EndAndExpand, 
                    TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR, 
                    FontSize = 15,
                    FontAttributes = FontAttributes.Bold
                };

            _address = new Label 
                {
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.Start, 
                    TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR, 
                    FontSize = 13,
                };

            // Column widths are 16 margin, 24 tick, star text, 16 gap, 1 divider, 16 gap, 24 edit
            // icon and 16 margin. Rows are 30 + 50, which adds up to the 80 height requested.
            var grid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                HeightRequest = 80,
                ColumnDefinitions = 
                {                
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(24, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(24, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },

                },
                RowDefinitions = 
                {
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
                }
            };

            //make grid
            grid.Children.Add(_defaultImage, 1, 0);
            // The tick spans both rows so it is centered over the full 80-point height.
            Grid.SetRowSpan(_defaultImage, 2);

            var nameAndPhone = new StackLayout {
                                    Orientation = StackOrientation.Horizontal,
                                    VerticalOptions = LayoutOptions.Fill,
                                    HorizontalOptions = LayoutOptions.Fill,
                                    Spacing = 0,
                                    Children = {_name, _phone}
                                };
            // Name and phone share row 0, and the phone's EndAndExpand pushes it to the right edge
            // of the star column.
            grid.Children.Add(nameAndPhone, 2,0);
            grid.Children.Add(_address, 2, 1);

            var splitLine = new BoxView { 
                                WidthRequest = 1,
                                HeightRequest = 50,
                                VerticalOptions = LayoutOptions.Center,
                                Color = ColorConstant.SPLIT_LINE_FIRST_COLOR
                            };
            // Column 4 is the 1-wide column reserved for the divider.
            grid.Children.Add(splitLine, 4, 0);
            Grid.SetRowSpan(splitLine, 2);
            // Column 6 is the 24-wide icon column, so columns 5 and 7 pad it by 16 on each side.
            grid.Children.Add(_editImage, 6, 0);
            Grid.SetRowSpan(_editImage, 2);
            this.View = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HeightRequest = 80,
                BackgroundColor = Color.White,
                Children = { grid },
            };
        }

        public AddressItem ItemSource
        {
            get { return (AddressItem)GetValue(ItemSourceProperty); }
            set
            {
                // Assigning the same reference returns early, without SetValue or a notification.
                if (ItemSource == value)
                {
                    return;
                }
                SetValue(ItemSourceProperty, value);
                OnPropertyChanged("ItemSource");
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null BindingContext, or one that is not an AddressItem, skips the update and
            // leaves the previously shown content in place.
            var item = BindingContext as AddressItem;
            if (item != null)
            {
                _defaultImage.IsVisible = item.IsSelected;
                _name.Text = item.UserName;
                _phone.Text = item.UserPhone;
                // The two parts are joined with no separator, so any spacing must already be in
                // the data.
                _address.Text = item.FullLocation + item.AddressDetail;

                // IsDefault is compared as the string "1". Any other value, including null, gives
                // black text.
                _address.TextColor = _phone.TextColor = _name.TextColor= item.IsDefault =="1" ? ColorConstant.THEME_BLUE:ColorConstant.THEME_BLACK_TEXT_COLOR;

                // A new recognizer is created for each binding so its handler captures the item
                // bound at that moment.
                var gestureRecognizer = new TapGestureRecognizer();
                gestureRecognizer.Tapped += async (sender, e) => {
                    // The initializer sets the address and Edit mode on the view model before the
                    // page is pushed.
                    await App.Navigation.PushAsync(ViewFactory.CreatePage<Pelbelix.ViewModels.ReceiveGoodsAddressEditViewModel, Pelbelix.Views.ReceiveGoodsAddressEditPage>(
                        (v, p) =>
                    {
                        v.Address = item;
                        v.EditAddressType = EnumEditAddressType.Edit;
                    }));
                };
                // Clearing first keeps handlers from earlier bindings from stacking up and opening
                // old items on one tap.
                _editImage.GestureRecognizers.Clear();
                _editImage.GestureRecognizers.Add(gestureRecognizer);
            }
        }
    }
}
