/*
 * A Xamarin.Forms page whose constructor only builds its declared layout.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class MyAccountPage : BaseContentPage
    {
        public MyAccountPage()
        {
            InitializeComponent();
        }
    }
}
