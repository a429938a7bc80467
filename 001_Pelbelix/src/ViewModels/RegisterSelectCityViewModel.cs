/*
 * Second step of the area picker: lists the cities under the province whose id arrives in SiteId,
 * and reacts to a tap according to EndLevel. The province picker sets both values before this page
 * shows. The list is fetched once through the account service when the page appears. In "City"
 * mode a tap broadcasts the chosen city and returns; in "Dist" mode it broadcasts the city, opens
 * the district picker with the city id and removes itself.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

using XLabs.Ioc;
using XLabs.Forms.Controls;

using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
	public class RegisterSelectCityViewModel : BaseViewModel
	{
        readonly IAccountService _service;

		public RegisterSelectCityViewModel ()
		{
            _service = Resolver.Resolve<IAccountService> ();

            Title = MessageConstant.TEXT_TITLE_CITY;
		}
        
        /// <summary>
        /// Parent area id for the fetch; the static String.Equals treats two nulls as equal, so
        /// re-assigning the same id raises no notification.
        /// </summary>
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

        /// <summary>
        /// SelectedCommand acts only on "City" and "Dist"; any other value, null included, makes a
        /// tap do nothing.
        /// </summary>
        string _EndLevel;
        public string EndLevel
        {
            get { return _EndLevel; }
            set
            {
                if (String.Equals (_EndLevel, value))
                    return;

                _EndLevel = value;
                NotifyPropertyChanged ("EndLevel");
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
                        // The tapped row is the parameter; anything that is not a SiteItem leaves
                        // item null and the member reads below throw.
                        var item = obj as SiteItem;

                        
                        if (EndLevel == "City")
                        {
                            // City mode ends the chain here: two listeners get only the name, the
                            // third gets the whole item, then the page pops back.
                            MessagingCenter.Send<RegisterSelectCityViewModel, string> (this, MessageConstant.MSG_ID_ALTER_ADDRESS, item.areaName);
                            MessagingCenter.Send<RegisterSelectCityViewModel, string> (this, MessageConstant.MSG_ID_PUBLISH_CAR_LOACTION, item.areaName);
                            MessagingCenter.Send<RegisterSelectCityViewModel, SiteItem> (this, MessageConstant.MSG_ID_FINDCAR_LOCATION, item);
                            await Navigation.PopAsync (true);
                        }

                        if (EndLevel == "Dist")
                        {
                            MessagingCenter.Send<RegisterSelectCityViewModel, string[]> (this, MessageConstant.MSG_ID_SELLER_REGISTER_CITY, new string[]
                                {
                                    item.areaId,
                                    item.areaName
                                });

                            // The district picker gets the city id before it appears, so its load
                            // asks for this city's children; this page is then removed so Back
                            // skips it.
                            await Navigation.PushAsync<RegisterSelectDistrictViewModel> ((viewmodel, page) => {
                                viewmodel.SiteId = item.areaId;
                            }, true);

                            await Navigation.RemoveAsync (this, true);
                        }
                        
                    }));
            }
        }

        List<SiteItem> _CityList;
        public List<SiteItem> CityList
        {
            get { return _CityList; }
            set
            {
                if (_CityList == value)
                    return;
                
                _CityList = value;
                NotifyPropertyChanged ("CityList");
            }
        }

        public async Task LoadCityList ()
        {
            // Fetches only while the list is null, so coming back to this page keeps the earlier
            // list instead of querying again.
            if (_CityList == null) {
                // SiteId must hold the province id before the page appears.
                var result = await _service.GetSiteList (SiteId);
                CityList = result.Value;
            }
        }

        public override void OnAppearing ()
        {
            base.OnAppearing ();

            // Loading is queued on the main thread, so the CityList change notification is raised
            // there for the bound view.
            Device.BeginInvokeOnMainThread (async () => 
            {
                await LoadCityList ();
            });
        }
	}
}
