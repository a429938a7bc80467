/*
 * Shows the model-template choices for one model id and returns the tapped item to whoever opened
 * the page. Each time the page appears, the list is fetched from the find-car service in the
 * background. A tap sends the item through MessagingCenter and then pops the page. SelectedModelId
 * must be set before the page appears, because the fetch passes it to the service.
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
	public class PublishCarSourceModelTemplateViewModel : BaseViewModel
	{
		private readonly IFindCarService _service;

		private string _selectedModelId;
		public string SelectedModelId
		{
			get
			{
				return _selectedModelId;
			}
			set
			{
				// Skipping an equal value avoids raising PropertyChanged when nothing changed.
				if (string.Equals(_selectedModelId, value))
				{
					return;
				}
				_selectedModelId = value;
				NotifyPropertyChanged();
			}
		}

		private ObservableCollection<FactorItem> _carSourceModelTemplateList;
		public ObservableCollection<FactorItem> CarSourceModelTemplateList
		{
			get
			{
				return _carSourceModelTemplateList;
			}
			set
			{
				if (_carSourceModelTemplateList == value)
				{
					return;
				}
				_carSourceModelTemplateList = value;
				NotifyPropertyChanged();
			}
		}

		public PublishCarSourceModelTemplateViewModel()
		{
			_service = Resolver.Resolve<IFindCarService>();
			Title = "车型模板";
			CarSourceModelTemplateList = new ObservableCollection<FactorItem>();
		}

		/// <summary>
		/// 获取普通传车申请车型模板工厂数据
		/// </summary>
		public async Task GetCarSourceModelTemplateList()
		{
			var list = await _service.GetModelTemplateList(SelectedModelId);
			// Only a null ErrorCode counts as success. On failure the previous list, which starts
			// empty, stays bound.
			if (list.ErrorCode == null)
				CarSourceModelTemplateList = new ObservableCollection<FactorItem>(list.Value);
		}

		private System.Windows.Input.ICommand selectedCommand;
		public System.Windows.Input.ICommand SelectedCommand
		{
			get
			{
				return selectedCommand ?? (selectedCommand = new Command(async (obj) =>
				{
					// IsBusy blocks a second tap from sending the message again while the pop is
					// still running.
					if (IsBusy)
						return;
					IsBusy = true;
					// If the parameter is not a FactorItem, selected is null and is still sent to
					// subscribers.
					var selected = obj as FactorItem;
					MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_MODEL_TEMPLATE, selected);
					await Navigation.PopAsync();
					IsBusy = false;
				}));
			}
		}

		public override void OnAppearing()
		{
			base.OnAppearing();
			// The load is not awaited, so OnAppearing returns at once. The list arrives later
			// through the property setter.
			Task.Factory.StartNew(async () =>
			{
				await GetCarSourceModelTemplateList();
			});
		}
	}
}
