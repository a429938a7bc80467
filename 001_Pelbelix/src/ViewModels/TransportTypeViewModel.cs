/*
 * Backs a delivery-method picker page. The constructor fills a fixed two-entry list. The selection
 * command sends the chosen FactorItem itself through MessagingCenter and then pops the page. No
 * name/value conversion is applied, so subscribers to the transport-type message receive the
 * FactorItem unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class TransportTypeViewModel : BaseViewModel
    {
        public TransportTypeViewModel()
        {
            Title = "配送方式";
            // Entries get string ids "0" and "1" in insertion order, which is also the order shown
            // in the bound list.
            var list = new List<FactorItem>();
            list.Add(new FactorItem()
            {
                Id = "0",
                Name = "店家配送"
            });
            list.Add(new FactorItem()
            {
                Id = "1",
                Name = "客户自提"
            });
            // Assigning through the property, not the field, raises the TransportTypeList change
            // notification.
            TransportTypeList = new ObservableCollection<FactorItem>(list);
        }

        private ObservableCollection<FactorItem> _transportTypeList;
        public ObservableCollection<FactorItem> TransportTypeList
        {
            get { return _transportTypeList; }
            set
            {
                if (_transportTypeList == value) return;
                _transportTypeList = value;
                NotifyPropertyChanged("TransportTypeList");
            }
        }

        private ICommand _selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding gets the
                // same instance.
                return _selectedCommand ??
                       (_selectedCommand = new Command(async (obj) =>
                       {
                           var item = obj as FactorItem;

                           MessagingCenter.Send(this, MessageConstant.MSG_ID_TRANSPORT_TYPE, item);

                           await Navigation.PopAsync();
                       }));
            }
        }
    }
}
