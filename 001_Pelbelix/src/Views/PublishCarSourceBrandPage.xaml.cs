/*
 * Tapping a group in a list scrolls brandList, without animation, to that group's first entry,
 * then clears the tapped list's selection.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services;
using Pelbelix.CustomControls;

[assembly: XamlCompilation (XamlCompilationOptions.Compile)]
namespace Pelbelix.Views
{
	public partial class PublishCarSourceBrandPage :BaseContentPage 
	{
		public PublishCarSourceBrandPage ()
		{
			InitializeComponent ();
		}

		public void OnItemTapped(object sender, ItemTappedEventArgs args)
		{
			FactorItemGroup group = args.Item as FactorItemGroup;
			// The tapped item must be a non-empty FactorItemGroup, since its first entry is read
			// directly.
			brandList.ScrollTo (group[0], group, ScrollToPosition.Start, false);

			var listView = sender as ListView;
			listView.SelectedItem = null;
		}
	}
}
