using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.ModelCollections;
using Pelbelix.Models;
using Pelbelix.Resources;
using Pelbelix.Service;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class FindCarByPricePage : BaseContentPage
    {
        public FindCarByPricePage()
        {
            // Builds the XAML layout; its bindings need a BindingContext this constructor never
            // sets.
            InitializeComponent();
        }
    }
}
