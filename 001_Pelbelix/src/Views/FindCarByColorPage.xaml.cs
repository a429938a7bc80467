/*
 * Code-behind for a Xamarin.Forms page whose constructor builds the layout declared in its XAML.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
    public partial class FindCarByColorPage : BaseContentPage
    {
        public FindCarByColorPage()
        {
            // Named XAML elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
