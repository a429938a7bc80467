/*
 * Backs a page that offers three fixed sex options and reports the chosen one. The constructor
 * queues InitSexList on the main thread to fill SexList. When SelectedCommand runs with a
 * FactorItem, its Name is broadcast through MessagingCenter under MSG_ID_ALTER_SEX and the page is
 * popped.
 */
using System;
using System.Collections.Generic;
using Pelbelix.ViewModels;

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.ViewModels
{
	public class AlterSexViewModel:BaseViewModel
	{
		public AlterSexViewModel ()
		{
			this.Title = MessageConstant.TEXT_TITLE_ALTERSEX;
			// The list is built later on the main thread, so SexList stays null until InitSexList
			// runs. The setter's change notification lets a bound list fill in then.
			Device.BeginInvokeOnMainThread (InitSexList);
		}

		string _sex;
		public string Sex{ 
			get{
				return _sex;
			}
			set{
				// Setting the same value again returns early, so bindings get no redundant change
				// notice.
				if (string.Equals (_sex, value)) {
					return;
				}
				_sex = value;			
				this.NotifyPropertyChanged ("Sex");
			}
		}

		ObservableCollection<FactorItem> _sexList;
		public ObservableCollection<FactorItem> SexList{ 
			get{
				return _sexList;
			}
			set{
				if (_sexList == value) {
					return;
				}
				_sexList = value;			
				this.NotifyPropertyChanged ("SexList");
			}
		}


		void InitSexList(){
			List<FactorItem> sList = new List<FactorItem> ();
			// Ids are the strings "0" to "2" in list order, but only Name is sent on selection.
			sList.Add (new FactorItem (){ Name = "男", Id = "0"});
			sList.Add (new FactorItem (){ Name = "女", Id = "1"});
			sList.Add (new FactorItem (){ Name = "保密", Id = "2"});
			this.SexList = new ObservableCollection<FactorItem> (sList);
		}

		Command selectedCommand;
		public Command SelectedCommand {
			get {
				return selectedCommand ??
				(selectedCommand = new Command(
					async(object obj)=>{
						FactorItem item = obj as FactorItem;
						// A null or non-FactorItem parameter does nothing: no message is sent and
						// the page stays open.
						if (item == null) {
							return;
						}
						MessagingCenter.Send(this, MessageConstant.MSG_ID_ALTER_SEX, item.Name);
						await	Navigation.PopAsync(true);
					}));
			}
		}
	}
}
