/*
 * Page code-behind whose only work is building the layout declared in its XAML.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class FindCarByInteriorColorPage : BaseContentPage
    {
        public FindCarByInteriorColorPage()
        {
            // Builds the XAML-declared controls; until it runs, the page has no content.
            InitializeComponent();
        }
    }
}
