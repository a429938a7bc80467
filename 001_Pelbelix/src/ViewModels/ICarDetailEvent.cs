/*
 * Declares a callback that receives the scroll position as a Rectangle.
 */
using Pelbelix.Models;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public interface ICarDetailEvent
    {
        void Scrolled(object o, Rectangle r);
    }
}
