/*
 * Page whose constructor only builds its layout from XAML markup.
 */
using System.Net.Http;

using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class RegisterProtocolPage : BaseContentPage
	{
		public RegisterProtocolPage ()
		{
			InitializeComponent ();
		}
    }
}
