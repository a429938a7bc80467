/*
 * Code-behind for a Xamarin.Forms page whose constructor loads its XAML layout.
 */
using Pelbelix.CustomControls;
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class MessageListPage : BaseContentPage
	{
		public MessageListPage()
		{
			// Builds the XAML-declared elements, which stay null until this runs.
			InitializeComponent();
		}
	}
}
