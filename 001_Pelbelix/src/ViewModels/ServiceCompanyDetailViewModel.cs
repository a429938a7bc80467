/*
 * View model for a service detail page: assigning WebItem sets the title and starts a background
 * fetch of that item's detail through the resolved ICompanyService. A reply with no ErrorCode
 * fills Content, which raises a change notification for binding. WebViewHeight derives a height
 * from the screen size.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public partial class ServiceCompanyDetailViewModel : BaseViewModel
    {
        private readonly ICompanyService _service;
        WebItem webItem = null;
        private string content;

        public ServiceCompanyDetailViewModel()
		{
            _service = Resolver.Resolve<ICompanyService>();
		}

        public WebItem WebItem
        {
            get { return webItem; }
            set
            {
                // Setting the same item again returns here and skips the refetch.
                if (webItem == value)
                    return;
                webItem = value;
                NotifyPropertyChanged("WebItem");
                Title = webItem.Title;
                // The fetch is not awaited, so the setter returns first and Content changes later.
                Task.Factory.StartNew(async () => await GetServiceDetail());
            }
        }

        public string Content
        {
            get { return content; }
            set
            {
                if (string.Equals(content, value))
                    return;
                content = value;
                NotifyPropertyChanged("Content");
            }
        }

        public async Task GetServiceDetail()
        {
            var response = await _service.GetServiceDetailById(webItem.Id);
            // On an error code, Content keeps its previous value.
            if (response.ErrorCode == null)
                Content = response.Value.Content;
        }

        public double WebViewHeight
        {
            get
            {
                // OnPlatform subtracts 20 on iOS and 0 on the other two platforms, after the
                // navbar height and one more unit.
                return Utility.SCREEN_HEIGHT - SizeConstant.NAVBAR_HEIGHT - 1 - Device.OnPlatform<double>(20, 0, 0);
            }
        }
    }
}
