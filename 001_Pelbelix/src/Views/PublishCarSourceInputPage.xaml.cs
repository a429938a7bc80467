/*
 * Page code-behind whose constructor only builds the controls declared in its XAML.
 */
using Xamarin.Forms;
using Pelbelix.CustomControls;
namespace Pelbelix.Views 
{	
	public partial class PublishCarSourceInputPage : BaseContentPage
	{
        public PublishCarSourceInputPage()
		{
			InitializeComponent ();
		}
	}
}
