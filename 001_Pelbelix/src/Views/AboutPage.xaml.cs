/*
 * Page whose constructor only builds the layout declared in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
	public partial class AboutPage : BaseContentPage
	{
		public AboutPage()
		{
			InitializeComponent();
		}
	}
}
