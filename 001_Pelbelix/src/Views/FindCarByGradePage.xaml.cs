/*
 * Builds the page's XAML-defined layout; adds no other behavior.
 */
using Xamarin.Forms;
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace Pelbelix.Views
{
	public partial class FindCarByGradePage : BaseContentPage
	{
		public FindCarByGradePage ()
		{
			InitializeComponent ();
		}
	}
}
