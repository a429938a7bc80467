using System;
using Pelbelix.Converters;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Pelbelix.Views
{
	public partial class RegisterPage : BaseContentPage
	{
		public RegisterPage()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Every call pushes a new region picker; async void, so callers cannot await it.
        /// </summary>
        async public void LocationFocused(object sender, EventArgs e)
        {
            await Navigation.PushAsync(ViewFactory.CreatePage<RegisterSelectProvinceViewModel, RegisterSelectProvincePage>());
        }

		private async void OnSelectProvinceClicked (object sender, EventArgs e)
		{
			// Pushing keeps the sign-up page underneath, so going back returns to it.
			await Navigation.PushAsync(ViewFactory.CreatePage<RegisterSelectProvinceViewModel, RegisterSelectProvincePage>());
		}
    }
}
