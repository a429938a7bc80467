using System;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;
using XLabs.Platform.Device;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
	/// <summary>
	/// Lets the user send a report about one car, with the text from AccountFeedback, or dial a
	/// fixed telephone number.
	/// </summary>
	public class MyReportViewModel : BaseViewModel 
	{
		#region Fields
		string accountFeedback;
		string telephone;
		IAccountService _service;
		#endregion

		#region Constructor
		public MyReportViewModel()
		{
			Title = MessageConstant.TEXT_TITLE_REPORT;
			// The placeholder is the starting value, so sending without editing puts the
			// placeholder text into the report.
			AccountFeedback = MessageConstant.TEXT_PLACEHOLDER_REPORT;
			Telephone = AppConstant.COMPANY_TELEPHONE;
			// Resolved once here; SendReportCommand uses this instance on every send.
			_service = Resolver.Resolve<IAccountService> ();
		}
		#endregion

		#region Propertys
		/// <summary>
		/// The reported car, named in the report that is sent.
		/// </summary>
		public string CarId { get; set; }

		public string AccountFeedback
		{
			set
			{
				// The ordinal check skips both the assignment and the notification when the value
				// is unchanged, so setting the same text twice notifies only once.
				if (string.Equals (accountFeedback, value, StringComparison.Ordinal))
					return;
				accountFeedback = value;
				NotifyPropertyChanged ("AccountFeedback");
			}
			get 
			{
				return accountFeedback;
			}
		}

		public string Telephone
		{
			set
			{
				if (string.Equals(telephone, value, StringComparison.Ordinal))
					return;
				
				telephone = value;
				// Bindings on TelephoneCommand are notified along with Telephone.
				NotifyPropertyChanged ("TelephoneCommand");
				NotifyPropertyChanged ("Telephone");
			}
			get
			{
				return telephone;
			}
		}

		Command telephoneCommand;
		/// <summary>
		/// The command is built once and cached, but IDevice is resolved on each run; without a
		/// phone service nothing happens.
		/// </summary>
		public Command TelephoneCommand => telephoneCommand ?? (telephoneCommand = new Command (() => {
			var device = Resolver.Resolve<IDevice> ();

			if (device.PhoneService != null)
			{
				device.PhoneService.DialNumber(Telephone);
			}
		}));

		Command sendReportCommand;
		public Command SendReportCommand => sendReportCommand ?? (sendReportCommand = new Command(async () => {
			// No report endpoint exists, so the report goes out through the feedback call.
			var response = await _service.SendFeedback (string.Format ("举报车源 {0}：{1}", CarId, AccountFeedback));
			// A null Message counts as success: the page is popped, then the success toast shows;
			// otherwise the message is shown as an error and the page stays open.
			if (response.Message == null) {
				await Navigation.PopAsync ();
				DisplaySuccessToast ("举报成功");
			} else {
				DisplayErrorToast (response.Message);
			}
		}));
		#endregion


	}
}
