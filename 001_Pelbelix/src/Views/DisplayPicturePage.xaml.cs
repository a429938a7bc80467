/*
 * Code-behind for a XAML page that adds no behaviour beyond its base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class DisplayPicturePage : BaseContentPage 
    {
        public DisplayPicturePage()
        {
            // Builds the page from its XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
