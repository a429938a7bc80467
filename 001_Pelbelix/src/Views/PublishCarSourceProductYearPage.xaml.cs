/*
 * A Xamarin.Forms page subclassing BaseContentPage whose constructor only loads its XAML-declared
 * layout.
 */
using Xamarin.Forms;

using Pelbelix.Models;
using Pelbelix.Services;
using Pelbelix.Helpers;
using Pelbelix.CustomControls;

namespace Pelbelix.Views
{
	public partial class PublishCarSourceProductYearPage : BaseContentPage
	{
		public PublishCarSourceProductYearPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
