/*
 * Code-behind for the buyer's order list page. It hides the navigation bar and back button and
 * builds each list row from a DataTemplate.
 */
using Pelbelix.CustomControls;
using Pelbelix.ViewModels;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class MyPurchaseOrderPage : BaseContentPage
    {
        public MyPurchaseOrderPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetTitleIcon(this, null);
            // Each row is a new MyOrderItemViewCell with OrderType set to 买家.
            lvOrders.ItemTemplate = new DataTemplate(() =>
            {
                var orderItemViewCell = new MyOrderItemViewCell();
                orderItemViewCell.OrderType = Models.EnumOrderType.买家;
                return orderItemViewCell;
            });
        }
    }
}
