// Stand-in for the Android host: Android.Accounts.AccountManager of a device with one Google account.
using System.Linq;
using Android.Content;

namespace Android.Accounts
{
    /// <summary>
    /// GetAccountsByType returns an empty array for any type but "com.google".
    /// </summary>
    public class AccountManager : Java.Lang.Object
    {
        private static readonly Account[] Accounts = { new Account("device.owner@gmail.com", "com.google") };

        public static AccountManager Get(Context context)
        {
            return new AccountManager();
        }

        public Account[] GetAccounts()
        {
            return Accounts.ToArray();
        }

        public Account[] GetAccountsByType(string type)
        {
            return Accounts.Where(account => account.Type == type).ToArray();
        }
    }
}
