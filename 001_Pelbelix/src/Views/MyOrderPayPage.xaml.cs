/*
 * Code-behind for a page whose constructor only builds the layout declared in its XAML.
 */
using ExifLib;

using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class MyOrderPayPage : BaseContentPage
    {
        public MyOrderPayPage()
        {
            InitializeComponent();
        }
    }
}
