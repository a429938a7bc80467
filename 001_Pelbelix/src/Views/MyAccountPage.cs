using Pelbelix.Controls;
using Pelbelix.Resx;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class MyAccountPage : BaseContentPage
    {
        public MyAccountPage()
        {
            // Builds the layout declared in markup; named elements are null before this.
            InitializeComponent();
        }
    }
}
