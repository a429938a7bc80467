/*
 * View model for the order payment page: it sets the page title and holds the order being paid. It
 * raises a change notification only when a different order instance is assigned.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;
using XLabs.Platform.Device;
using Pelbelix.Services;
using Pelbelix.Models;
using XLabs.Platform.Services.Media;
using Xamarin.Forms.Internals;

using ExifLib;

namespace Pelbelix.ViewModels
{
    public class MyOrderPayViewModel : BaseViewModel
    {
        public MyOrderPayViewModel() 
        {
            Title = MessageConstant.TITLE_ORDER_PAY;
        }

        MyOrderItem _OrderItem;
        public MyOrderItem OrderItem
        {
            get { return _OrderItem; }
            set
            {
                if (_OrderItem == value)
                    return;

                _OrderItem = value;
                NotifyPropertyChanged();
            }
        }

        #region Override
        public override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion
    }
}
