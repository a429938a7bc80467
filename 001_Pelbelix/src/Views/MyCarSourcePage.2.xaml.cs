using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Pelbelix.ViewModels;
using System;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.Views
{
    public partial class MyCarSourcePage : BaseContentPage
    {
        private MyCarSourceViewModel _viewmodel;

        /// <summary>
        /// Every time the page appears, the view model requests the list again for its current page
        /// number and tab.
        /// </summary>
        public MyCarSourcePage()
        {
            InitializeComponent();
            this.BindingContext = _viewmodel = new MyCarSourceViewModel();
            this.Appearing += OnAppearing;
        }

        private void OnAppearing(object sender, EventArgs e)
        {
            _viewmodel.GetMyCarSourceItemList();
        }
    }
}
