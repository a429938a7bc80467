using Xamarin.Forms;
using Pelbelix.ViewModels;

namespace Pelbelix.Views
{
	public partial class CarDetailInfoPage : BaseContentPage
	{
		public CarDetailInfoPage ()
		{
			InitializeComponent ();

			scrollView.Scrolled += (o, e) => Scrolled (o, new Rectangle (e.ScrollX, e.ScrollY, scrollView.Width, scrollView.Height));
		}

		public void Scrolled (object o, Rectangle r)
		{
			// BindingContext must implement ICarDetailEvent, or df is null.
			ICarDetailEvent df = BindingContext as ICarDetailEvent;

			df.Scrolled (o, r);
		}
	}
}
