/*
 * Code-behind page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class CarNewsPage : BaseContentPage
	{
		public CarNewsPage ()
		{
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
		}
	}
}
