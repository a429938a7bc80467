/*
 * A page whose constructor only loads its paired XAML layout.
 */
using Xamarin.Forms;
namespace Pelbelix.Views
{
	public partial class SettingPage : BaseContentPage
	{
		public SettingPage()
		{
			InitializeComponent();
		}
	}
}
