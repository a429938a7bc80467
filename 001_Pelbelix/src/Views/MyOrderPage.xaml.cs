using Pelbelix.CustomControls;
using Pelbelix.ViewModels;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class MyOrderPage : BaseContentPage
    {
        public MyOrderPage()
        {
            InitializeComponent();
            // Every cell the list creates is marked EnumOrderType.卖家 before it is shown, so it
            // offers the seller's accept, prepare and deliver buttons.
            lvOrders.ItemTemplate = new DataTemplate(() =>
            {
                var orderItemViewCell = new MyOrderItemViewCell();
                orderItemViewCell.OrderType = Models.EnumOrderType.卖家;
                return orderItemViewCell;
            });
        }
    }
}
