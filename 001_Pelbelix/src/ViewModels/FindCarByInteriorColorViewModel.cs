/*
 * Loads interior color choices from the find-car service in the background and exposes them as a
 * bindable list. Selecting one sends the item through MessagingCenter under the interior color
 * message id and pops the page, with IsBusy keeping repeated taps from sending twice.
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
    public class FindCarByInteriorColorViewModel : BaseViewModel
    {
        #region Properties
        public FindCarByInteriorColorViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();

            Title = MessageConstant.TEXT_CONDITION_INTERIOR_COLOR;

            InteriorColorItemList = new ObservableCollection<FactorItem>();
            
            // The constructor does not wait for this load, so bindings first see the empty list
            // and then the replacement set once the service replies.
            Task.Factory.StartNew(async () =>
            {
                await GetInteriorColorItemList();
            });
        }

        private readonly IFindCarService _service;

        private ObservableCollection<FactorItem> interiorColorItemList;
        public ObservableCollection<FactorItem> InteriorColorItemList
        {
            get
            {
                return interiorColorItemList;
            }
            set
            {
                // Assigning the instance already held is a no-op and sends no notification.
                if (interiorColorItemList == value)
                    return;

                interiorColorItemList = value;
                NotifyPropertyChanged("InteriorColorItemList");
            }
        }

        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                if (selectedCommand == null)
                {
                    // Created once on first access; later reads return the same command.
                    selectedCommand = new Command(async (obj) =>
                    {
                        // While one selection is still being sent and popped, further taps return
                        // here without effect.
                        if (this.IsBusy)
                            return;

                        this.IsBusy = true;

                        // Anything other than a FactorItem turns into null, which is broadcast
                        // unchanged.
                        var item = (obj as FactorItem);

                        MessagingCenter.Send(this, MessageConstant.MSG_ID_FINDCAR_INTERIORCOLOR, item);

                        await Navigation.PopAsync();

                        this.IsBusy = false;
                    });
                }

                return selectedCommand;
            }
        }
        #endregion

        #region Methods
        public async Task GetInteriorColorItemList()
        {
            var response = await _service.GetFindCarInteriorColorList();
            // A non-null error code keeps the current list; a successful reply swaps in a fresh
            // collection built from the returned items.
            if (response.ErrorCode == null)
                InteriorColorItemList = new ObservableCollection<FactorItem>(response.Value);
        }
        #endregion
    }
}
