/*
 * Backs a page that lists car price ranges to choose from. The constructor resolves the find-car
 * service and queues a load that fills the bound collection. The selection command broadcasts the
 * tapped range through MessagingCenter under the price message id, with this view model as sender,
 * and then pops the page.
 */
using System;
using System.Collections.ObjectModel;
using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using System.Threading.Tasks;
using Xamarin.Forms;
using Pelbelix.NetWork;
using System.Windows.Input;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class FindCarByPriceViewModel :BaseViewModel
    {
        #region Data Members
        readonly IFindCarService _service;
        ObservableCollection<FactorItem> _carPriceItemList;
        ICommand _selectedCommand;
        #endregion
        #region Constructor
        public FindCarByPriceViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_CONDITION_PRICE;
            CarPriceItemList = new ObservableCollection<FactorItem>() {  };
            // This is not awaited: the constructor returns at once, and the price ranges appear
            // when the server responds, added on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetCarPriceItemList();
            });
        }
        #endregion
        #region Properties
        public ObservableCollection<FactorItem> CarPriceItemList
        {
            get
            {
                return _carPriceItemList;
            }
            set
            {
                // Assigning the same instance returns early and raises no change notice.
                if (_carPriceItemList == value)
                {
                    return;
                }
                _carPriceItemList = value;
                NotifyPropertyChanged("CarPriceItemList");
            }
        }

        public ICommand SelectedCommand
        {
            get
            {
                return _selectedCommand ?? (_selectedCommand = new Command(async (obj) =>
                {
                    // IsBusy stops re-entry: taps made while the send and pop are running are
                    // ignored until the pop finishes.
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        // An argument that is not a FactorItem becomes null, and that null is what
                        // gets sent.
                        var item = obj as FactorItem;
                        MessagingCenter.Send(this, MessageConstant.MSG_ID_FINDCAR_PRICE, item);
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                    }
                }));
            }
        }
        #endregion
        #region Method
        public async Task GetCarPriceItemList()
        {
            var res = await _service.GetCarPriceList();
            // A non-null ErrorCode leaves the list as it was and shows nothing. Each successful
            // call appends to the existing items, so loading twice shows every range twice.
            if (res.ErrorCode == null)
            {
                foreach (var item in res.Value)
                {
                    CarPriceItemList.Add(item);
                }
            }

        }
        #endregion
    }
}
