/*
 * Page built wholly from its XAML; the code adds no behaviour.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class CustomizeDetailPage : BaseContentPage
    {
        public CustomizeDetailPage()
        {
            InitializeComponent();
        }
    }
}
