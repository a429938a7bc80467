/*
 * Builds the favorites page and puts a tappable label on the right of its navigation bar, taking
 * the label's text and tap command by binding from the page's binding context.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class MyFavoritePage : BaseContentPage
    {
        public MyFavoritePage()
        {
            InitializeComponent();
            #region Add Right Button

            Label rightButton = new Label
            {
                HeightRequest = SizeConstant.NAVBAR_HEIGHT,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ColorConstant.NAV_FONT_COLOR,
                FontSize = SizeConstant.NVABAR_BUTTON_FONT_SIZE
            };
            // Binding paths resolve against the inherited binding context, so it must expose these
            // names or the label stays blank and taps do nothing.
            rightButton.SetBinding(Label.TextProperty, "RightLabelText");
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "RightTapCommand");
            rightButton.GestureRecognizers.Add(tapGestureRecognizer);
            // NavTop is created by InitializeComponent, so this must run after it.
            NavTop.RightContainer.Children.Add(rightButton);
            #endregion
        }
    }
}
