// Stand-in for the XLabs Forms MVVM library (XLabs.Forms.Mvvm), which NuGet here doesn't serve.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// Builds pages with their view model as BindingContext, from the page and view model pairs registered at start.
    /// </summary>
    public static class ViewFactory
    {
        private static readonly Dictionary<Type, Type> pageTypes = new Dictionary<Type, Type>();

        public static void Register<TPage, TViewModel>() where TPage : Page where TViewModel : ViewModel
        {
            pageTypes[typeof(TViewModel)] = typeof(TPage);
        }

        public static Page CreatePage<TViewModel, TPage>(Action<TViewModel, TPage> initialiser = null)
            where TViewModel : ViewModel, new() where TPage : Page, new()
        {
            return Bind(new TPage(), initialiser);
        }

        /// <summary>
        /// Builds the page registered for TViewModel; used by ViewModelNavigation.
        /// </summary>
        internal static Page CreatePage<TViewModel>(Action<TViewModel, Page> initialiser) where TViewModel : ViewModel, new()
        {
            Type pageType;
            if (!pageTypes.TryGetValue(typeof(TViewModel), out pageType))
            {
                throw new InvalidOperationException("No page is registered for " + typeof(TViewModel).Name);
            }
            return Bind((Page)Activator.CreateInstance(pageType), initialiser);
        }

        /// <summary>
        /// Creates the view model, runs the initialiser on it before the page is shown, and binds it to the page.
        /// </summary>
        private static Page Bind<TViewModel, TPage>(TPage page, Action<TViewModel, TPage> initialiser)
            where TViewModel : ViewModel, new() where TPage : Page
        {
            var viewModel = new TViewModel { Navigation = new ViewModelNavigation(page.Navigation) };
            initialiser?.Invoke(viewModel, page);
            page.Disappearing += (sender, e) => viewModel.OnViewDisappearing();
            page.BindingContext = viewModel;
            return page;
        }
    }
}
