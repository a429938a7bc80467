using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class MySeekCarListPage : BaseContentPage
    {
        public MySeekCarListPage()
        {
            // Loads the separately defined layout; named views exist only after this.
            InitializeComponent();
        }
    }
}
