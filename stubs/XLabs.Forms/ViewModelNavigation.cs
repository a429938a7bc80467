// Stand-in for the XLabs Forms MVVM library (XLabs.Forms.Mvvm), which NuGet here doesn't serve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// Navigation by view model type, over the Xamarin.Forms navigation of the view model's page.
    /// </summary>
    public class ViewModelNavigation
    {
        private readonly INavigation navigation;

        public ViewModelNavigation(INavigation navigation)
        {
            this.navigation = navigation;
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get { return navigation.NavigationStack; }
        }

        public Task PushAsync<TViewModel>(bool animated) where TViewModel : ViewModel, new()
        {
            return PushAsync<TViewModel>(null, animated);
        }

        /// <summary>
        /// Pushes the page registered for TViewModel; the initialiser runs on the new view model before the page is shown.
        /// </summary>
        public Task PushAsync<TViewModel>(Action<TViewModel, Page> initialiser = null, bool animated = true)
            where TViewModel : ViewModel, new()
        {
            return navigation.PushAsync(ViewFactory.CreatePage(initialiser), animated);
        }

        public Task PushModalAsync<TViewModel>(Action<TViewModel, Page> initialiser = null, bool animated = true)
            where TViewModel : ViewModel, new()
        {
            return navigation.PushModalAsync(ViewFactory.CreatePage(initialiser), animated);
        }

        public Task PopAsync(bool animated = true)
        {
            return navigation.PopAsync(animated);
        }

        public Task PopModalAsync(bool animated = true)
        {
            return navigation.PopModalAsync(animated);
        }

        public Task PopToRootAsync(bool animated = true)
        {
            return navigation.PopToRootAsync(animated);
        }

        public void RemovePage(Page page)
        {
            navigation.RemovePage(page);
        }

        /// <summary>
        /// Takes the page bound to viewModel off the stack; the top page is popped instead.
        /// </summary>
        public async Task RemoveAsync<TViewModel>(TViewModel viewModel, bool animated) where TViewModel : ViewModel
        {
            var page = navigation.NavigationStack.LastOrDefault(p => p.BindingContext == viewModel);
            if (page == null)
            {
                return;
            }
            if (page == navigation.NavigationStack.Last())
            {
                await navigation.PopAsync(animated);
            }
            else
            {
                navigation.RemovePage(page);
            }
        }
    }
}
