/*
 * A page whose only behaviour is building its XAML-declared layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Pelbelix.Helpers;

namespace Pelbelix.Views
{
    public partial class CarDetailImagePage : BaseContentPage
    {
        public CarDetailImagePage()
        {
            // Creates the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
