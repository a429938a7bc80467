/*
 * Backs a page that shows fixed agreement HTML in a web view sized to fill the screen below the
 * navigation bar.
 */
using System.Runtime.CompilerServices;
using Pelbelix.Helpers;
using XLabs.Ioc;
using XLabs.Platform.Services.Geolocation;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class RegisterProtocolViewModel:BaseViewModel
    {
        public double WebViewHeight {
            get{
                // Screen height minus the nav bar and one more unit, minus a further 20 only on
                // iOS; e.g. 667-44-1-20 = 602.
                return Utility.SCREEN_HEIGHT-SizeConstant.NAVBAR_HEIGHT-1-Device.OnPlatform<double>(20, 0 , 0 );
            }
        }

        public HtmlWebViewSource WebContent
        {
            get { return _webContent; }
            set {
                // Reassigning the same instance raises no change notification.
                if (_webContent == value)
                {
                    return;
                }
                _webContent = value;
                NotifyPropertyChanged("WebContent");
            }
        }
        private HtmlWebViewSource _webContent;

        public RegisterProtocolViewModel() 
        {
            Title = "注册协议";
            WebContent = new HtmlWebViewSource();
            // Html is set on the already stored source, so this view model raises no further
            // notification for it.
            WebContent.Html = MessageConstant.PRPTOCAL_CONTENT;
        }

    }
}
