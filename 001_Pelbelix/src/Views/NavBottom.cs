/*
 * Draws a four-tab bottom navigation bar whose highlighted tab follows the bindable SelectedIndex.
 * Setting SelectedIndex, directly or through a binding, first resets every tab to gray with its
 * plain image. It then colors the chosen tab's label with the theme blue and swaps in its "_on"
 * image. The tap handlers check SelectedIndex so that a tap on the current tab does nothing. Other
 * taps change the host's navigation stack and keep it at most two pages deep when switching tabs.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using XLabs.Forms.Mvvm;

namespace Pelbelix.Views
{
	public partial class NavBottom : ContentView
    {
        /// <summary>
        /// The default None leaves every tab gray. The propertyChanging callback passes any value
        /// set on the property, for example by a TwoWay binding, into the SelectedIndex setter, so
        /// the highlight logic runs for it too.
        /// </summary>
        public static BindableProperty SelectedIndexProperty = BindableProperty.Create<NavBottom, EnumNavBottomTap>(nav => nav.SelectedIndex,
                                                               EnumNavBottomTap.None, BindingMode.TwoWay,
                                                               propertyChanging: (bindable, oldvalue, newValue) =>
                                                               {
                                                                   var nav = (NavBottom)bindable;
                                                                   nav.SelectedIndex = newValue;
                                                               });

        public NavBottom ()
        {
			InitializeComponent();
            labelHome.Text = "首页";
            labelFindCar.Text = "快速找车";
            labelCarNews.Text = "资讯";
            labelMyAcccount.Text = "我的";

            // Labels start gray to match the None default, because the setter does not run for the
            // default value.
            labelHome.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelFindCar.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelCarNews.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelMyAcccount.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
        }

        public EnumNavBottomTap SelectedIndex
        { 
            get { return (EnumNavBottomTap)GetValue(SelectedIndexProperty); }
            set 
            {
                // Equal values are ignored, so setting the current tab again neither redraws the
                // tabs nor raises a change notification.
                if (SelectedIndex != value)
                {
                    SetValue(SelectedIndexProperty, value);

                    // Clearing every tab first means at most one tab is highlighted. A value with
                    // no case below, such as None, leaves all tabs gray.
                    RestoreDefault();
                    switch (value)
                    {
                        case EnumNavBottomTap.Home:
                            labelHome.TextColor = ColorConstant.THEME_BLUE;
                            imageHome.Source = "Images/Home/home_on";
                            break;
                        case EnumNavBottomTap.FindCar:
                            labelFindCar.TextColor = ColorConstant.THEME_BLUE;
                            imageFindCar.Source = "Images/Home/zhaochebottom_on";
                            break;
                        case EnumNavBottomTap.CarNews:
                            labelCarNews.TextColor = ColorConstant.THEME_BLUE;
                            imageNews.Source = "Images/Home/zixun_on";
                            break;
                        case EnumNavBottomTap.MyAccount:
                            labelMyAcccount.TextColor = ColorConstant.THEME_BLUE;
                            imageMyAccount.Source = "Images/Home/me_on";
                            return;
                    }
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        void Home_Clicked(object sender, EventArgs e)
        {
            // A tap on the current tab does nothing. If a BuyerHomePage is anywhere on the stack,
            // the stack is popped to its root. Otherwise a new home page is pushed without
            // animation.
            if (SelectedIndex != EnumNavBottomTap.Home)
            {
                var home = Navigation.NavigationStack.FirstOrDefault(p => p is BuyerHomePage);
                if (home == null)
                {
                    Navigation.PushAsync(ViewFactory.CreatePage<Pelbelix.ViewModels.BuyerHomeViewModel, BuyerHomePage>(), false);
                }
                else
                {
                    Navigation.PopToRootAsync(false);
                }
            }
        }

        void FindCar_Clicked(object sender, EventArgs e)
        {
            if (SelectedIndex != EnumNavBottomTap.FindCar)
            {
                Navigation.PushAsync(ViewFactory.CreatePage<Pelbelix.ViewModels.FindCarViewModel, FindCarPage>(), false);
                // This check runs right after the push call, which is not awaited. When the stack
                // holds three pages, the middle one is removed. Example: with root and CarNews on
                // the stack, a FindCar tap gives root, CarNews, FindCar, and CarNews is dropped,
                // leaving root and FindCar.
                if (Navigation.NavigationStack.Count == 3)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[1]);
                }
            }
        }

        void CarNews_Clicked(object sender, EventArgs e)
        {
            if (SelectedIndex != EnumNavBottomTap.CarNews)
            {
                Navigation.PushAsync(ViewFactory.CreatePage<Pelbelix.ViewModels.CarNewsViewModel, CarNewsPage>(), false);
                // This is the same trim as in FindCar_Clicked. A third page causes index 1 to be
                // removed, so only the root and the new news page remain.
                if (Navigation.NavigationStack.Count == 3)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[1]);
                }
            }
        }

        void MyAccount_Clicked(object sender, EventArgs e)
        {
            if (SelectedIndex != EnumNavBottomTap.MyAccount)
            {
                Navigation.PushAsync(ViewFactory.CreatePage<Pelbelix.ViewModels.MyAccountViewModel, MyAccountPage>(), false);
                // This is the same trim again. After the push, a three-page stack loses its middle
                // page, keeping the root and the account page.
                if (Navigation.NavigationStack.Count == 3)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[1]);
                }
            }
        }

        /// <summary>
        /// Puts all four labels back to gray and all four images back to their plain variants. The
        /// SelectedIndex setter calls this before applying the new highlight.
        /// </summary>
        void RestoreDefault()
        {
            labelHome.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelFindCar.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelCarNews.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            labelMyAcccount.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;

            imageHome.Source = "Images/home/home";
            imageFindCar.Source = "Images/home/zhaochebottom";
            imageNews.Source = "Images/home/zixun";
            imageMyAccount.Source = "Images/home/me";
        }
    }
}
