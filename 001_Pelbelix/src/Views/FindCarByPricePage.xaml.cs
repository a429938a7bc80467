/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its XAML-defined layout.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class FindCarByPricePage : BaseContentPage
    {
        public FindCarByPricePage()
        {
            // Generated from the XAML; the page's named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
