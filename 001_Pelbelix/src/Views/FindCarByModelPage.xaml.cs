/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindCarByModelPage : BaseContentPage
    {
        public FindCarByModelPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
