/*
 * Code-behind for a XAML-compiled page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindCarByConfigurationPage : BaseContentPage {
        public FindCarByConfigurationPage() {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
