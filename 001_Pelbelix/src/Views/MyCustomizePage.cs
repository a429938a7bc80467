using Pelbelix.ViewModels;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using XLabs.Forms;

namespace Pelbelix.Views
{
    public partial class MyCustomizePage:BaseContentPage
    {
        public MyCustomizePage()
        {
            // Builds the layout declared in this page's XAML; named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
