/*
 * First step of the area picker: fetches the top-level areas with parent id "0". On a tap it hands
 * the chosen province id and the current EndLevel to the city picker, then removes itself.
 * EndLevel starts as "Dist", which also broadcasts the province, so listeners receive province,
 * city and district in turn. A caller may set "City" to skip that broadcast and end the chain at
 * the city step.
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
	public class RegisterSelectProvinceViewModel : BaseViewModel
	{
		readonly IAccountService _service;

		public RegisterSelectProvinceViewModel ()
		{
			_service = Resolver.Resolve<IAccountService> ();

            Title = MessageConstant.TEXT_TITLE_PROVINCE;

            // Default mode: the chain runs on to the district picker.
            EndLevel = "Dist";
		}

        List<SiteItem> _ProvinceList;
        public List<SiteItem> ProvinceList
        {
            get { return _ProvinceList; }
            set
            {
                if (_ProvinceList == value)
                    return;
                
                _ProvinceList = value;
                NotifyPropertyChanged ("ProvinceList");
            }
        }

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
                        var item = obj as SiteItem;
                        
                        if (EndLevel == "City")
                        {
                            // EndLevel is copied so the city picker knows whether its tap ends the
                            // chain or moves on to districts.
                            await Navigation.PushAsync<RegisterSelectCityViewModel> ((viewmodel, page) => {
                                viewmodel.SiteId = item.areaId;
                                viewmodel.EndLevel = EndLevel;
                            }, true);

                            await Navigation.RemoveAsync (this, true);
                        }

                        if (EndLevel == "Dist")
                        {
                            // Sent before the push, so listeners have the province before the city
                            // and district messages follow.
                            MessagingCenter.Send<RegisterSelectProvinceViewModel, string[]> (this, MessageConstant.MSG_ID_SELLER_REGISTER_PROVINCE, new string[]
                                {
                                    item.areaId,
                                    item.areaName
                                });

                            await Navigation.PushAsync<RegisterSelectCityViewModel> ((viewmodel, page) => {
                                viewmodel.SiteId = item.areaId;
                                viewmodel.EndLevel = EndLevel;
                            }, true);

                            await Navigation.RemoveAsync (this, true);
                        }
                    }));
            }
        }
        

        public async Task LoadProvinceList ()
        {
            // Each appearance fetches again; the response's Value becomes the bound list.
            ServiceResponse<List<SiteItem>> result = await _service.GetSiteList ("0");
            ProvinceList = result.Value;
        }

        public override void OnAppearing ()
        {
            base.OnAppearing ();

            // The load starts on a task-pool task, not queued on the main thread as in the city
            // and district pickers.
            Task.Factory.StartNew (async () => 
            {
                await LoadProvinceList ();
            });
        }
	}
}
