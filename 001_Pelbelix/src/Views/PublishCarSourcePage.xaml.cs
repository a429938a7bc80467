/*
 * Keeps two date pickers and a bound publish view model's car source in step. Picking a production
 * or arrival date writes a formatted string into the model's CarSource, and the arrival date also
 * sets its resource state. A view-model message carrying two date strings resets both pickers, and
 * that subscription is dropped while the page is hidden.
 */
using System;
using Pelbelix.ViewModels;
using Pelbelix.Helpers;
using Xamarin.Forms;
using Pelbelix.CustomControls;

namespace Pelbelix.Views
{
	public partial class PublishCarSourcePage : BaseContentPage
	{
		public PublishCarSourcePage ()
		{
			InitializeComponent ();

			//设置初始时间
			productTime.Date = DateTime.MinValue;
			arrivalTime.Date = DateTime.MinValue;
			RegisterMessaging ();
		}

		void OnProductDateSelected(object sender, DateChangedEventArgs args)
		{
			var publishModel = this.BindingContext as PublishCarSourceViewModel;

			if (publishModel != null) {
				// Only year and month are kept, so a picked 2016-03-15 becomes "2016-03".
				publishModel.CarSource.ProductTime = productTime.Date.ToString ("yyyy-MM");
			}
		}

		void OnArrivalDateSelected(object sender, DateChangedEventArgs args)
		{
			var publishModel = this.BindingContext as PublishCarSourceViewModel;

			if (publishModel != null) {
				publishModel.CarSource.ArrivalTime = arrivalTime.Date.ToString ("yyyy-MM-dd");
				//设置资源状态
				var compareTime = DateTime.Compare (arrivalTime.Date, DateTime.Now);

				// The picked date is at midnight while Now carries the time, so picking today
				// counts as not later and gets state id "1".
				if (compareTime > 0) {
					publishModel.CarSource.ResourceState = "期货";
					publishModel.CarSource.ResourceStateId = "2";
				} else {
					publishModel.CarSource.ResourceState = "现货";
					publishModel.CarSource.ResourceStateId = "1";
				}
			}
		}

		void RegisterMessaging()
		{
			MessagingCenter.Subscribe<PublishCarSourceViewModel, string[]> (this, MessageConstant.MSG_ID_UPDATE_TIME, (obj, arg) => {
				DateTime productDateTime = DateTime.MinValue;
				// The first element is the production date and the second the arrival date. A
				// string that fails to parse leaves DateTime.MinValue.
				DateTime.TryParse(arg[0], out productDateTime);
				DateTime arrivalDateTime = DateTime.MinValue;
				DateTime.TryParse(arg[1], out arrivalDateTime);

				productTime.Date = productDateTime;
				arrivalTime.Date = arrivalDateTime;
			});
		}

		void UnRegisterMessaging()
		{
			MessagingCenter.Unsubscribe<PublishCarSourceViewModel, string[]> (this, MessageConstant.MSG_ID_UPDATE_TIME);
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Subscribed again on coming back from a page opened from here; unsubscribing first
			// keeps the constructor's subscription from being doubled on the first appearance.
			UnRegisterMessaging ();
			RegisterMessaging ();
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
			// Date messages stop while another page is on top; OnAppearing subscribes again.
			UnRegisterMessaging ();
		}
	}
}
