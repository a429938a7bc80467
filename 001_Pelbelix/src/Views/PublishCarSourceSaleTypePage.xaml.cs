/*
 * Code-behind whose constructor builds the view tree declared in XAML.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class PublishCarSourceSaleTypePage : BaseContentPage
	{
		public PublishCarSourceSaleTypePage ()
		{
			// XAML-named elements stay null until this call runs.
			InitializeComponent ();
		}
	}
}
