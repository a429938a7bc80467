/*
 * Launcher activity that shows the splash theme and then opens MainActivity. Each time it resumes,
 * a task blocks a thread-pool thread for three seconds. Its continuation then starts MainActivity
 * on the UI synchronization context captured in OnResume.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;

namespace Pelbelix.Droid
{
    /// <summary>
    /// NoHistory drops the splash from the back stack once the user leaves it, so Back from
    /// MainActivity does not return here.
    /// </summary>
    [Activity(
        Label = "阿里车商",
        Icon = "@drawable/ic_launcher",
        Theme = "@style/MyTheme.Splash",
        MainLauncher = true,
        NoHistory = true,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize, 
		ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        public override void OnCreate(Android.OS.Bundle savedInstanceState, Android.OS.PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            Task startupWork = new Task(() => 
            { 
				System.Threading.Tasks.Task.Delay(3000).Wait();
            });

            startupWork.ContinueWith(t =>
            {
                var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity));
                StartActivity(intent);
            }, TaskScheduler.FromCurrentSynchronizationContext());
           
            startupWork.Start();
        }
    }
}
