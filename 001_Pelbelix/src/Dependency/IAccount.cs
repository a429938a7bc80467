/*
 * Declares platform storage for one saved username and password pair, readable after saving.
 */
using Xamarin.Forms;

namespace Pelbelix.Dependency
{
    public interface IAccount
    {
        void SaveCredential(string username, string password);
        void DeleteCredential();
        string Username { get; }
        string Password { get; }
    }
}
