/*
 * Builds a fixed-height list row that shows the bound item's Name, with a check image that is
 * visible only while the item's IsSelected is true. A one-row grid keeps 16-unit gutters on both
 * sides and puts both views in its middle column. The label sits at the start of that column and
 * the image at the end. The grid is wrapped in a white StackLayout that becomes the cell's View.
 */
using Pelbelix.Helpers;
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
    public class FactorItemSelectedViewCell : ViewCell
    {
        public FactorItemSelectedViewCell()
        {
            // The columns are 16 absolute, one star for the remaining width, and 16 absolute. The
            // single 44-high row matches the 44 HeightRequest on both the grid and the outer
            // StackLayout.
            _grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 44,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(16, GridUnitType.Absolute) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 44}
                }
            };
            //Name Label

            _text = new Label
            {
                TextColor = ColorConstant.THEME_TEXT_COMMON_COLOR,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // Bindings resolve against the cell's BindingContext, so each list item needs Name and
            // IsSelected properties for the row to fill in.
            _text.SetBinding(Label.TextProperty, "Name");
            _select_image = new Image
            {
                Source = "Images/Car/check",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            _select_image.SetBinding(Image.IsVisibleProperty, "IsSelected");
            _grid.Children.Add(_text, 1, 0);
            // This shares column 1, row 0 with the label, so the two views overlap and are kept
            // apart only by Start versus End alignment.
            _grid.Children.Add(_select_image, 1, 0);
            //Cell展示 
            var rootStackLayout = new StackLayout 
            {
                BackgroundColor = Color.White,
                Padding = 0,
                HeightRequest = 44,
                Children = {
                    _grid
                },
            };
            View = rootStackLayout;
        }
        #region 控件定义
        Label _text;
        private Image _select_image;

        private Grid _grid;
        #endregion
    }
}
