/*
 * Builds a fixed 44-unit-high white row for a list of sites and shows the bound SiteItem's
 * areaName in a single label. The layout is built once in the constructor. The text is refreshed
 * each time the cell's binding context changes. The ItemSource bindable property is a separate
 * value that the label does not read.
 */
using Xamarin.Forms;
using Pelbelix.Models;

namespace Pelbelix.CustomControls
{
    /// <summary>
    /// 停车场、回收点自定义cell
    /// </summary>
    public class SiteItemViewCell: ViewCell
    {
        /// <summary>
        /// Registered with TwoWay as its default binding mode and null as its default value.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create("ItemSource", typeof(SiteItem), typeof(SiteItemViewCell), null, BindingMode.TwoWay);

        public SiteItem ItemSource
        {
            get { return (SiteItem)GetValue(ItemSourceProperty); }
            set
            {
                // When the new value equals the current one under SiteItem's == operator, nothing
                // is stored and no change is raised.
                if (ItemSource == value)
                    return;
                SetValue(ItemSourceProperty, value);
                OnPropertyChanged("ItemSource");
            }
        }

        private Label _text;
        public SiteItemViewCell()
        {
            // The 16-unit first column is left empty, so the label in column 1 starts 16 units in
            // from the left edge.
            var Card = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 44,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                        {
                            new ColumnDefinition {Width =  new GridLength(16, GridUnitType.Absolute)},
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                        },
                RowDefinitions =
                        {                                
                            new RowDefinition{Height = new GridLength(44, GridUnitType.Absolute)},
                        }
            };
            _text = new Label() { TextColor = Helpers.ColorConstant.THEME_TEXT_COMMON_COLOR, FontSize = 16, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
            Card.Children.Add(_text, 1, 0);

            var cell = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = 0,
                HeightRequest = 44,
                Children ={Card}
            };
            View = cell;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();            
            // When the context is null or not a SiteItem, the label keeps whatever text it already
            // had.
            var item = BindingContext as SiteItem;
            if (item != null)
            {
                _text.Text = item.areaName;
            }
        }
        
    }
}
