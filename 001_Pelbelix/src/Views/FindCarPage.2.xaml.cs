using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class FindCarPage : BaseContentPage
	{
		public FindCarPage ()
		{
			// Builds the view tree from the page's XAML; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
