/*
 * Page whose layout and bindings are all defined in its XAML.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class SeekCarDetailPage : BaseContentPage
    {
        public SeekCarDetailPage()
        {
            InitializeComponent();
        }
    }
}
