/*
 * Loads exterior color choices from the find-car service in the background and exposes them as a
 * bindable list. Choosing one broadcasts the item through MessagingCenter under the exterior color
 * message id and pops the page, while IsBusy blocks a second tap from sending again.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class FindCarByExteriorColorViewModel : BaseViewModel
    {
        #region Properties
        public FindCarByExteriorColorViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();

            Title = MessageConstant.TEXT_CONDITION_EXTERIOR_COLOR;

            ExteriorColorItemList = new ObservableCollection<FactorItem>();
            
            // The load is started without being awaited, so the list stays empty at first and is
            // replaced through the setter once the service answers.
            Task.Factory.StartNew(async () =>
            {
                await GetExteriorColorItemList();
            });
        }

        private readonly IFindCarService _service;

        private ObservableCollection<FactorItem> exteriorColorItemList;
        public ObservableCollection<FactorItem> ExteriorColorItemList
        {
            get
            {
                return exteriorColorItemList;
            }
            set
            {
                // Reassigning the same instance raises no change notification.
                if (exteriorColorItemList == value)
                    return;

                exteriorColorItemList = value;
                NotifyPropertyChanged("ExteriorColorItemList");
            }
        }

        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                if (selectedCommand == null)
                {
                    selectedCommand = new Command(async (obj) =>
                    {
                        // Taps that arrive while IsBusy is set are ignored until the pop completes
                        // and the flag is cleared.
                        if (this.IsBusy)
                            return;

                        this.IsBusy = true;

                        // A parameter that is not a FactorItem becomes null here and is still sent
                        // as the message payload.
                        var item = (obj as FactorItem);

                        MessagingCenter.Send(this, MessageConstant.MSG_ID_FINDCAR_EXTERIORCOLOR, item);

                        await Navigation.PopAsync();

                        this.IsBusy = false;
                    });
                }

                return selectedCommand;
            }
        }
        #endregion

        #region Methods
        public async Task GetExteriorColorItemList()
        {
            var response = await _service.GetFindCarExteriorColorList();
            // When an error code is returned the list is left as it was; otherwise a new
            // collection replaces it and the setter notifies bindings.
            if (response.ErrorCode == null)
                ExteriorColorItemList = new ObservableCollection<FactorItem>(response.Value);
        }
        #endregion
    }
}
