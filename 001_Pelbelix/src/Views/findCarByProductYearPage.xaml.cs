using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class FindCarByProductYearPage : BaseContentPage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Pelbelix.Views.FindCarByProductYearPage"/> class.
		/// </summary>
		public FindCarByProductYearPage ()
		{
			// Builds the XAML layout; its controls and bindings exist only after this call.
			InitializeComponent ();
		}
	}
}
