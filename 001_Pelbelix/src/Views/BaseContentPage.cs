/*
 * Base page that hides the navigation bar and sets a white background, with 20 units of top
 * padding on iOS only. It forwards appearing, disappearing and hardware back events to the bound
 * view model.
 */
using Pelbelix.ViewModels;
using Xamarin.Forms;

namespace Pelbelix.Views
{
  public class BaseContentPage : ContentPage
  {
    public BaseContentPage()
    {
      NavigationPage.SetHasNavigationBar(this, false);
      this.BackgroundColor = Color.White;
      this.Padding = new Thickness(0, Device.OnPlatform<int>(20, 0, 0), 0, 0);
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // The BindingContext must implement IPageLifeCycleEvent; otherwise the cast yields null and
      // the call throws. The same holds in the other two overrides.
      var viewModel = this.BindingContext as IPageLifeCycleEvent;
      viewModel.OnAppearing();
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      var viewModel = this.BindingContext as IPageLifeCycleEvent;
      viewModel.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
      var viewModel = this.BindingContext as IPageLifeCycleEvent;
      viewModel.OnBackButtonPressed();
      return base.OnBackButtonPressed();
    }
  }
}
