/*
 * Checks which page the app opens at start for a signed-out user, a buyer and a seller, and that
 * every page type registered with the view factory can be constructed. StartPage builds a fresh
 * App inside HostSetup.Run and reads the type of the navigation stack's current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Host;
using Pelbelix.Models;
using Pelbelix.Views;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Xunit;

namespace Pelbelix.Tests
{
    // The start, through the host's own set-up: App() opens the page for the stored user.
    public class StartTests
    {
        static Type StartPage()
        {
            Type page = null;
            var started = TestServer.App;
            HostSetup.Run(() =>
            {
                // The cast expects MainPage to be a NavigationPage; any other root throws
                // InvalidCastException and fails the test.
                page = ((NavigationPage)new App().MainPage).CurrentPage.GetType();
                // Puts the shared test app back as Application.Current after the new App, so later
                // steps keep using it.
                Application.Current = started;
            });
            return page;
        }

        [Fact]
        public async Task StartOpensLandingBuyerOrSellerHome()
        {
            // Reads Api only for its side effect; the value is discarded.
            _ = TestServer.Api;
            Settings.ResetSettings();
            Assert.Equal(typeof(LandingPage), StartPage());

            await TestServer.SignUp(EnumUserRole.Buyer);
            Assert.Equal(typeof(BuyerHomePage), StartPage());

            await TestServer.SignIn(TestServer.SellerPhone, TestServer.SellerPassword);
            Assert.Equal(typeof(SellerHomePage), StartPage());
            // Clears the stored seller sign-in so later tests start signed out.
            Settings.ResetSettings();
        }

        [Fact]
        public void EveryRegisteredPageCanBeCreated()
        {
            _ = TestServer.App;
            // Reads the private static pageTypes map by reflection; its values are the page types
            // to create.
            var pages = (Dictionary<Type, Type>)typeof(ViewFactory).GetField("pageTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(pages.Count > 70);
            foreach (var page in pages.Values)
                HostSetup.Run(() => Activator.CreateInstance(page));
        }
    }
}
