/*
 * Keeps one saved login for the app in the platform account store through Xamarin.Auth, under the
 * service name pelbelix, with the password held as an account property. Each member opens a fresh
 * AccountStore on Forms.Context. The readers and DeleteCredential act on the first account found
 * for that service and return null or do nothing when there is none.
 */
using System.Linq;
using Pelbelix.Dependency;
using Pelbelix.Droid.Dependency;
using Xamarin.Auth;
using Xamarin.Forms;

[assembly: Dependency(typeof(Account_Droid))]
namespace Pelbelix.Droid.Dependency
{
    public class Account_Droid : IAccount
    {
        public Account_Droid()
        {
        }

        public void SaveCredential(string username, string password)
        {
            // A blank username or password is ignored silently, leaving any stored credential
            // unchanged.
            if (string.IsNullOrWhiteSpace (username) || string.IsNullOrWhiteSpace (password)) 
            {
                return;
            }

            Account account = new Account { Username = username };
            account.Properties.Add ("Password", password);
            AccountStore.Create (Forms.Context).Save (account, "pelbelix");
        }

        public void DeleteCredential()
        {
            var account = AccountStore.Create (Forms.Context).FindAccountsForService ("pelbelix").FirstOrDefault ();
            if (account != null) 
            {
                AccountStore.Create (Forms.Context).Delete (account, "pelbelix");
            }
        }

        public string Username
        {
            get {
                var account = AccountStore.Create (Forms.Context).FindAccountsForService ("pelbelix").FirstOrDefault ();
                return (account != null) ? account.Username : null;
            }
        }

        public string Password
        {
            get {
                var account = AccountStore.Create (Forms.Context).FindAccountsForService ("pelbelix").FirstOrDefault ();
                return (account != null) ? account.Properties ["Password"] : null;
            }
        }
    }
}
