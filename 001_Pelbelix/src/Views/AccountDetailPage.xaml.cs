using System;
using System.Net.Http;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.ViewModels;
using FFImageLoading.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;


namespace Pelbelix.Views  
{
    public partial class AccountDetailPage : BaseContentPage
    {

        public AccountDetailPage()
        {
            // Runs first so the NavTop element used below is available.
            InitializeComponent();

           
            // A tappable Label serves as the save button; its end-aligned text keeps it flush with
            // the right edge of the top bar.
            Label saveButton = new Label()
            {
                HeightRequest = SizeConstant.NAVBAR_HEIGHT,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Text = MessageConstant.TEXT_NAV_RIGHT_SAVE,
                TextColor =  ColorConstant.NAV_FONT_COLOR,
                FontSize = SizeConstant.NVABAR_BUTTON_FONT_SIZE,
            };

            TapGestureRecognizer saveButtonRecognizer = new TapGestureRecognizer();
            saveButtonRecognizer.Tapped += async (sender, e) =>
            {
                DisplayAlertOptions displayAlertOptionsConfirm = new DisplayAlertOptions()
                {
                    Title = MessageConstant.TITLE_DIALOG_CONFIRM,
                    Message = MessageConstant.MESSAGE_DIALOG_CONFIRM_WANT_TO_SAVE,
                    ConfirmButton = MessageConstant.TEXT_BUTTON_YES,
                    DismissButton = MessageConstant.TEXT_BUTTON_NO,
                };

                // Answering No or dismissing leaves the handler here, before the loading indicator
                // ever appears.
                if (!(await DisplayAlert(displayAlertOptionsConfirm)).IsConfirm)
                {
                    return;
                }


                DisplayAlertOptions displayAlertOptionsSuccess = new DisplayAlertOptions()
                {
                    Title = MessageConstant.TITLE_DIALOG_SUCCESS,
                    Message = MessageConstant.MESSAGE_DIALOG_CONFIRM_SAVE_SUCCESSFULLY,
                    ConfirmButton = MessageConstant.TEXT_BUTTON_OK,
                };


                // Blocks the screen for a fixed one second.
                BlockLoadingHUD.ShowLoadingHUD();
                await Task.Delay(1000);
                // Hidden before the success alert, so the indicator is already gone when the
                // result is shown.
                BlockLoadingHUD.HideLoadingHUD();


                await DisplayAlert(displayAlertOptionsSuccess);
            };

            saveButton.GestureRecognizers.Add(saveButtonRecognizer);
            NavTop.RightContainer.Children.Add(saveButton);

        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


    }
}
