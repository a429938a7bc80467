/*
 * Last step of the area picker: lists the districts under the city whose id the city picker puts
 * in SiteId, and reports the tapped district back. The list is fetched through the account service
 * on the main thread each time the page appears. A tap broadcasts the district's id and name and
 * pops back, which ends the chain.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

using XLabs.Ioc;

using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
	public class RegisterSelectDistrictViewModel : BaseViewModel
	{
        readonly IAccountService _service;

		public RegisterSelectDistrictViewModel ()
		{
            _service = Resolver.Resolve<IAccountService> ();

            Title = MessageConstant.TEXT_TITLE_DISTRICT;
		}

        string _SiteId;
        public string SiteId
        {
            get { return _SiteId; }
            set
            {
                if (String.Equals (_SiteId, value))
                    return;

                _SiteId = value;
                NotifyPropertyChanged ("SiteId");
            }
        }

        List<SiteItem> _DistrictList;
        public List<SiteItem> DistrictList
        {
            get { return _DistrictList; }
            set
            {
                // Compared by reference, so a new list with the same contents still raises the
                // notification.
                if (_DistrictList == value)
                    return;
                
                _DistrictList = value;
                NotifyPropertyChanged ("DistrictList");
            }
        }

        Command selectedCommand;
        public Command SelectedCommand
        {
            get
            {
                return selectedCommand ?? (selectedCommand = new Command (
                    async obj => 
                    {
                        // The parameter must be a SiteItem; otherwise item is null and the array
                        // build throws.
                        var item = obj as SiteItem;
                       
                        // Listeners get a two-element array, with the id at index 0 and the name
                        // at index 1.
                        MessagingCenter.Send<RegisterSelectDistrictViewModel, string[]> (this, MessageConstant.MSG_ID_SELLER_REGISTER_DISTRICT, new string[]
                            {
                                item.areaId,
                                item.areaName
                            });

                        await Navigation.PopAsync (true);
                    }));
            }
        }


        /// <summary>
        /// There is no null guard here, unlike the city picker, so every appearance replaces
        /// DistrictList with a fresh fetch.
        /// </summary>
        public async Task LoadDistrictList ()
        {
            // SiteId must hold the city id before the page appears.
            ServiceResponse<List<SiteItem>> result = await _service.GetSiteList (SiteId);
            DistrictList = result.Value;
        }

        public override void OnAppearing ()
        {
            base.OnAppearing ();

            Device.BeginInvokeOnMainThread (async () => 
            {
                await LoadDistrictList ();
            });
        }
	}
}
