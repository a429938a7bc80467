/*
 * Code-behind for a Xamarin.Forms page; its constructor only loads the XAML layout.
 */
using Xamarin.Forms;
using XLabs.Ioc;
using Pelbelix.Helpers;
using Plugin.Settings;

namespace Pelbelix.Views
{
	public partial class FindCarByExteriorColorPage : BaseContentPage
	{
		public FindCarByExteriorColorPage()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
