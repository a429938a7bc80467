/*
 * Fetches production-year items from the find-car service and exposes them as a flat list.
 * Selecting a year sends it through MessagingCenter under the product-year message id and then
 * pops the page. The load starts in the constructor on a background task, and ProductYearItemList
 * is replaced as a whole when data arrives. SelectedCommand uses IsBusy to drop repeat selections
 * until the pop finishes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Xamarin.Forms;
using XLabs.Ioc;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
    public class PublishCarSourceProductYearViewModel : BaseViewModel
    {
        private readonly IFindCarService _server;
        private ObservableCollection<FactorItem> _productYearItemList;
        private Command _selectedCommand;

        public PublishCarSourceProductYearViewModel()
        {
            // Resolved before the load below starts, because GetProductYearList calls it.
            _server = Resolver.Resolve<IFindCarService>();

            Title = MessageConstant.TEXT_PUBLISH_PRODUCT_YEAR;
            // Not awaited: ProductYearItemList stays null until the service returns years.
            Task.Factory.StartNew(async () => { await GetProductYearList(); });
        }

        public ObservableCollection<FactorItem> ProductYearItemList
        {
            get { return _productYearItemList; }
            set
            {
                // Only a different collection instance raises a notification. GetProductYearList
                // always supplies a new one.
                if (ReferenceEquals(_productYearItemList, value))
                    return;

                _productYearItemList = value;
                NotifyPropertyChanged("ProductYearItemList");
            }
        }

        public Command SelectedCommand
        {
            get
            {
                // Built on first access and cached, so bindings share one instance.
                return _selectedCommand ?? (_selectedCommand = new Command(async obj =>
                {
                    // Further selections are ignored until the message is sent and PopAsync
                    // completes.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    // A parameter that is not a FactorItem is sent as null.
                    var item = obj as FactorItem;

                    // pass selected value
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_PRODUCT_YEAR, item);

                    // pop
                    await Navigation.PopAsync(true);

                    IsBusy = false;
                }));
            }
        }

        public async Task GetProductYearList()
        {
            var result = await _server.GetCarProductYearList();

            // On failure or an empty list, ProductYearItemList is never assigned and stays null.
            if (result == null || result.ErrorCode != null || result.Value.Count <= 0)
                return;

            // The service list is copied into a new ObservableCollection, which the setter then
            // publishes.
            ProductYearItemList = new ObservableCollection<FactorItem>(result.Value);
        }
    }
}
