/*
 * Tapping a group entry jumps brandList, without animation, so that group's first item sits at the
 * top.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class FindCarByBrandPage : BaseContentPage
	{
		public FindCarByBrandPage ()
		{
			InitializeComponent ();
		}

		public void OnItemTapped(object sender, ItemTappedEventArgs args){
			Models.FactorItemGroup fiGroup = (args.Item as Models.FactorItemGroup);
			brandList.ScrollTo(fiGroup[0], fiGroup, ScrollToPosition.Start, false);

			ListView listView = (sender as ListView);
			// Deselect the tapped row so it does not stay highlighted.
			listView.SelectedItem = null;
		}
	}
}
