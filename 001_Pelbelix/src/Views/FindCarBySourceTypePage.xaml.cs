/*
 * Code-behind for a XAML page derived from BaseContentPage; its constructor just builds the
 * markup-declared content.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class FindCarBySourceTypePage : BaseContentPage
    {
        public FindCarBySourceTypePage()
        {
            InitializeComponent();
        }
    }
}
