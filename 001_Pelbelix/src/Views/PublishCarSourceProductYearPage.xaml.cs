using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Services;
using XLabs;
using Pelbelix.Providers;
using Pelbelix.Helpers;
using Pelbelix.CustomControls;
using Pelbelix.Resx;
using Pelbelix.Core;

namespace Pelbelix.Views
{
	public partial class PublishCarSourceProductYearPage : BaseContentPage
	{
		public PublishCarSourceProductYearPage()
		{
			// Builds the XAML layout; its bindings resolve against whatever BindingContext gets
			// set.
			InitializeComponent();
		}
	}
}
