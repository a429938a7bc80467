/*
 * Loads the fuel-type choices from the find-car service once and returns the tapped item to
 * whoever opened the page. A tap sends the item through MessagingCenter under its own message id
 * and then pops the page. Unlike the model-template picker, this list needs no input id.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Pelbelix.Views;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
	public class PublishCarSourceOilViewModel : BaseViewModel
	{
		private readonly IFindCarService _service;

		private ObservableCollection<FactorItem> _carSourceOilTypeList;
		public ObservableCollection<FactorItem> CarSourceOilTypeList
		{
			get
			{
				return _carSourceOilTypeList;
			}
			set
			{
				if (_carSourceOilTypeList == value)
				{
					return;
				}
				_carSourceOilTypeList = value;
				NotifyPropertyChanged();
			}
		}

		public PublishCarSourceOilViewModel()
		{
			_service = Resolver.Resolve<IFindCarService>();
			Title = "燃油类型";
			CarSourceOilTypeList = new ObservableCollection<FactorItem>();
			// The fetch starts in the constructor and is not awaited, so the list stays empty
			// until the service replies. It is not reloaded when the page appears again.
			Task.Factory.StartNew(async () => { await GetCarSourceOilTypeList(); });
		}

		/// <summary>
		/// 获取普通传车申请车辆燃油类型工厂数据
		/// </summary>
		public async Task GetCarSourceOilTypeList()
		{
			var list = await _service.GetCarOilTypeList();
			// A non-null ErrorCode leaves the empty list in place.
			if (list.ErrorCode == null)
				CarSourceOilTypeList = new ObservableCollection<FactorItem>(list.Value);
		}

		private System.Windows.Input.ICommand selectedCommand;
		public System.Windows.Input.ICommand SelectedCommand
		{
			get
			{
				return selectedCommand ?? (selectedCommand = new Command(async (obj) =>
				{
					if (IsBusy)
						return;
					// IsBusy is set before the send and cleared only after PopAsync completes, so
					// taps during navigation are ignored.
					IsBusy = true;
					var selected = obj as FactorItem;
					MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_OIL_TYPE, selected);
					await Navigation.PopAsync();
					IsBusy = false;
				}));
			}
		}
	}
}
