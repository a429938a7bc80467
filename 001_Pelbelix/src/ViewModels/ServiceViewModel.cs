using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
	/// <summary>
	/// Lists the service companies for sellers of one kind (开证 / 代理 / 运输 / 报关报检); a tab
	/// switches the kind and a tap opens the company's detail.
	/// </summary>
	public class ServiceViewModel : BaseViewModel
	{
		readonly ICompanyService _service;

		private int _page_size = 20;

		public ServiceViewModel ()
		{
			_service = Resolver.Resolve<ICompanyService> ();
		}

		EnumSellerService _selectedService;
		public EnumSellerService SelectedService {
			get { return _selectedService; }
			set {
				if (_selectedService == value)
					return;
				_selectedService = value;
				Title = value.ToString ();
				NotifyPropertyChanged ("SelectedService");
				// The list loads once the kind is known; the page shows before it arrives.
				Task.Factory.StartNew (async () => await LoadData ());
			}
		}

		ObservableCollection<WebItem> _serviceSource;
		public ObservableCollection<WebItem> ServiceSource {
			get { return _serviceSource; }
			set {
				if (_serviceSource == value)
					return;
				_serviceSource = value;
				NotifyPropertyChanged ("ServiceSource");
			}
		}

		/// <summary>
		/// The seller's bottom tabs, with 其他 marked as selected.
		/// </summary>
		public IList<NavBottomViewModel> NavBottomSource {
			get {
				return new List<NavBottomViewModel> () {
					new NavBottomViewModel () { Title = "首页", ImageSource = "Images/Home/home", NavPage = EnumPage.SellerHomePage, IsSelected = false },
					new NavBottomViewModel () { Title = MessageConstant.HOME_OTHER, ImageSource = "Images/Home/qita_bottom", NavPage = EnumPage.ServicePage, IsSelected = true },
					new NavBottomViewModel () { Title = "我的", ImageSource = "Images/Home/me", NavPage = EnumPage.MyAccountPage, IsSelected = false },
				};
			}
		}

		ICommand serviceSelectedCommand;
		public ICommand ServiceSelectedCommand {
			get { return serviceSelectedCommand ?? (serviceSelectedCommand = new Command ((kind) => SelectedService = (EnumSellerService)kind)); }
		}

		ICommand selectedCommand;
		public ICommand SelectedCommand {
			get { return selectedCommand ?? (selectedCommand = new Command (async (obj) => {
				await Navigation.PushAsync<ServiceCompanyDetailViewModel> ((viewModel, page) => {
					viewModel.WebItem = (WebItem)obj;
				}, true);
			}));}
		}

		public override void OnAppearing ()
		{
			base.OnAppearing ();
			// The bottom tab opens the page with no kind set, so it starts on the first one.
			if (SelectedService == EnumSellerService.None)
				SelectedService = EnumSellerService.开证;
		}

		private async Task LoadData ()
		{
			var response = await _service.GetSellerServiceCompany (SelectedService, 1, _page_size);
			if (response.ErrorCode == null)
				ServiceSource = new ObservableCollection<WebItem> (response.Value);
			else
				DisplayErrorToast (response.Message);
		}
	}
}
