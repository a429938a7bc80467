/*
 * Builds the change-user-name page from its XAML, then adds a "save" label to the right side of
 * the NavTop bar whose tap runs a bound command.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Services;
using Pelbelix.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AlterUserNamePage : BaseContentPage
	{
		public AlterUserNamePage ()
		{
			// This must run first because it creates NavTop from the XAML; otherwise NavTop is
			// null when the label is added below.
			InitializeComponent ();

            #region Init RightContainer's content of NavTop 
            Label saveRightLabel = new Label
            {
                HeightRequest = SizeConstant.NAVBAR_HEIGHT,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Text = MessageConstant.TEXT_NAV_RIGHT_SAVE,
                TextColor = ColorConstant.NAV_FONT_COLOR,
                FontSize = SizeConstant.NVABAR_BUTTON_FONT_SIZE,
            };

            TapGestureRecognizer saveRightTap = new TapGestureRecognizer();
            // The path is resolved against the BindingContext the recognizer inherits once
            // attached, and if nothing supplies TappedCommand, tapping does nothing.
            saveRightTap.SetBinding(TapGestureRecognizer.CommandProperty, "TappedCommand");
            saveRightLabel.GestureRecognizers.Add(saveRightTap);

            NavTop.RightContainer.Children.Add(saveRightLabel);
            #endregion
        }
	}
}
