/*
 * Page whose content comes entirely from its XAML through InitializeComponent.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class BuyerServicePage : BaseContentPage
    {
        public BuyerServicePage()
        {
            InitializeComponent();
        }
    }
}
