/*
 * Declares a platform hook that lets shared code close the app.
 */
using Xamarin.Forms;

namespace Pelbelix.Dependency
{
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
