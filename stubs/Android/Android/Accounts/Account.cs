// Stand-in for the Android host: Android.Accounts.Account.
namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        /// <summary>
        /// Android throws on an empty name or type; this stub accepts any value.
        /// </summary>
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public string Type { get; private set; }
    }
}
