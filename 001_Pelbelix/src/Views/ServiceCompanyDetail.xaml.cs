/*
 * Code-behind for a Xamarin.Forms page built on BaseContentPage; its constructor only loads the
 * page's XAML layout.
 */
using Xamarin.Forms;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace Pelbelix.Views
{
    public partial class ServiceCompanyDetail : BaseContentPage
    {
        public ServiceCompanyDetail()
        {
            // Builds the XAML-declared controls, so any code using named elements must come after
            // this call.
            InitializeComponent();
        }
    }
}
