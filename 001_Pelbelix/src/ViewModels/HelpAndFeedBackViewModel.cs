/*
 * Holds the feedback text and contact telephone for the help page and exposes two commands, each
 * created on first read and then reused. One dials the telephone through the resolved device phone
 * service. The other sends the feedback text through the account service, then pops the page and
 * shows a toast.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Pelbelix.ViewModels
{
    public class HelpAndFeedBackViewModel : BaseViewModel
    {
        private readonly IAccountService _service;

        private string _account_feeback;
        private string _telephone;

        public HelpAndFeedBackViewModel()
        {
            Title = MessageConstant.TITLE_HELP_FEEDBACK;
            // The feedback starts as placeholder text, so sending before the view replaces it
            // submits that text.
            AccountFeedback = MessageConstant.TEXT_PLACEHOLDER_FEEDBACK;
            Telephone = AppConstant.COMPANY_TELEPHONE;
            _service = Resolver.Resolve<IAccountService>();
        }

        public string AccountFeedback
        {
            get { return _account_feeback; }
            set
            {
                if (string.Equals(_account_feeback, value)) { return; }
                _account_feeback = value;
                NotifyPropertyChanged();
            }
        }
        public string Telephone
        {
            get { return _telephone; }
            set
            {
                if (string.Equals(_telephone, value)) return;
                _telephone = value;
                NotifyPropertyChanged(nameof(TelephoneCommand));
                NotifyPropertyChanged();
            }
        }

        private Command telephoneCommand;
        public Command TelephoneCommand
        {
            get
            {
                return telephoneCommand ?? (telephoneCommand = new Command(() =>
                {
                    var device = Resolver.Resolve<IDevice>();
                    // Dialing is skipped when the device reports no phone service.
                    if (device.PhoneService != null)
                    {
                        device.PhoneService.DialNumber(this.Telephone);
                    }
                }));
            }
        }

        private Command sendFeedbackCommand;
        public Command SendFeedbackCommand
        {
            get
            {
                return sendFeedbackCommand ?? (sendFeedbackCommand = new Command(async () =>
                {
                    var response = await _service.SendFeedback(this.AccountFeedback);

                    // A null Message counts as success; otherwise the page stays and no toast is
                    // shown.
                    if (response.Message == null)
                    {
                        var message = string.Empty;
                        // When Value is false, the page still pops and the success toast gets an
                        // empty message.
                        if (response.Value)
                        {
                            message = "感谢您的反馈!";
                        }
                        await Navigation.PopAsync();

                        DisplaySuccessToast(message);
                    }
                }));
            }
        }
    }
}
