/*
 * Declares a platform hook that returns the app version as text.
 */
namespace Pelbelix.Dependency
{
    public interface IAppVersion
    {
        string GetVersion();
    }
}
