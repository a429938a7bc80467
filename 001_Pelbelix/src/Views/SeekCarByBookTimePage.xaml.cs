/*
 * Code-behind for a Xamarin.Forms page whose constructor builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class SeekCarByBookTimePage : BaseContentPage
	{
		public SeekCarByBookTimePage ()
		{
			InitializeComponent ();
		}
	}
}
