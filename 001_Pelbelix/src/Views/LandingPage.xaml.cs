/*
 * Xamarin.Forms page code-behind whose constructor only builds the XAML-declared layout.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class LandingPage : BaseContentPage
	{
		public LandingPage()
		{
			InitializeComponent ();
		}
	}
}
