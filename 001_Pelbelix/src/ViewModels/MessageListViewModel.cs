/*
 * Backs a paged message list. The constructor fetches page 1 on the main thread, and
 * ItemAppearingCommand fetches and appends the next page whenever the last row appears. Both go
 * through LoadMessageList, which reads PageNumber and a page size of 20 and throws when the
 * service returns no value, so callers show the failure as a toast. SelectedCommand passes the
 * chosen row to DeleteMessage, which calls the service and, on success, moves the row to the end
 * of the list marked as read.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using XLabs.Ioc;
using Pelbelix.Services.Abstract;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using System.Linq;
using System.Collections.ObjectModel;

namespace Pelbelix.ViewModels
{
	public class MessageListViewModel: BaseViewModel
	{
		readonly IMessageService _service;
		/// <summary>
		/// Set to 1 by the constructor; it holds the page most recently requested.
		/// </summary>
		int pageNum=0;
		public int PageNumber{
			get { return this.pageNum; }
			set{ 
				if(this.pageNum == value)
					return;
				this.pageNum = value;
				NotifyPropertyChanged ("PageNumber");
			}
		}
				
		ObservableCollection<MessageItem> messageList;

		public ObservableCollection<MessageItem> MessageList
		{
			get { return messageList; }
			set
			{
				if (messageList == value)
					return;
				messageList = value;
				NotifyPropertyChanged("MessageList");
			}
		}

		Command selectedCommand;
		public Command SelectedCommand
		{
			get
			{
				return selectedCommand ?? (selectedCommand = new Command(async (object obj) =>
				{
					try
					{
						MessageItem msgItem = obj as MessageItem;
						await DeleteMessage(msgItem);

					}
					catch (Exception ex)
					{

					}
				}));
			}
		}


		public async Task DeleteMessage(MessageItem item)
		{
			try
			{
				// Rows already flagged 1 make no service call.
				if (item.MsgIsReaded != 1)
				{
					ServiceResponse<bool> response = await _service.DeleteMessage(item.MsgId.ToString());
					// A null Message counts as success: the row is removed and re-added so it sits
					// last in the list with its flag set to 1.
					if (response.Message == null)
					{
						this.MessageList.Remove(item);
						item.MsgIsReaded = 1;
						this.MessageList.Add(item);
					}
				}


			}
			catch (Exception ex)
			{
				this.DisplayErrorToast(ex.Message);
			}
		}

		public MessageListViewModel():base()
		{
			this.Title = MessageConstant.TEXT_TITLE_MESSAGE;
			this._service = Resolver.Resolve<IMessageService>();
			this.PageNumber = 1;
			// MessageList stays null until the first page arrives, on the main thread. A failed load
			// is shown.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					this.MessageList = new ObservableCollection<MessageItem>(await LoadMessageList());
				}
				catch (Exception ex)
				{
					this.DisplayErrorToast(ex.Message);
				}
			});
		}

		int _page_size = 20;

		Command itemAppearingCommand;
		public Command ItemAppearingCommand
		{
			get
			{
				return itemAppearingCommand ?? (itemAppearingCommand = new Command(async (object obj) =>
				{
					try
					{
						MessageItem item = obj as MessageItem;
						// Example: after page 1 brings 20 rows, the 20th row appearing sets
						// PageNumber to 2 and appends that page's rows; an empty page adds
						// nothing.
						if (item == MessageList.LastOrDefault()) {

							this.PageNumber++;
							var moreMessages = new List<MessageItem>(await LoadMessageList());

							if (moreMessages.Count() > 0)
							{
								foreach (MessageItem msg in moreMessages)
									this.MessageList.Add(msg);
								}
						}
					}
					catch (Exception ex)
					{
						// The page that failed is asked for again when the last row next appears.
						this.PageNumber--;
						this.DisplayErrorToast(ex.Message);
					}
				}));
			}
		}

		/// <summary>
		/// Fetches the page held in PageNumber and returns the response Value. The service gives no
		/// Value when the request fails; that failure is thrown with the service message.
		/// </summary>
		public async Task<IEnumerable<MessageItem>> LoadMessageList()
		{
			// The service is asked for page PageNumber with 20 rows per page.
			ServiceResponse<List<MessageItem>> response = await this._service.GetMessages(this.PageNumber, _page_size);
			if (response.Value == null)
				throw new Exception(response.Message ?? MessageConstant.TOAST_ERROR_NETWORK);
			return response.Value;
		}

	}
}
