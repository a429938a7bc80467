/*
 * Forwards each scroll of scrollView, as its offset and the view's size, to the ICarDetailEvent
 * BindingContext.
 */
using Xamarin.Forms;
using Pelbelix.ViewModels;

namespace Pelbelix.Views
{
	public partial class CarDetailInfoPage : BaseContentPage
	{
		public CarDetailInfoPage ()
		{
			InitializeComponent ();

			// Example: scrolling 300 down in a 360×640 view passes Rectangle(0, 300, 360, 640).
			scrollView.Scrolled += (o, e) => Scrolled (o, new Rectangle (e.ScrollX, e.ScrollY, scrollView.Width, scrollView.Height));
		}

		public void Scrolled (object o, Rectangle r)
		{
			// BindingContext must implement ICarDetailEvent, or carDetailEvent is null.
			ICarDetailEvent carDetailEvent = BindingContext as ICarDetailEvent;

			carDetailEvent.Scrolled (o, r);
		}
	}
}
