/*
 * Backs a single text-entry page reused for editing the user name, QQ or Email, with InputType
 * choosing which. InputType must be set before the page appears, because OnAppearing picks the
 * title and placeholder from it. TappedCommand broadcasts Text through MessagingCenter under the
 * message id that matches InputType, then pops the page.
 */
using System;
using Pelbelix.ViewModels;

using System.Windows.Input;
using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.ViewModels
{
	public class AlterTextInputViewModel:BaseViewModel
	{

		public AlterTextInputViewModel ()
		{
			
		}

		string _text;
		public string Text{ 
			get{
				return _text;
			}
			set{
				if (string.Equals(_text, value)) {
					return;
				}
				_text = value;
				this.NotifyPropertyChanged ("Text");
			}
		}

		string _placeHolder;
		public string PlaceHolder{ 
			get{
				return _placeHolder;
			}
			set{
				if (string.Equals(_placeHolder, value)) {
					return;
				}
				_placeHolder = value;
				this.NotifyPropertyChanged ("PlaceHolder");
			}
		}

		EnumAccountInputType _inputType;
		public EnumAccountInputType InputType{ 
			get{
				return _inputType;
			}
			set{
				if (_inputType == value) {
					return;
				}
				_inputType = value;
				this.NotifyPropertyChanged ("InputType");
			}
		}

		Command tappedCommand;

		public Command TappedCommand {
			get {
				return tappedCommand ??
				(tappedCommand = new Command(
					async() =>
					{			
						// An InputType outside these three cases sends nothing, but the page is
						// still popped.
						switch(InputType){
						case EnumAccountInputType.UserName:
							MessagingCenter.Send(this, MessageConstant.MSG_ID_ALTER_USERNAME, this.Text);
							break;
						case EnumAccountInputType.QQ:
							MessagingCenter.Send(this, MessageConstant.MSG_ID_ALTER_QQ, this.Text);
							break;
						case EnumAccountInputType.Email:
							MessagingCenter.Send(this, MessageConstant.MSG_ID_ALTER_EMAIL, this.Text);
							break;
						}	
						await	Navigation.PopAsync(true);
					}));
			}
		}

		public override void OnAppearing ()
		{
			base.OnAppearing ();
			// Runs on every appearance, so Title and PlaceHolder are reset from InputType each
			// time. An unmatched value leaves both unchanged.
			switch (this.InputType) {
			case EnumAccountInputType.UserName:
				this.Title = "用户名";
				this.PlaceHolder = "用户名";
				break;
			case EnumAccountInputType.QQ:
				this.Title = "QQ";
				this.PlaceHolder = "QQ";
				break;
			case EnumAccountInputType.Email:
				this.Title = "Email";
				this.PlaceHolder = "Email";
				break;
			}
		}
	}
}
