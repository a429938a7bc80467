using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class MyCustomizePage : BaseContentPage
	{
		//我的定制列表 item 模板
		static DataTemplate CreateItemTemplate ()
		{
			// Each call of the factory builds a new MyCustomizeItemViewCell, so rows never share a
			// cell instance.
			return new DataTemplate (() => {
				var viewCell = new MyCustomizeItemViewCell ();
				return viewCell;
			});
		}
	}
}
