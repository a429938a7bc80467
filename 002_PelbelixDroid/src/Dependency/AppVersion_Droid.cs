/*
 * Reports the app's version name by asking the package manager for this package's info; the 0
 * flags request no extra details.
 */
using Pelbelix.Dependency;
using Pelbelix.Droid.Dependency;
using Android.Content;
using Xamarin.Forms;

[assembly: Dependency(typeof(AppVersion_Droid))]
namespace Pelbelix.Droid.Dependency
{
    public class AppVersion_Droid : IAppVersion
    {
        public AppVersion_Droid()
        {
        }

        public string GetVersion()
        {
            Context context = Forms.Context;

            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
