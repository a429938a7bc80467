/*
 * Page code-behind whose constructor loads and builds the layout declared in its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelbelix.Helpers;
using Pelbelix.CustomControls;
namespace Pelbelix.Views
{
	public partial class AccountAndSafePage : BaseContentPage
	{
		public AccountAndSafePage()
		{
			InitializeComponent();
		}
	}
}
