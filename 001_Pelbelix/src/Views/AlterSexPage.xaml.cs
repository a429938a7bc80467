/*
 * Xamarin.Forms page whose constructor only builds its layout from paired XAML markup.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.CustomControls;

namespace Pelbelix.Views
{
    public partial class AlterSexPage : BaseContentPage
    {
        public AlterSexPage()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
