/*
 * Lets the user pick a car model for the brand held in BrandId. Each time the page appears, the
 * model list for that brand is fetched from IFindCarService on a background task, and a successful
 * reply replaces ModelItemList. Selecting an item through SelectedCommand publishes it under the
 * find-car model message key via MessagingCenter and pops the page. BrandId has to be set before
 * the page appears, since the fetch reads it at that moment.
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
    ///车型选车
    public class FindCarByModelViewModel:BaseViewModel
    {
        /// <summary>
        /// 服务类
        /// </summary>
        private readonly IFindCarService _service;
        public FindCarByModelViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();
            // The title is fixed here once, whereas the list is refreshed on every appearance.
            Title = MessageConstant.TEXT_CONDITION_CAR_MODEL;
            ModelItemList = new ObservableCollection<FactorItem>();
        }
        private ObservableCollection<FactorItem> _modelItemList;
        public ObservableCollection<FactorItem> ModelItemList
        {
            get { return _modelItemList; }
            set
            {
                if (_modelItemList == value)
                    return;

                _modelItemList = value;
                NotifyPropertyChanged();
            }
        }
        private string _brandId;
        public string BrandId
        {
            get => _brandId;
            set
            {
                if (_brandId == value)
                    return;
                // Changing BrandId does not reload the list by itself; the new brand is used only
                // at the next OnAppearing.
                _brandId = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// 获取车型列表
        /// </summary>
        public async Task GetModelItemList()
        {
            var serviceResponse = new ServiceResponse<List<FactorItem>>();
            serviceResponse = await _service.GetCarModelList(BrandId);
            // Only a null ErrorCode replaces the list, so a failed call leaves the previously
            // loaded models on screen.
            if (serviceResponse.ErrorCode == null)
            {
                ModelItemList = new ObservableCollection<FactorItem>(serviceResponse.Value);
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            // The fetch is not awaited, so the page can show the old or empty list until the reply
            // arrives.
            Task.Factory.StartNew(async () =>
            {
                 await GetModelItemList();
            });
        }
        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                return selectedCommand ??
                    (selectedCommand = new Command(async obj =>
                    {
                        // Together with the reset after PopAsync, this guard keeps a double tap
                        // from sending the model twice or popping two pages.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        var item = obj as FactorItem;
                        MessagingCenter.Send<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL, item);
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                    }));
            }
        }

    }
}
