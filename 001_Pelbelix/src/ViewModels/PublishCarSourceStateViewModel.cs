/*
 * Offers a fixed two-item list of FactorItem choices, with Ids "1" and "2", for a page to bind to.
 * Picking one broadcasts it through MessagingCenter under MSG_ID_PUBLISH_RESOURCE_STATE, with this
 * view model as sender, then pops the current page. The command is created on first access and
 * cached.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class PublishCarSourceStateViewModel:BaseViewModel
    {

        ObservableCollection<FactorItem> _carSourceStateTypeList;

        public ObservableCollection<FactorItem> CarSourceStateTypeList {
            get
            {
                return _carSourceStateTypeList;
            }

            set
            {
                // Assigning the same instance again raises no change notification.
                if (_carSourceStateTypeList==value)
                {
                    return;
                }

                _carSourceStateTypeList = value;
                NotifyPropertyChanged("CarSourceStateTypeList");
            }
            
        }
        public PublishCarSourceStateViewModel()
        {
            Title = "货源";
            List<FactorItem> sourceState =new List<FactorItem>(){
                new FactorItem {Id="1",Name="现货" },
                new FactorItem {Id="2",Name="期货" }

            };
            // Setting through the property notifies any binding of the new list.
            CarSourceStateTypeList = new ObservableCollection<FactorItem>(sourceState);
        }
        ICommand selectedCommand;

        public ICommand SelectedCommand =>
                    selectedCommand ?? (selectedCommand = new Command(async (obj) =>
                    {
                        // Ignores repeat taps until the pop awaited below completes.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        // A parameter that is not a FactorItem becomes null and is sent as the
                        // payload.
                        FactorItem itm = obj as FactorItem;
                        MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_RESOURCE_STATE, itm);
                        await Navigation.PopAsync(true);
                        IsBusy = false;

                    }));
    }
}
