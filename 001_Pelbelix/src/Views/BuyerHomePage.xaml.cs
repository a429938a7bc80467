/*
 * Shows the search box and passes each scroll of the scroll view to the binding context as a
 * rectangle of scroll offset and viewport size.
 */
using Xamarin.Forms;
using Pelbelix.ViewModels;
using XLabs.Forms.Controls;
using Plugin.Settings;



namespace Pelbelix.Views
{
	public partial class BuyerHomePage : BaseContentPage
	{
		public BuyerHomePage()
		{
			InitializeComponent ();

			searchBox.IsVisible = true;
			// For example, offset (0, 120) in a 360×640 view gives Rectangle(0, 120, 360, 640).
			scrollView.Scrolled += (o, e) => Scrolled (o, new Rectangle (e.ScrollX, e.ScrollY, scrollView.Width, scrollView.Height));
		}

		public void Scrolled (object o,Rectangle r)
		{
			// BindingContext must implement ICarDetailEvent, or carDetailEvent is null.
			ICarDetailEvent carDetailEvent = BindingContext as ICarDetailEvent;

			carDetailEvent.Scrolled ( o,  r);
		}
	}
		
}
