/*
 * Backs a payment-method picker page. It holds a bindable list of items. When one is chosen, the
 * command publishes the item's name and id through MessagingCenter and then pops the page.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class PayTypeViewModel : BaseViewModel
    {
        public PayTypeViewModel()
        {
            Title = "支付方式";
        }

        private ObservableCollection<FactorItem> _payTypeList;
        public ObservableCollection<FactorItem> PayTypeList
        {
            get { return _payTypeList; }
            set
            {
                // Reassigning the same collection instance returns early, so no change
                // notification is raised.
                if (_payTypeList == value) return;
                _payTypeList = value;
                NotifyPropertyChanged("PayTypeList");
            }
        }

        private ICommand _selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                return _selectedCommand ??
                       (_selectedCommand = new Command(async (obj) =>
                       {
                           var item = obj as FactorItem;

                           // The item is reshaped into a name/value pair, with Name as name and Id
                           // as value. A parameter that is not a FactorItem makes item null.
                           MessagingCenter.Send(this, MessageConstant.MSG_ID_PAY_TYPE,new NameValueItem(){name=item.Name,value=item.Id});

                           await Navigation.PopAsync();
                       }));
            }
        }
    }
}
