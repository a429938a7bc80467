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
            string version = "";

            Context context = Forms.Context;

            version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

            return version;
        }
    }
}
