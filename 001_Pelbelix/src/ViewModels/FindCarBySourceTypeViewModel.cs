/*
 * Lets the user pick a car source type for the car search. Construction resolves IFindCarService
 * from the XLabs container and queues a load on the main thread. The loaded FactorItem entries go
 * into CarSourceTypeItemList, which the page binds to. Tapping one runs SelectedCommand, which
 * broadcasts the item under the source-type message id and pops back to the previous page, where a
 * subscriber can apply it.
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
    public class FindCarBySourceTypeViewModel:BaseViewModel
    {
        #region Data Members
        readonly IFindCarService _service;
        ObservableCollection<FactorItem> _carSourceTypeItemList;
        ICommand _selectedCommand;
        #endregion
        #region Constructor
        public FindCarBySourceTypeViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_CONDITION_CAR_SOURCE;
            CarSourceTypeItemList = new ObservableCollection<FactorItem>() {  };
            // The constructor does not wait for the load. The page opens with an empty list that
            // fills in on the main thread once the server answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetCarSourceTypeItemList();
            });
        }
        #endregion
        #region Properties
        public ObservableCollection<FactorItem> CarSourceTypeItemList
        {
            get
            {
                return _carSourceTypeItemList;
            }
            set
            {
                // Reassigning the same collection instance does nothing and raises no
                // PropertyChanged.
                if (_carSourceTypeItemList==value)
                {
                    return;
                }
                _carSourceTypeItemList = value;
                NotifyPropertyChanged("CarSourceTypeItemList");
            }
        }

        public ICommand SelectedCommand
        {
            get
            {
                // The command is built on the first read and cached, so every later read returns
                // the same instance.
                return _selectedCommand ?? (_selectedCommand= new Command(async (obj) =>
                {
                    // The busy flag makes a double tap send one message and pop one page, not two.
                    if (IsBusy == false)
                     {
                        IsBusy = true;
                        // If the parameter is not a FactorItem, the cast yields null and
                        // subscribers receive null.
                        var item = obj as FactorItem;
                        MessagingCenter.Send(this, MessageConstant.MSG_ID_FINDCAR_SOURCE, item);
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                }
                }));
            }
        }
        #endregion
        #region Method
        public async Task GetCarSourceTypeItemList()
        {
       
            var res = await _service.GetCarSourceTypeList();
            // Only a null ErrorCode counts as success. On failure the list silently stays as it
            // was, so the page stays empty. On success items are added one by one to the existing
            // collection, and each Add notifies the view.
            if (res.ErrorCode == null)
            {
                foreach (var item in res.Value)
                {
                    CarSourceTypeItemList.Add(item);
                }
            }

        }
        #endregion
    }
}
