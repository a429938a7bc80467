/*
 * Android entry activity that starts the shared Forms app. On creation it registers HockeyApp
 * crash and update managers and sends unhandled exceptions from three sources to TraceWriter. It
 * then initializes Forms, the renderer plugins and toasts, builds the Autofac container if no
 * resolver exists yet, and finally loads App. Forms.Init must precede the renderer inits and
 * LoadApplication, and the resolver is set before App is created.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

using XLabs.Forms;
using Xamarin.Forms;
using HockeyApp;
using Autofac;
using XLabs.Platform.Device;
using XLabs.Ioc;
using Pelbelix.Services.Concrete;
using Pelbelix.Services.Abstract;
using Pelbelix.Dependency;
using Pelbelix.Droid.Dependency;
using XLabs.Platform.Services.Geolocation;
using XLabs.Ioc.Autofac;


namespace Pelbelix.Droid
{
	[Activity (Label = "阿里车商", Icon = "@drawable/ic_launcher", ScreenOrientation =ScreenOrientation.Portrait, Theme = "@android:style/Theme.Holo.Light", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class MainActivity : XFormsApplicationDroid
	{
		public const string HOCKEYAPP_APPID = "YOUR_HOCKEYAPP_APP_ID";
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			#region Check For Crash & Update
			CrashManager.Register (this, HOCKEYAPP_APPID);
			HockeyApp.UpdateManager.Register (this, HOCKEYAPP_APPID);
			TraceWriter.Initialize ();

			// Setting Handled after tracing keeps the Android runtime from treating this exception
			// as fatal.
			AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) => {
				TraceWriter.WriteTrace (args.Exception);
				args.Handled = true;
			};

			// This handler and the task one below only log, since neither can mark the exception
			// handled.
			AppDomain.CurrentDomain.UnhandledException += (sender, args) => {  
				TraceWriter.WriteTrace (args.ExceptionObject);
			};

			System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) => {  
				TraceWriter.WriteTrace (args.Exception);
			};
			#endregion

			Xamarin.Forms.Forms.Init (this, bundle);

			//Render effect
			RoundedBoxView.Forms.Plugin.Droid.RoundedBoxViewRenderer.Init();
			FFImageLoading.Forms.Droid.CachedImageRenderer.Init ();
			ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init ();
			DependencyService.Register<Plugin.Toasts.ToastNotificatorImplementation> ();
			Plugin.Toasts.ToastNotificatorImplementation.Init (this, null);

			// Skipping when a resolver exists lets a recreated activity in the same process reuse
			// the existing container.
			if (!Resolver.IsSet) {
				this.SetIoc ();
			}

			LoadApplication (new App ());
		}


		private void SetIoc()
		{
			var cb = new ContainerBuilder ();
			// The lambda hands out the single CurrentDevice, while each RegisterType entry creates
			// a new instance per resolve under Autofac's default lifetime.
			cb.Register<IDevice> (t => AndroidDevice.CurrentDevice);
			cb.RegisterType<Geolocator>().As<IGeolocator>();
			cb.RegisterType<CarService> ().As<ICarService> ();
			cb.RegisterType<NewsService> ().As<INewsService> ();
			cb.RegisterType<AccountService>().As<IAccountService>();
			cb.RegisterType<FindCarService>().As<IFindCarService>();

			cb.RegisterType<Picture_Droid>().As<IPicture>();
			cb.RegisterType<AppVersion_Droid>().As<IAppVersion>();
			cb.RegisterType<CompanyService>().As<ICompanyService>();
			cb.RegisterType<OrderService>().As<IOrderService>();
			cb.RegisterType<MessageService>().As<IMessageService>();

			cb.RegisterType<Account_Droid>().As<IAccount>();
			Resolver.SetResolver (new AutofacResolver(cb.Build()));
		}
	}
}
