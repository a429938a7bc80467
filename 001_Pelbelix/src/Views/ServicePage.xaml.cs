using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class ServicePage : BaseContentPage
	{
		public ServicePage ()
		{
			// Builds the title, kind tabs, company list and bottom bar from XAML.
			InitializeComponent();
		}
	}
}
