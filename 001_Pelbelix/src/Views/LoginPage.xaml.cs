/*
 * Builds the login screen and puts a register text label on the right side of the top navigation
 * bar. Tapping the label has the XLabs view factory create a register page with its view model,
 * then pushes that page onto the navigation stack.
 */
using System;
using System.Net.Http;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using Plugin.Settings;
using Xamarin.Forms;
using XLabs.Platform.Device;

namespace Pelbelix.Views
{
	public partial class LoginPage : BaseContentPage
	{
		public LoginPage ()
		{			
			InitializeComponent ();

			// Right Button
            var rightButton = new Label()
            {
                HeightRequest = SizeConstant.NAVBAR_HEIGHT,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Text = MessageConstant.TEXT_NAV_REGISTER,
				TextColor = ColorConstant.NAV_FONT_COLOR,
				FontSize = SizeConstant.NVABAR_BUTTON_FONT_SIZE
            };

            // A Label has no Clicked event, so a tap recognizer makes it act as a button.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += async (sender, e) =>
            {
                var vm = (LoginViewModel)this.BindingContext;
                await this.Navigation.PushAsync(XLabs.Forms.Mvvm.ViewFactory.CreatePage<RegisterViewModel, RegisterPage>() as Xamarin.Forms.Page);
            };
            rightButton.GestureRecognizers.Add(tapGesture);
            // The label goes into the navigation bar's right container, so it shows in the top bar
            // and not in the page body.
            this.NavTop.RightContainer.Children.Add(rightButton);
        }
	}
}
