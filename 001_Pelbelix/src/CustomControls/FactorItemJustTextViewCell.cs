/*
 * Builds a list cell that shows a single line of text, the Name of a FactorItem, inset 16 units
 * from the left on a white 44-unit-high row. The constructor builds the layout once, and each
 * change of binding context copies the item's Name into the label. The ItemSource bindable
 * property stores a FactorItem, but the label is filled from BindingContext, not from it.
 */
using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.CustomControls
{
    public class FactorItemJustTextViewCell : ViewCell
    {
        #region Property
        private Label _text;

        // Example of a bindable property to an ItemSource
        // So our ListView.ItemTemplate can bind to this
        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create(propertyName: "ItemSource",
            returnType: typeof(FactorItem),
            declaringType: typeof(FactorItemJustTextViewCell), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public FactorItem ItemSource
        {
            get { return (FactorItem)GetValue(ItemSourceProperty); }
            set
            {
                // Uses reference equality for FactorItem, so assigning the same instance skips
                // both SetValue and the notification.
                if (ItemSource == value)
                    return;

                SetValue(ItemSourceProperty, value);
                // Without an argument the caller's member name is used, so the notification
                // reports "ItemSource".
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructor
        public FactorItemJustTextViewCell()
        {
            var mainSection = new Grid
            {
                RowSpacing = 0.0,
                ColumnSpacing = 0.0,
                HeightRequest = 44,
                BackgroundColor = Color.White,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (16, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength (44, GridUnitType.Absolute) }
                }
            };

            _text = new Label
            {
                TextColor = ColorConstant.THEME_TEXT_COMMON_COLOR,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            mainSection.Children.Add(_text, 1, 0);

            var mainStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = 0,
                HeightRequest = 44,
                Children = { mainSection }
            };

            View = mainStack;
        }
        #endregion

        #region Override
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var vm = BindingContext as FactorItem;
            // When the context is null or not a FactorItem, the label keeps whatever text it
            // already had.
            if (vm != null)
            {
                _text.Text = vm.Name;
            }
        }
        #endregion
    }
}
