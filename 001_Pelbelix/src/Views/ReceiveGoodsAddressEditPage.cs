/*
 * Lays out the address-editing page through InitializeComponent, and its province handler opens a
 * province selection page on the current navigation stack.
 */
using System;
using XLabs.Ioc;
using XLabs.Forms;
using Xamarin.Forms;
using RoundedBoxView.Forms.Plugin.Abstractions;
using XLabs.Forms.Controls;
using CachedImageView = FFImageLoading.Forms.CachedImage;
using XLabs.Forms.Mvvm;
using Pelbelix.ViewModels;

namespace Pelbelix.Views
{
    public partial class ReceiveGoodsAddressEditPage : BaseContentPage
    {
        public ReceiveGoodsAddressEditPage()
        {
            InitializeComponent();
        }

        public async void LocationFocused(object sender, System.EventArgs e)
        {   
        }

        public async void OnProvinceCodeClick(object obj, EventArgs e)
        {

            // ViewFactory builds the selection page with RegisterSelectProvinceViewModel as its
            // paired view model, and awaiting PushAsync completes the handler only after the push.
            await Navigation.PushAsync(ViewFactory.CreatePage<RegisterSelectProvinceViewModel, RegisterSelectProvincePage>());
        }
    }
}
