/*
 * Maps the chosen social network to its Android app package and uses that package to act through
 * the platform. It can check whether that app handles plain-text sharing, build a button callback
 * that opens the app's store page, and share a message to the app directly. Each share is recorded
 * in Engine.Model.UserSocialPosts. Separate methods read Twitter and Vkontakte data from accounts
 * registered on the device through AccountManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Accounts;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils.Messages;

using BackendLibrary.SocialNetworks;
using BackendLibrary.Backend.ModelFolder;
using Frontend;
using Message = BackendLibrary.Backend.Utils.Messages.Message;
using Uri = Android.Net.Uri;

namespace Frontend.Helpers
{
    public class SocialHelper
    {
        /// <summary>
        /// Kinds of post and like actions; the methods below switch on SocialType rather than on
        /// this enum.
        /// </summary>
        public enum Type
        {
            VkontaktePost,
            FacebookPost,
            TwitterPost,
            VkontakteLike,
            FacebookLike,
            OdnoklassnikiPost
        }
        /// <summary>
        /// Set once by the constructor; it selects the package name, the store link and the post
        /// tag in every method below.
        /// </summary>
        public SocialAccount.SocialNetworkType SocialType;
        /// <summary>
        /// The Vkontakte package name is also used as the account type in
        /// GetVkontakteDataFromAccount.
        /// </summary>
        readonly string VkontakteAppLink = "com.vkontakte.android";
        readonly string FacebookAppLink = "com.facebook.katana";
        readonly string TwitterAppLink = "com.twitter.android";
        readonly string OdnoklassnikiAppLink = "ru.ok.android";

        public SocialHelper(SocialAccount.SocialNetworkType type)
        {
            SocialType = type;
        }

        /// <summary>
        /// Returns null for any network type without a case; callers treat null or empty as having
        /// no native app.
        /// </summary>
        string GetPackageName()
        {
            switch (SocialType)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    return VkontakteAppLink;
                case SocialAccount.SocialNetworkType.Facebook:
                    return FacebookAppLink;
                case SocialAccount.SocialNetworkType.Twitter:
                    return TwitterAppLink;
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    return OdnoklassnikiAppLink;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists activities that accept an ACTION_SEND of text/plain and looks for one whose
        /// lowercased package name contains the target package. The check uses a substring match,
        /// so "com.facebook.katana" also matches any longer package name that includes it.
        /// </summary>
        public bool IsNativeApplicationExist()
        {
            LpLogger.LOG_I("Trying to detect native social app: " + GetPackageName());
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            IList<ResolveInfo> resInfo = SyvoTia.Context.PackageManager.QueryIntentActivities(intent,
                PackageInfoFlags.MatchDefaultOnly);
            // With no share handlers at all, the result is false before the package name is looked
            // up.
            if (resInfo == null || resInfo.Count == 0)
            {
                return false;
            }

            var packageName = GetPackageName();
            if (string.IsNullOrEmpty(packageName))
            {
                return false;
            }

            if (resInfo.Any(info => info.ActivityInfo.PackageName.ToLower().Contains(packageName)))
            {
                LpLogger.LOG_I("Detecting native social app: " + GetPackageName());
                return true;
            }
            LpLogger.LOG_I("No native social app found: " + GetPackageName());
            return false;
        }

        public Message.PositiveButtonClick CallbackToOkButton()
        {
            Intent marketIntent = null;
            switch (SocialType)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    marketIntent = new Intent(Intent.ActionView, 
                        Uri.Parse("market://details?id=" + VkontakteAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Facebook:
                    marketIntent = new Intent(Intent.ActionView, 
                        Uri.Parse("market://details?id=" + FacebookAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Twitter:
                    marketIntent = new Intent(Intent.ActionView, 
                        Uri.Parse("market://details?id=" + TwitterAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    marketIntent = new Intent(Intent.ActionView, 
                        Uri.Parse("market://details?id=" + OdnoklassnikiAppLink));
                    break;
            }
            // The lambda captures marketIntent, so the activity starts only when the positive
            // button is clicked.
            return new Message.PositiveButtonClick(() => { SyvoTia.Context.StartActivity(marketIntent); });
        }

        /// <summary>
        /// Shares one plain-text extra, the message and the link joined by a space (message "Hi"
        /// and link "L" give "Hi L"). SetPackage limits the share to the network's app, and nothing
        /// happens when no package is known.
        /// </summary>
        public void PostMessageWithNativeApp(SocialMessage message)
        {
            LpLogger.LOG_I("Will perform post to social network with native social app: " + GetPackageName());
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            var packName = GetPackageName();
            if (!string.IsNullOrEmpty(packName))
            {
                intent.SetPackage(packName);
                intent.PutExtra(Intent.ExtraText, message.Message + " " + message.Link);
                SyvoTia.Context.StartActivity(intent);
                // The post is added as soon as the activity is started, without waiting for the
                // user to finish sharing, and is tagged with a short code for each network.
                switch (SocialType)
                {
                    case SocialAccount.SocialNetworkType.Vkontakte:
                        Engine.Model.UserSocialPosts.Add(new SocialPost("vk", message.Message));
                        break;
                    case SocialAccount.SocialNetworkType.Facebook:
                        Engine.Model.UserSocialPosts.Add(new SocialPost("fb", message.Message));
                        break;
                    case SocialAccount.SocialNetworkType.Twitter:
                        Engine.Model.UserSocialPosts.Add(new SocialPost("tw", message.Message));
                        break;
                    case SocialAccount.SocialNetworkType.Odnoklassniki:
                        Engine.Model.UserSocialPosts.Add(new SocialPost("odk", message.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the Name of the first account of the Twitter login account type to
        /// ApplyTwitterId; with no such account nothing is applied.
        /// </summary>
        public void GetTwitterDataFromAccount()
        {
            var manager = AccountManager.Get(SyvoTia.Context);
            var accounts = manager.GetAccountsByType("com.twitter.android.auth.login");
            if (accounts != null && accounts.Length > 0)
            {
                LpBackend.Instance.ApplyTwitterId(accounts[0].Name);
            }
        }

        /// <summary>
        /// Registers a new Vkontakte SocialAccount when the backend has none, then returns early if
        /// the backend account already has a non-empty Id.
        /// </summary>
        public void GetVkontakteDataFromAccount()
        {
            if (LpBackend.Instance.VkontakteAccount == null)
            {
                var vkAccount = new SocialAccount(SocialAccount.SocialNetworkType.Vkontakte);
                SocialMethods.AddAccount(vkAccount);
            }
            if(LpBackend.Instance.VkontakteAccount != null && !string.IsNullOrEmpty(LpBackend.Instance.VkontakteAccount.Id))
                return;
            var manager = AccountManager.Get(SyvoTia.Context);
            var accounts = manager.GetAccountsByType(this.VkontakteAppLink);
            if (accounts != null && accounts.Length > 0)
            {
                // A name is used only when it splits into exactly two space-separated parts;
                // "First Last" sets FirstName "First" and LastName "Last", while a one-word or
                // three-word name leaves Engine.Model.VkontakteAccount unchanged.
                var nameParts = accounts[0].Name.Split(' ');
                if (nameParts.Length == 2)
                {
                    Engine.Model.VkontakteAccount.FirstName = nameParts[0];
                    Engine.Model.VkontakteAccount.LastName = nameParts[1];
                }
            }
        }
    }
}
