/*
 * A page that does nothing but load its XAML-declared layout when constructed, adding no logic
 * beyond BaseContentPage.
 */
using Xamarin.Forms;
using XLabs.Ioc;
using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using XLabs.Forms.Controls;

namespace Pelbelix.Views
{
    public partial class PayTypePage : BaseContentPage
    {
        public PayTypePage()
        {
            InitializeComponent();
        }
    }
}
