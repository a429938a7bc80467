/*
 * A DatePicker subclass that only forwards its parameterless constructor to the base.
 */
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
    public class NoBorderDatePicker : DatePicker
    {
        public NoBorderDatePicker()
            : base()
        {

        }
    }
}
