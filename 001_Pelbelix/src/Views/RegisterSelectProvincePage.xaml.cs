/*
 * Code-behind page whose constructor only builds its XAML-declared layout via InitializeComponent.
 */
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class RegisterSelectProvincePage : BaseContentPage
	{
		public RegisterSelectProvincePage()
		{
			InitializeComponent();
		}
	}
}
