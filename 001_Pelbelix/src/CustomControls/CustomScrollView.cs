/*
 * Subclasses the Xamarin.Forms ScrollView, adding no behavior or state.
 */
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	public class CustomScrollView: ScrollView
	{
		public CustomScrollView ()
		{
		}
	}
}
