/*
 * Page with no code of its own beyond building its XAML-declared layout at construction.
 */
using Xamarin.Forms;


namespace Pelbelix.Views
{
    public partial class ReceiveGoodsAddressListPage : BaseContentPage
    {
        public ReceiveGoodsAddressListPage() { InitializeComponent();

        }
    }
}
