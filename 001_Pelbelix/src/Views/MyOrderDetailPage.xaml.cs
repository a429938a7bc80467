/*
 * Xamarin.Forms page code-behind whose constructor only builds the XAML-declared layout.
 */
using Xamarin.Forms;

using Pelbelix.Models;

namespace Pelbelix.Views
{
    public partial class MyOrderDetailPage : BaseContentPage
    {
        public MyOrderDetailPage()
        {
            InitializeComponent ();
        }
        
    }
}
