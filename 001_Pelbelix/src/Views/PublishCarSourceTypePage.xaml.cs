/*
 * Code-behind for a Xamarin.Forms page compiled from XAML; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using Pelbelix.ViewModels;

using Pelbelix.Models;

namespace Pelbelix.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PublishCarSourceTypePage : BaseContentPage
	{
        public PublishCarSourceTypePage()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent ();
		}
	}
}
