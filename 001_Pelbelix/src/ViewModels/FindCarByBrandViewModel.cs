/*
 * Loads car brands from the find-car service, groups them by first letter for an indexed list, and
 * passes the user's pick back through MessagingCenter. The constructor resolves the service and
 * queues GetCarBrandItemList on the main thread, so the page starts with an empty BrandGroups that
 * fills in once the request completes. Tapping a brand runs SelectedCommand, which sends the
 * FactorItem under MSG_ID_FINDCAR_BRAND and then pops this page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
    public class FindCarByBrandViewModel : BaseViewModel
    {
        private readonly IFindCarService _service;

        private ObservableCollection<FactorItemGroup> brandGroups;
        public ObservableCollection<FactorItemGroup> BrandGroups
        {
            get { return brandGroups; }
            set
            {
                if (brandGroups == value)
                    return;

                brandGroups = value;
                NotifyPropertyChanged("BrandGroups");
            }
        }
        //字母indexlist
        private double indexListHeight;

        public double IndexListHeight
        {
            get { return indexListHeight; }
            set
            {
                if (indexListHeight == value)
                    return;

                indexListHeight = value;
                NotifyPropertyChanged("IndexListHeight");
            }
        }

        /// <summary>
        /// 完善信息返回汽车品牌
        /// </summary>
        private ICommand selectedCommand;
        #region Commands
        public ICommand SelectedCommand
        {
            get
            {
                return this.selectedCommand ??
                       (this.selectedCommand =
                        new Command(async (obj) =>
                        {
                            // IsBusy stops a second tap from sending a second message and popping
                            // again while the first pop is still running.
                            if (IsBusy) return;
                            IsBusy = true;
                            var selectedItem = obj as FactorItem;
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_FINDCAR_BRAND, selectedItem);

                            await Navigation.PopAsync(true);
                            IsBusy = false;
                        }));
            }
        }

        #endregion
        public FindCarByBrandViewModel()
        {
            _service = XLabs.Ioc.Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_CONDITION_CAR_BRAND;

            BrandGroups = new ObservableCollection<FactorItemGroup>();
            IndexListHeight = 0;

            // The load is queued rather than awaited because a constructor cannot await, so it
            // runs after construction returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetCarBrandItemList();
            });
        }

        public async Task GetCarBrandItemList()
        {
            //获取汽车品牌列表
            var brandResponse = await _service.GetCarBrandList();

            // A null or empty response returns early and leaves the current groups untouched.
            if (brandResponse == null || brandResponse.Value == null || brandResponse.Value.Count == 0) return;

            //添加到brand
            var brandGroups = new List<FactorItemGroup>();
            // Sorting first makes the groups come out in letter order. Letters B, A, B give group
            // A with one brand, then group B holding both B brands in their original order, since
            // OrderBy is stable.
            foreach(var item in brandResponse.Value.OrderBy(e => e.FirstLetter))
            {
                string firstLetter = item.FirstLetter;
                var group = brandGroups.FirstOrDefault(c => c.Title == item.FirstLetter);
                if (group != null)
                {
                    group.Insert(group.Count, item);
                }
                else
                {
                    group = new FactorItemGroup { Title = firstLetter };
                    group.Insert(group.Count, item);
                    brandGroups.Add(group);
                }
            }

            // The bound collection is refilled in place rather than replaced, and each Add raises
            // its own change notification.
            BrandGroups.Clear();
            foreach (var t in brandGroups)
                BrandGroups.Add(t);
            // This clears only the local list; BrandGroups still holds the group objects.
            brandGroups.Clear();
        }
    }
}
