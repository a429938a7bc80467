/*
 * Code-behind for a page whose constructor only loads its XAML-defined content.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class SubmitOrderSuccessPage : BaseContentPage
    {
        public SubmitOrderSuccessPage()
        {
            InitializeComponent();
        }
    }
}
