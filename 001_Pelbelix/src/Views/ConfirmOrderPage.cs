/*
 * Defines a Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Pelbelix.Models;

namespace Pelbelix.Views
{
	public partial class ConfirmOrderPage : BaseContentPage
	{
		#region Constructor
		
		public ConfirmOrderPage()
		{
			InitializeComponent ();
		}
		
		#endregion
	}
}
