/*
 * Code-behind for the entrance page, whose constructor only builds the layout declared in XAML.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class EntrancePage : BaseContentPage
    {
        public EntrancePage()
        {
            InitializeComponent();
        }
    }
}
