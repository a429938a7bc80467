/*
 * Adds a "save" label to the right side of the page's top navigation bar and wires taps on it to a
 * command looked up by name through data binding.
 */
namespace Pelbelix.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Pelbelix.Helpers;
    using Pelbelix.CustomControls;
    using XLabs.Ioc;

    /// <summary>
    /// 页面.
    /// </summary>
    public partial class AlterTextInputPage : BaseContentPage
    {
        /// <summary>
        /// 初始化<see cref="AlterTextInputPage"/>类实例.
        /// </summary>
        public AlterTextInputPage()
        {
            // Loads the page's XAML before the code below adds a control to the navigation bar.
            this.InitializeComponent();
            var lblNavRight = new Label
            {
                HeightRequest = SizeConstant.NAVBAR_HEIGHT,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand, 
                VerticalTextAlignment = TextAlignment.Center,
                Text = MessageConstant.TEXT_NAV_RIGHT_SAVE,
                TextColor = ColorConstant.NAV_FONT_COLOR,
                FontSize = SizeConstant.NVABAR_BUTTON_FONT_SIZE
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command is found by the name "TappedCommand" in whatever binding context the
            // recognizer gets, so that context must expose a command with this name.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "TappedCommand");
            lblNavRight.GestureRecognizers.Add(tapGestureRecognizer);
            this.NavTop.RightContainer.Children.Add(lblNavRight);
        }
    }
}
