using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
	/// <summary>
	/// Lists the service companies of the kind chosen on the buyer home page; a tap opens the
	/// company's detail.
	/// </summary>
	public class BuyerServiceViewModel : BaseViewModel
	{
		readonly ICompanyService _service;

		private int _page_size = 20;

		public BuyerServiceViewModel ()
		{
			_service = Resolver.Resolve<ICompanyService> ();
		}

		EnumBuyerService _selectedService;
		public EnumBuyerService SelectedService {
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

		ICommand selectedCommand;
		public ICommand SelectedCommand {
			get { return selectedCommand ?? (selectedCommand = new Command (async (obj) => {
				await Navigation.PushAsync<ServiceCompanyDetailViewModel> ((viewModel, page) => {
					viewModel.WebItem = (WebItem)obj;
				}, true);
			}));}
		}

		private async Task LoadData ()
		{
			var response = await _service.GetBuyerServiceCompany (SelectedService, 1, _page_size);
			if (response.ErrorCode == null)
				ServiceSource = new ObservableCollection<WebItem> (response.Value);
			else
				DisplayErrorToast (response.Message);
		}
	}
}
