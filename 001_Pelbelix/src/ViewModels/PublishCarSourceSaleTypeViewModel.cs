/*
 * Offers a fixed two-item list of FactorItem choices for a page to bind to. Picking one broadcasts
 * it through MessagingCenter under MSG_ID_PUBLISH_MODEL_IS_SALE, with this view model as sender,
 * then pops the current page. The command is created on first access and cached.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class PublishCarSourceSaleTypeViewModel:BaseViewModel
    {

        ObservableCollection<FactorItem> carSourceSaleTypeList;

        public ObservableCollection<FactorItem> CarSourceSaleTypeList {
            get
            {
                return carSourceSaleTypeList;
            }

            set
            {
                // Assigning the same instance again raises no change notification.
                if (carSourceSaleTypeList==value)
                {
                    return;
                }

                carSourceSaleTypeList = value;
                NotifyPropertyChanged("CarSourceSaleTypeList");
            }
            
        }
        public PublishCarSourceSaleTypeViewModel()
        {
            Title = "商品状态";
            List<FactorItem> source = new List<FactorItem>
            {
                new FactorItem {Id="1",Name="上架" },
                new FactorItem {Id="0",Name="下架" }
            };
            // Setting through the property, not the field, notifies bindings.
            CarSourceSaleTypeList = new ObservableCollection<FactorItem>(source);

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
                        MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_MODEL_IS_SALE, itm);
                        await Navigation.PopAsync(true);
                        IsBusy = false;

                    }));
    }
}
