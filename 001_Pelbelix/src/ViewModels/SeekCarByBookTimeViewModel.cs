/*
 * Backs a page that lists booking-time choices from the find-car service and returns the chosen
 * one to whoever listens for it. The constructor starts the load, GetBookTimeList refills the list
 * on success, and SelectedCommand sends the picked item through MessagingCenter before popping
 * this page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using XLabs.Ioc;
using Xamarin.Forms;

using Pelbelix.Helpers;
using Pelbelix.NetWork;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
	public class SeekCarByBookTimeViewModel : BaseViewModel
	{
		#region Attribute
		readonly IFindCarService _service;
		#endregion

		#region Property
		private ObservableCollection<FactorItem> bookTimesList;
		public ObservableCollection<FactorItem> BookTimesList
		{
			get { return bookTimesList; }
			set
			{
				// Assigning the same collection instance raises no change notification.
				if (bookTimesList == value)
					return;

				bookTimesList = value;
				NotifyPropertyChanged("BookTimesList");
			}
		}
		private ICommand selectedCommand;
		public ICommand SelectedCommand
		{
			get
			{
				// Built on first access and then reused.
				return selectedCommand ?? (selectedCommand = new Command(async obj =>
				{
					// IsBusy ignores further taps while the send and pop are in progress.
					if (IsBusy) return;

					IsBusy = true;
					// A parameter that is not a FactorItem becomes null and is still sent.
					var item = obj as FactorItem;
					MessagingCenter.Send<SeekCarByBookTimeViewModel, FactorItem>(this,
						MessageConstant.MSG_ID_SEEK_CAR_BOOK_TIME, item);
					await Navigation.PopAsync(true);
					IsBusy = false;
				}));
			}
		}
		#endregion

		#region Constructor
		public SeekCarByBookTimeViewModel()
		{
			_service = Resolver.Resolve<IFindCarService>();
			Title = MessageConstant.TEXT_CONDITION_BOOK_TIME;
			BookTimesList = new ObservableCollection<FactorItem>();

			// Loading is queued on the main thread, so the list stays empty until GetBookTimeList
			// fills it. A failed load is shown.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try { await GetBookTimeList(); }
				catch (Exception ex) { DisplayErrorToast(ex.Message); }
			});
		}
		#endregion

		#region Function
		public async Task GetBookTimeList()
		{
			ServiceResponse<List<FactorItem>> dat = await _service.GetBookTimesList();

			// A null ErrorCode counts as success; otherwise the current list is left untouched.
			if (dat.ErrorCode == null)
			{
				// Clearing first means a repeated load replaces the entries rather than appending
				// duplicates.
				BookTimesList.Clear();
				foreach (var current in dat.Value)
				{
					BookTimesList.Add(new FactorItem()
						{
							Id = current.Id,
							Name = current.Name
						});
				}
			}
		}
		#endregion
	}
}
