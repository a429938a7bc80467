using Xamarin.Forms;
using Pelbelix.Modules;
using Pelbelix.Helpers.EventArgs;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;
using Pelbelix.Helpers.Constants;

namespace Pelbelix.Views
{
    public partial class ResetPwdPage : BaseContentPage
    {
        public ResetPwdPage()
        {
            // Builds the XAML layout; bindings stay empty until a BindingContext is assigned.
            InitializeComponent();
        }
    }
}
