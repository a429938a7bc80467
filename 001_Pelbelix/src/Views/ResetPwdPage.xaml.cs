/*
 * Page code-behind whose constructor builds its XAML-declared layout through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class ResetPwdPage : BaseContentPage
    {
        public ResetPwdPage()
        {
            InitializeComponent();
        }
    }
}
