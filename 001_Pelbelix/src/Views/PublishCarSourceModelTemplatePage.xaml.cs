/*
 * Page code-behind; all of its layout comes from its XAML.
 */
using Pelbelix.Helpers;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class PublishCarSourceModelTemplatePage : BaseContentPage
    {
        public PublishCarSourceModelTemplatePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();

        }
    }
}
