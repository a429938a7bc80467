/*
 * Code-behind for a XAML page that derives from BaseContentPage.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class FindCarResultPage : BaseContentPage
    {
        public FindCarResultPage()
        {
            // Loads the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
