/*
 * A Xamarin.Forms page whose layout comes from XAML, built on BaseContentPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;

namespace Pelbelix.Views
{
    public partial class PublishCarSourceStatePage : BaseContentPage
    {
        public PublishCarSourceStatePage()
        {
            // Controls declared in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
