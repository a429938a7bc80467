/*
 * Loads the page's XAML layout, then makes its search box visible.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class OverseasStoragePage : BaseContentPage
    {
        public OverseasStoragePage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so this value replaces any visibility the XAML sets.
            this.searchBox.IsVisible = true;
        }
    }
}
