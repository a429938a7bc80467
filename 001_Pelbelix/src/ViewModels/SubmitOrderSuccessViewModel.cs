/*
 * Holds the result of a submitted order for the success page and notifies bound views when that
 * result is replaced.
 */
using Xamarin.Forms;
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
    public class SubmitOrderSuccessViewModel : BaseViewModel
    {
        public SubmitOrderSuccessViewModel()
        {
            Title = "订单成功";
        }

        private SubmitOrderResult _submitresult;

        public SubmitOrderResult SubmitResult
        {
            set
            {
                // Assigning an equal value raises no change notification, so bound views refresh
                // only when a different result is set.
                if (_submitresult != value)
                {
                    _submitresult = value;
                    NotifyPropertyChanged("SubmitResult");
                }
            }
            get
            {
                return _submitresult;
            }
        }
    }
}
