/*
 * A Picker subclass whose empty constructor adds no behaviour.
 */
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	public class NoBorderPicker : Picker
	{
		public NoBorderPicker()
		{
		}
	}
}
