/*
 * Code-behind that builds a page from its XAML markup.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class ShopInfoPage : BaseContentPage
    {
        public ShopInfoPage()
        {
            // Omitting this leaves the XAML controls uncreated.
            InitializeComponent();
        }
    }
}
