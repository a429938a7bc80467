/*
 * Starts with the name saved in settings, lets the user edit it, and on tap broadcasts the edited
 * name through MessagingCenter under MSG_ID_ALTER_USERNAME before popping this page off the
 * navigation stack.
 */
namespace Pelbelix.ViewModels
{
    using System;
    using System.Diagnostics;
    using Xamarin.Forms;
   
    using Pelbelix.Helpers;

    public class AlterUserNameViewModel : BaseViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _userName;
        Command _TappedCommand;

        public AlterUserNameViewModel()
        {
            
            Title = MessageConstant.TEXT_TITLE_ALTERUSERNAME;
            UserName = Settings.UserNameSettings;
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                // An ordinal, case-sensitive match skips the change notification, so bound views
                // refresh only when the text really changes; two nulls count as equal.
                if ((string.Equals(_userName, value, StringComparison.Ordinal)))
                {
                    return;
                }

                _userName = value;
                NotifyPropertyChanged("UserName");
            }
        }

        public Command TappedCommand
        {
            get
            {
                // The command is built on first read and reused after that.
                return _TappedCommand ?? (_TappedCommand = new Command(async () =>
                {
                    // Subscribers receive the name before PopAsync runs, while this page is still
                    // on the stack.
                    MessagingCenter.Send<AlterUserNameViewModel, string>(this, MessageConstant.MSG_ID_ALTER_USERNAME, this.UserName);
                    await this.Navigation.PopAsync();
                }));
            }
        }
    }
}
