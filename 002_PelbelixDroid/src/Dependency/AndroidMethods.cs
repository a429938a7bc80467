/*
 * Closes the app by killing its own process, found through MyPid, ending it at once instead of
 * finishing its activities.
 */
using Pelbelix.Dependency;
using Pelbelix.Droid.Dependency;
using Xamarin.Forms;

[assembly: Dependency(typeof(AndroidMethods))]
namespace Pelbelix.Droid.Dependency
{
    public class AndroidMethods : IAndroidMethods
    {
        public AndroidMethods()
        {
        }

        public void CloseApp()
        {
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
