/*
 * Shows a list of HotCar items as tiles in a two-column grid, each tile built from an image, a
 * brand, a name and a price badge. Assigning ItemSource stores the list in a bindable property,
 * and that property's change callback rebuilds every tile in UpdateGrid. Tapping a tile publishes
 * its HotCar through MessagingCenter with this control as the sender. Pages therefore react by
 * subscribing rather than by holding a reference to the control.
 */
namespace Pelbelix.CustomControls
{
    using Pelbelix.Helpers;
    using FFImageLoading.Forms;
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    public class HotCarList : Grid
    {
        const int SIZE = 6;

        public HotCarList()
        {
            this.BackgroundColor = ColorConstant.HOME_BG_COLOR;

            // Two equal star columns and three fixed 180-unit rows give six defined cells, with
            // two tiles per row.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180, GridUnitType.Absolute) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180, GridUnitType.Absolute) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180, GridUnitType.Absolute) });

        }

        public List<HotCar> ItemSource
        {
            get
            {
                return (List<HotCar>)GetValue(ItemSourceProperty);
            }
            set
            {
                // This is a reference comparison, so assigning the same List instance again
                // returns here without rebuilding the grid, even if its contents changed.
                if (this.ItemSource == value)
                {
                    return;
                }

                this.SetValue(ItemSourceProperty, value);
                this.OnPropertyChanged("ItemSource");
            }
        }

        /// <summary>
        /// The propertyChanged callback is what turns a new value, whether from the setter or a
        /// binding, into a call to UpdateGrid.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(
             propertyName: "ItemSource",
             returnType: typeof(List<HotCar>),
             declaringType: typeof(HotCarList),
             defaultValue: null,
             defaultBindingMode: BindingMode.OneWay,
             validateValue: null,
             propertyChanged: (bindable, oldValue, newValue) => ((HotCarList)bindable).UpdateGrid());

        private void UpdateGrid()
        {
            // A null list returns before Children.Clear, so the tiles from the previous list stay
            // on screen.
            if (ItemSource == null)
            {
                return;
            }

            // A new list replaces the cells of the old one.
            this.Children.Clear();
            var i = 0;
            foreach (HotCar car in ItemSource)
            {
                var image = new CachedImage()
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 100,
                    VerticalOptions = LayoutOptions.Fill,
                    CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
                    DownsampleToViewSize = true,
                    Source = car.ImageUrl
                };

                var brandLabel = new Label()
                {
                    Text = car.BrandName,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 15
                };

                var nameLabel = new Label()
                {
                    Text = car.Name,
                    TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
                    FontSize = 13,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };

                // A disabled entry draws a bordered, read-only price badge. The format puts
                // car.Price in front of the fixed suffix, so a Price of 12.5 reads "12.5万起售".
                var priceLabel = new BorderImageEntry()
                {
                    FontSize = Device.OnPlatform<int>(12, 12, 12),
                    HeightRequest = Device.OnPlatform<int>(19, 19, 19),
                    TextColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                    BorderColor = ColorConstant.THEME_YELLOW_TEXT_COLOR,
                    IsEnabled = false,
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Text = string.Format("{0}万起售", car.Price)
                };

                var layout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical,
                                BackgroundColor = Color.White,
                                Children = 
                                {
                                    image,
                                    brandLabel,
                                    nameLabel,
                                    priceLabel
                                }
                            };
                var tap = new TapGestureRecognizer();
                // car is a fresh variable on each foreach iteration, so each tile's handler sends
                // the HotCar it was built from. To receive it, subscribers must register for
                // sender type HotCarList and argument type HotCar.
                tap.Tapped += (sender, e) =>
                {
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_HOTCAR_SELECTED, car);
                };
                layout.GestureRecognizers.Add(tap);

                // Fills row by row: i=0 goes to column 0 row 0, i=1 to column 1 row 0, i=2 to
                // column 0 row 1, and i=5 to column 1 row 2.
                this.Children.Add(layout, i % 2, i / 2);

                i++;
            }
        }
    }
}
