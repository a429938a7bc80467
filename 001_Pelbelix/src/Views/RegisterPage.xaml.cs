using System;
using Xamarin.Forms;

namespace Pelbelix.Views
{
	public partial class RegisterPage : BaseContentPage
	{
		public RegisterPage()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Every call pushes a new LocationPage; async void, so callers cannot await it.
        /// </summary>
        async public void LocationFocused(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LocationPage());
        }

    }
}
