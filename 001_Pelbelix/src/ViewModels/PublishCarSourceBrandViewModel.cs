/*
 * Loads car brands from the find-car service, groups them by first letter for an indexed list,
 * and, when the user picks a brand, publishes it through MessagingCenter and pops the page. The
 * constructor resolves the service, sets an empty BrandGroups and starts the load without awaiting
 * it. GetCarBrandItemList replaces BrandGroups with a new collection, and the setter raises the
 * change notification. SelectedCommand uses IsBusy to ignore taps while a selection is being sent
 * and the page is popping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Helpers;
using Xamarin.Forms;
using XLabs.Ioc;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
    public class PublishCarSourceBrandViewModel : BaseViewModel
    {
        private readonly IFindCarService _service;
        private ObservableCollection<FactorItemGroup> _brandGroups;
        private double _indexListHeight;
        private ICommand _selectedCommand;

        public PublishCarSourceBrandViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();

            Title = MessageConstant.TEXT_CONDITION_CAR_BRAND;
            // Starts empty so a bound list has a collection before the load finishes. If the load
            // fails, the collection stays empty.
            BrandGroups = new ObservableCollection<FactorItemGroup>();
            IndexListHeight = 0.0;

            // The returned task is neither kept nor awaited, so the constructor returns before any
            // brands arrive.
            Task.Factory.StartNew(async  () => { await GetCarBrandItemList(); } );
        }

        public ObservableCollection<FactorItemGroup> BrandGroups
        {
            get { return _brandGroups; }
            set
            {
                // Assigning the same instance raises no notification. The new collection built at
                // the end of GetCarBrandItemList always does.
                if (ReferenceEquals(_brandGroups, value))
                    return;

                _brandGroups = value;
                NotifyPropertyChanged("BrandGroups");
            }
        }

        public double IndexListHeight
        {
            get { return _indexListHeight; }
            set
            {
                if (_indexListHeight == value)
                    return;

                _indexListHeight = value;
                NotifyPropertyChanged("IndexListHeight");
            }
        }

        public ICommand SelectedCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one Command.
                return _selectedCommand ?? (_selectedCommand = new Command(async obj =>
                {
                    // IsBusy is reset only after PopAsync completes, so repeated taps during the
                    // pop are dropped.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    // A parameter that is not a FactorItem becomes null and is still sent.
                    var item = obj as FactorItem;

                    // pass selected value
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_BRAND, item);

                    // pop
                    await Navigation.PopAsync(true);

                    IsBusy = false;
                }));
            }
        }

        public async Task GetCarBrandItemList()
        {
            var result = await _service.GetCarBrandList();

            // On a null result, an error code or an empty list, BrandGroups keeps its previous
            // contents.
            if (result == null || result.ErrorCode != null || result.Value.Count <= 0)
                return;

            // OrderBy is stable and sorts before grouping, so groups appear in letter order. For
            // example, inputs with letters A1, B1, A2 give group A [A1, A2] and then group B [B1].
            List<FactorItemGroup> groups = new List<FactorItemGroup>();

            // order items
            foreach (var item in result.Value.OrderBy(e => e.FirstLetter))
            {
                // store brand item groups
                if (groups.Exists(c => c.Title == item.FirstLetter))
                {
                    var group = groups.First(c => c.Title == item.FirstLetter);
                    group.Add(item);
                }
                else
                {
                    var group = new FactorItemGroup(item.FirstLetter, item.FirstLetter);
                    group.Add(item);
                    groups.Add(group);
                }
            }

            // Replacing the whole collection passes the setter's reference check and raises a
            // single notification.
            BrandGroups = new ObservableCollection<FactorItemGroup>(groups);
        }
    }
}
