/*
 * Offers the car source types to choose from when publishing a car. The constructor fetches them
 * once from IFindCarService on a background task, and a successful reply replaces
 * CarSourceTypeItemList. Picking one through SelectedCommand sends it via MessagingCenter under
 * the publish source-type key, then pops this page so a subscriber gets the choice as the page
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;

using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Pelbelix.ViewModels
{
   public class PublishCarSourceTypeViewModel:BaseViewModel
    {
        /// <summary>
        /// 服务类
        /// </summary>
        private readonly IFindCarService _service;
        public PublishCarSourceTypeViewModel()
        {
            // Resolved through the XLabs container, so IFindCarService must be registered before
            // this view model is created.
            _service = Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_CONDITION_CAR_SOURCE;
            CarSourceTypeItemList = new ObservableCollection<FactorItem>();
            // The constructor returns at once and the list fills in whenever the reply arrives; it
            // is not reloaded when the page reappears.
            Task.Factory.StartNew(async () =>
            {
                 await GetCarSourceTypeItemList();
            });
        }
        private ObservableCollection<FactorItem> _carSourceTypeItemList;
        public ObservableCollection<FactorItem> CarSourceTypeItemList
        {
            get { return _carSourceTypeItemList; }
            set
            {
                // An identical reference raises no PropertyChanged.
                if (_carSourceTypeItemList == value)
                    return;

                _carSourceTypeItemList = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// 获取车源类型列表
        /// </summary>
        public async Task GetCarSourceTypeItemList()
        {
            var serviceResponse = new ServiceResponse<List<FactorItem>>();
            serviceResponse = await _service.GetCarSourceTypeList();
            // Only a success replaces the list; otherwise it stays as it was.
            if (serviceResponse.ErrorCode == null)
            {
                CarSourceTypeItemList =new ObservableCollection<FactorItem>(serviceResponse.Value);
            }
        }
        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                // Built on first access and cached in selectedCommand, so bindings always get the
                // same command.
                return selectedCommand ??
                    (selectedCommand = new Command(async obj =>
                    {
                        // IsBusy stays true until the pop completes, so repeated taps in that
                        // window do nothing.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        // A parameter that is not a FactorItem is sent as null.
                        var item = obj as FactorItem;
                        MessagingCenter.Send<PublishCarSourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_SOURCE_TYPE, item);
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                    }));
            }
        }
     }
}
