/*
 * Feeds a paged news list to the view. The constructor resolves INewsService and loads page one;
 * RefreshCommand reloads page one into the same collection; ItemAppearingCommand appends the next
 * page once the last item comes into view. All three loads go through LoadData, which turns a
 * failed response into an empty list and an error toast. SelectedCommand opens the detail view
 * model for the tapped item, and the bottom navigation marks the news tab as current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbelix.Models;
using Xamarin.Forms;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
	public class CarNewsViewModel :BaseViewModel
	{
		readonly INewsService _service;

		public CarNewsViewModel ()
		{
			_service = Resolver.Resolve<INewsService> ();

			NewsSource = new ObservableCollection<News> ();

			Title = "资讯";

			// _pageNumber starts at 0, so this assignment changes it and raises PageNumber.
			PageNumber = 1;

			// Loads page one on the main thread without blocking the constructor. Replacing the
			// whole collection raises a NewsSource change, so the bound list picks up the new instance.
			Device.BeginInvokeOnMainThread (async () =>{
				var data = await LoadData(PageNumber, _page_size);
				NewsSource = new ObservableCollection<News>(data);
			});
		}

		/// <summary>
		/// The page size used by the constructor and both loading commands.
		/// </summary>
		private int _page_size = 10;

		private int _pageNumber;
		public int PageNumber{
			get { return _pageNumber; }
			set { 
				if (_pageNumber == value)
					return;
				_pageNumber = value;
				NotifyPropertyChanged ("PageNumber");
			}
		}
		private ObservableCollection<News> _newsSource;
		public ObservableCollection<News> NewsSource{ 
			get{ return _newsSource; }
			set {
				if (_newsSource == value)
					return;
				_newsSource = value;
				NotifyPropertyChanged ("NewsSource");
			}
		}

		public EnumNavBottomTap NavBottomTapIndex{
			get { 
				return EnumNavBottomTap.CarNews;
			} 
		}
		public IList<NavBottomViewModel> NavBottomSource{
			get { 
				// A fresh list is built on each read, so changes made to these items are not kept.
				return new List<NavBottomViewModel>{
					new NavBottomViewModel{
						Title = "首页", 
						ImageSource = "Images/Home/home",
						NavPage = EnumPage.BuyerHomePage,
						IsSelected = false
					},
					new NavBottomViewModel{
						Title = "资讯", 
						ImageSource = "Images/Home/zixun_on", 
						NavPage = EnumPage.CarNewsPage, 
						IsSelected = true
					},
					new NavBottomViewModel{
						Title = "我的",
						ImageSource = "Images/Home/me",
						NavPage = EnumPage.MyAccountPage,
						IsSelected = false
					}
				};
			} 
		}

		#region Commands
		ICommand refreshCommand;
		public ICommand RefreshCommand {
			get { return refreshCommand ?? (refreshCommand = new Command (async () => {

				PageNumber = 1;
				// Clearing the existing collection, rather than replacing it, keeps the bound
				// instance and drops the pages appended by scrolling.
				NewsSource.Clear();
				var data = await LoadData(PageNumber, _page_size);

				foreach(var item in data)
					NewsSource.Add(item);
			}));}
		}

		ICommand selectedCommand;
		public ICommand SelectedCommand {
			get { return selectedCommand ?? (selectedCommand = new Command (async (obj) =>  {
				await Navigation.PushAsync<CarNewsDetailViewModel>((viewMode, page) => {
						viewMode.SelectedNews = (News)obj;
					}, true);
			}));}
		}

		ICommand itemAppearingCommand;
		public ICommand ItemAppearingCommand {
			get { return itemAppearingCommand ?? (itemAppearingCommand = new Command (async (obj) =>{
				var item = obj as News;
				// Only the last loaded item triggers a fetch: with ten items, the tenth appearing
				// moves PageNumber from 1 to 2 and appends page two.
				if(item == NewsSource.LastOrDefault()){
					PageNumber ++;
					var data = await LoadData(PageNumber, _page_size);
					
					if(data.Count() > 0)
					foreach(var itme in data)
						NewsSource.Add(itme);
				}
				
			}));}
		}
		#endregion

		private async Task<IEnumerable<News>> LoadData(int pageNumber, int pageSize){

			var rsp = (await _service.GetNewsList(pageNumber, pageSize));
			var list = new List<News>();
			// A null ErrorCode marks success; otherwise the list stays empty, so callers add
			// nothing.
			if(rsp.ErrorCode == null){
				list = rsp.Value;
			}else{
				if(rsp.Message != null) Device.BeginInvokeOnMainThread(()=>DisplayErrorToast(rsp.Message)); 
			}

			return list;
		}
	}
}
