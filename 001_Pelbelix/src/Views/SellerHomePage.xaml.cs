using Xamarin.Forms;
using Pelbelix.ViewModels;

namespace Pelbelix.Views
{
	public partial class SellerHomePage : BaseContentPage
	{
		public SellerHomePage()
		{
			InitializeComponent ();

			// Runs after InitializeComponent, which creates searchBox.
			searchBox.IsVisible = true;
			scrollView.Scrolled += (o, e) => Scrolled (o, new Rectangle (e.ScrollX, e.ScrollY, scrollView.Width, scrollView.Height));
		}

		public void Scrolled (object o,Rectangle r)
		{
			// BindingContext must implement ICarDetailEvent, or df is null.
			ICarDetailEvent df = BindingContext as ICarDetailEvent;

			df.Scrolled ( o,  r);
		}
	}
}
