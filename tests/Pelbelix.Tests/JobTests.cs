using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Host;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Pelbelix.Tests
{
    // What the job tests share: the app started as the host starts it, and the ways they drive its view models
    // and pages. Each test leaves the started app current and no one signed in.
    public abstract class JobTests : IDisposable
    {
        readonly App started = TestServer.App;

        public void Dispose()
        {
            HostSetup.Run(() => Application.Current = started);
            Settings.ResetSettings();
        }

        // Some pages load on a worker task that the main loop does not see: settles until done holds.
        protected static void Until(Func<bool> done)
        {
            HostSetup.Settle();
            for (var i = 0; i < 50 && !done(); i++)
            {
                System.Threading.Thread.Sleep(50);
                HostSetup.Settle();
            }
        }

        // The view model of the page on top once settled; with ready, once it says the page has loaded.
        protected static T Current<T>(Func<T, bool> ready = null) where T : class
        {
            Until(() => HostSetup.CurrentPage.BindingContext is T model && (ready == null || ready(model)));
            if (ready != null)
                HostSetup.Settle();
            return Assert.IsAssignableFrom<T>(HostSetup.CurrentPage.BindingContext);
        }

        protected static void Do(ICommand command, object parameter = null)
        {
            HostSetup.Run(() => command.Execute(parameter));
        }

        // What the app printed (toasts, dialled numbers) while the action ran.
        protected static string Output(Action action)
        {
            var was = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); HostSetup.Settle(); }
            finally { Console.SetOut(was); }
            return output.ToString();
        }

        // Runs the action with the server out of reach, as when the phone has lost its network, and returns
        // what the app printed meanwhile.
        protected static string Offline(Action action)
        {
            var api = NetworkConstant.BASEURL;
            NetworkConstant.BASEURL = "http://127.0.0.1:9/Api/";
            try { return Output(action); }
            finally { NetworkConstant.BASEURL = api; }
        }

        // Taps the page's button that asks for an SMS code and reads the code the server prints as its text.
        protected static string SmsCode(ICommand send)
        {
            return TestServer.PrintedCode(Output(() => Do(send)));
        }

        // Picks a photo from the gallery: the host asks for a file and the answer is the file.
        protected static readonly string Photo = Path.Combine(Path.GetTempPath(), "pelbelix-test-photo.png");

        protected static void PickPhoto(ICommand command)
        {
            File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
            Do(command);
            Assert.StartsWith("photo:", HostSetup.Prompt);
            HostSetup.Answer(Photo);
            HostSetup.Settle();
        }

        // Taps the row of that name in the picker page on top (a factor, or a region).
        protected static void Pick(string name)
        {
            IEnumerable<object> Rows(BindableListView list) => (list.ItemsSource ?? new object[0]).Cast<object>()
                .SelectMany(row => row is FactorItemGroup group ? group.Cast<object>() : new[] { row });
            bool Named(object row) => (row as FactorItem)?.Name == name || (row as SiteItem)?.areaName == name;
            Current<BaseViewModel>(page => Rows(All(HostSetup.CurrentPage).OfType<BindableListView>().First()).Any(Named));
            var picker = All(HostSetup.CurrentPage).OfType<BindableListView>().First();
            Do(picker.ItemClickCommand, Rows(picker).First(Named));
        }

        protected static IEnumerable<Element> All(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));
        }
    }
}
