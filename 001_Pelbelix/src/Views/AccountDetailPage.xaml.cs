/*
 * Builds the account detail screen and puts a Save label in the navigation bar's right container.
 * Tapping it asks for confirmation, then calls the bound view model's UpDateAccountDetail and
 * shows a success dialog only when that returns true. Selecting a row in the user info list calls
 * the same update with no confirmation and no dialog. Both paths need BindingContext to be an
 * AccountDetaiViewModel.
 */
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
            // Must run first so that NavTop, which the XAML declares, exists before the label is
            // added to it.
            InitializeComponent();

           
            // It is a Label rather than a Button, so taps reach it only through the recognizer
            // attached below.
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
                // Answering No or dismissing leaves the handler here, before anything is saved.
                if (!await DisplayAlert(MessageConstant.TITLE_DIALOG_CONFIRM, MessageConstant.MESSAGE_DIALOG_CONFIRM_WANT_TO_SAVE,
                    MessageConstant.TEXT_BUTTON_YES, MessageConstant.TEXT_BUTTON_NO))
                {
                    return;
                }

                // Uploads the picked avatar and the details, and stores them once the server accepts.
                if (await ((AccountDetaiViewModel)BindingContext).UpDateAccountDetail())
                    await DisplayAlert(MessageConstant.TITLE_DIALOG_SUCCESS, MessageConstant.MESSAGE_DIALOG_CONFIRM_SAVE_SUCCESSFULLY, MessageConstant.TEXT_BUTTON_OK);
            };

            saveButton.GestureRecognizers.Add(saveButtonRecognizer);
            NavTop.RightContainer.Children.Add(saveButton);

        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The handler is async void because it is an event handler; the returned bool is
        /// discarded.
        /// </summary>
        private async void userInfoTableView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            var viewModel = BindingContext as AccountDetaiViewModel;
            await viewModel.UpDateAccountDetail();
        }


    }
}
