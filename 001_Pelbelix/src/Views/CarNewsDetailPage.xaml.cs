/*
 * Code-behind page that only loads its XAML layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
	public partial class CarNewsDetailPage : BaseContentPage
	{
		public CarNewsDetailPage ()
		{
			InitializeComponent ();

		}
	}
}
