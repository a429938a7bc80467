/*
 * Xamarin.Forms page code-behind whose only work is loading its XAML layout when constructed.
 */
using Pelbelix.ViewModels;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using Pelbelix.CustomControls;

namespace Pelbelix.Views
{
    public partial class RegisterSelectCityPage : BaseContentPage
    {
        public RegisterSelectCityPage()
        {
            // Builds the XAML-defined elements; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
