/*
 * Builds one fixed-height list row that shows an item's image beside its title, creation time and
 * summary, each filled by data binding from the row's BindingContext. The constructor creates the
 * four views and binds them by property name. It then places them in an eight-row, five-column
 * grid whose absolute column widths depend on the screen width. The grid is wrapped in a vertical
 * stack that becomes the cell's View, so the layout is built once per cell and only the bound
 * values change.
 */
using System;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Models;

namespace Pelbelix.CustomControls
{
    public class ServiceViewCell : ViewCell
    {
        /// <summary>
        /// Each cell owns its own views, and their contents come only from the bindings set in the
        /// constructor.
        /// </summary>
        Label _title, _date, _summary;
        FFImageLoading.Forms.CachedImage _image;
        public ServiceViewCell() : base()
        {
            _title = new Label { 
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR, 
                FontSize = Device.OnPlatform(15, 15, 15), 
                VerticalTextAlignment = TextAlignment.Center, 
                HorizontalTextAlignment = TextAlignment.Start, 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // "Title" is looked up on the row's BindingContext, so the list item must expose a
            // property with that exact name, as with "CreateTime", "Summary" and "Image" below.
            _title.SetBinding(Label.TextProperty, new Binding("Title"));

            _date = new Label { 
                TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR, 
                FontSize = Device.OnPlatform(13, 13, 13), 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.FillAndExpand, 
                VerticalTextAlignment = TextAlignment.Center 
            };
            _date.SetBinding(Label.TextProperty, new Binding("CreateTime"));

            _summary = new Label { 
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR, 
                FontSize = Device.OnPlatform(14, 13, 14), 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.FillAndExpand, 
                VerticalTextAlignment = TextAlignment.Center 
            };
            _summary.SetBinding(Label.TextProperty, new Binding("Summary"));

            _image = new FFImageLoading.Forms.CachedImage
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
                DownsampleToViewSize = true
            };
            _image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Image"));

            // The 97 height equals the sum of the row heights below: 5+1+5+25+20+35+5+1.
            var outer_grid = new Grid { RowSpacing = 0, ColumnSpacing = 0, HeightRequest = 97, BackgroundColor = Color.White };
            outer_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
            // Three 10-unit gutters take 30 from the screen width, and the rest splits 40/60
            // between the image and the text. For a 360-wide screen that leaves 330, giving 132
            // and 198.
            outer_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((Utility.SCREEN_WIDTH - 30) * 0.4, GridUnitType.Absolute) });
            outer_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
            outer_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((Utility.SCREEN_WIDTH - 30) * 0.6, GridUnitType.Absolute) });
            outer_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
            // Rows 0 and 1 hold the top gray strip and its divider, rows 2 and 6 are empty
            // padding, rows 3 to 5 hold the content, and row 7 is the bottom divider.
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) });
            outer_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            // Each strip spans all five columns, so it also crosses the gutters.
            var split_line = new BoxView { HeightRequest = 5, Color = ColorConstant.PAGE_BG_COLOR };
            outer_grid.Children.Add(split_line, 0, 0);
            Grid.SetColumnSpan(split_line, 5);

            split_line = new BoxView { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            outer_grid.Children.Add(split_line, 0, 1);
            Grid.SetColumnSpan(split_line, 5);

            split_line = new BoxView { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            outer_grid.Children.Add(split_line, 0, 7);
            Grid.SetColumnSpan(split_line, 5);

            outer_grid.Children.Add(_image, 1, 3);
            // Spanning rows 3 to 5 gives the image 25+20+35 = 80 units of height beside the three
            // text rows.
            Grid.SetRowSpan(_image, 3);
            
            outer_grid.Children.Add(_title, 3, 3);
            outer_grid.Children.Add(_date, 3, 4);
            outer_grid.Children.Add(_summary, 3, 5);

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                HeightRequest = Device.OnPlatform(97, 97, 97),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ColorConstant.PAGE_BG_COLOR
            };
            stackLayout.Children.Add(outer_grid);
            this.View = stackLayout;
        }
    }
}
