/*
 * Builds a fixed-height news row in code and fills it from the cell's BindingContext. The
 * constructor creates the four views and keeps them in fields. OnBindingContextChanged runs
 * whenever the list assigns or reuses the cell for another item, and it copies a News item's
 * title, date, image and short description into those fields.
 */
using System;
using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using FFImageLoading.Forms;

namespace Pelbelix.CustomControls
{
    public class CarNewsViewCell : ViewCell
    {
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(propertyName: "ItemSource",
                                                                                     returnType: typeof(News),
                                                                                     declaringType: typeof(CarNewsViewCell),
                                                                                     defaultValue: default(News),
                                                                                     defaultBindingMode: BindingMode.OneWay);

        public News ItemSource
        {
            get { return (News)GetValue(ItemSourceProperty); }
            set
            {
                if (ItemSource == value)
                    return;

                SetValue(ItemSourceProperty, value);
                OnPropertyChanged();
            }
        }

        private CachedImage _image;
        private Label _title;
        private Label _date;
        private Label _desc;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Anything other than a News, null included, leaves the views showing what the
            // previous item set, because no field is cleared here.
            var news = base.BindingContext as News;
            if (news != null)
            {
                // The fields are assigned in the constructor, which runs before any binding
                // context reaches the cell, so they are non-null here.
                _title.Text = news.Title;
                _date.Text = news.NewsDate;
                _image.Source = news.ImageSource;
                _desc.Text = news.ShortDesc;
            }
        }
        public CarNewsViewCell()
        {
            // Height layout: the requested 270 minus 8 padding at top and bottom leaves 254. The
            // three absolute rows take 20 + 20 + 140 = 180 with zero row spacing, so the star row
            // for the description gets the remaining 74.
            var grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 270,
                Padding = 8,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions ={
						new RowDefinition { Height =  new GridLength(20,GridUnitType.Absolute) },
						new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) },
						new RowDefinition { Height = new GridLength(140,GridUnitType.Absolute) },
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star)  }
					}
            };
            _title = new Label
            {
                FontSize = 16,
                TextColor = ColorConstant.NEWS_TITLE_COLOR,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            grid.Children.Add(_title, 0, 0);

            _date = new Label
            {
                FontSize = 12,
                TextColor = ColorConstant.NEWS_DATE_COLOR,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            grid.Children.Add(_date, 0, 1);

            // Matches the 140 row height. AspectFill crops rather than letterboxes, downsampling
            // decodes at view size instead of full resolution, and cached copies are kept for
            // SizeConstant.CACHE_DAY_NUM days.
            _image = new CachedImage()
            {
                HeightRequest = 140,
                Aspect = Aspect.AspectFill,
                CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
                DownsampleToViewSize = true,
            };
            grid.Children.Add(_image, 0, 2);

            // Placed in the star row, so the description only has the space left over inside the
            // 270 height.
            _desc = new Label
            {
                FontSize = 13,
                TextColor = ColorConstant.NEWS_DESC_COLOR,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            grid.Children.Add(_desc, 0, 3);

            // The stack's padding lets its background show as a 15-unit border on the left, top
            // and right of the white grid, with no gap below.
            var stack = new StackLayout
            {
                Padding = new Thickness(15, 15, 15, 0),
                BackgroundColor = ColorConstant.NEWS_BACKGROUND_COLOR
            };

            stack.Children.Add(grid);

            View = stack;
        }
    }
}
