/*
 * Holds the news item shown on the detail page and exposes its Content and a WebView height for
 * binding. Setting SelectedNews copies the item's Content into the Content property, which raises
 * its own change notification.
 */
using System;
using Pelbelix.Models;
using Pelbelix.Helpers;
using Xamarin.Forms;
using Pelbelix.NetWork;

namespace Pelbelix.ViewModels
{
    public class CarNewsDetailViewModel : BaseViewModel
    {
        public CarNewsDetailViewModel()
        {
            this.Title = "资讯详情";
        }
        private News selectedNews;
        public News SelectedNews
        {
            get {
                return this.selectedNews;
            }
            set
            {
                if (selectedNews == value)
                    return;
                selectedNews = value;
                this.NotifyPropertyChanged("SelectedNews");
                Content = selectedNews.Content;
            }
        }

        private string content;
        public double WebViewHeight {
            get {
                // Screen height less the navigation bar, one unit, and 20 more on iOS only, since
                // that is OnPlatform's first argument. With a 640 screen and a 44 bar, iOS gives
                // 575 and Android 595.
                return Utility.SCREEN_HEIGHT - SizeConstant.NAVBAR_HEIGHT - 1 - Device.OnPlatform<double>(20, 0, 0);
            }
        }
        public string Content
        {
            get
            {
                return this.content;
            }
            set
            {
                if (string.Equals(content, value, StringComparison.Ordinal))
                    return;

                content = value;
                NotifyPropertyChanged("Content");
            }
        }
    }
}
