using Pelbelix.ViewModels;
using Xamarin.Forms;

namespace Pelbelix.Views {
    public partial class AccountDetailPage : BaseContentPage {
        /// <summary>
        /// Event handlers must return void, so the raiser does not wait for the refresh.
        /// </summary>
        private async void userInfoTableView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            var viewModel = BindingContext as AccountDetaiViewModel;
            await viewModel.UpDateAccountDetail();
        }
    }
}
