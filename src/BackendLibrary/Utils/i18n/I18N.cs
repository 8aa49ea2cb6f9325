/*
 * Turns a text id into the string to show: the server's set wins where it holds the id, otherwise
 * DefaultTexts answers. SetServerTexts puts a new set in memory and writes it to the cache file.
 * The first Get, if no set was given before, tries that file once. The loaded flag then blocks
 * every further load, even after a failed or empty one, so the cache is read at most once per
 * process. Each public member calls Get with its own name as the id on every access, so a later
 * SetServerTexts shows up at once.
 */
using System;
using System.IO;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Utils.i18n
{
    /// <summary>
    /// The application's texts by id: the server's texts (kept in the cache) where they have the
    /// id, otherwise the built-in ones.
    /// </summary>
    public static class I18N
    {
        /// <summary>
        /// Both the save and the load use this name; changing it leaves files saved under the old
        /// name unread.
        /// </summary>
        private const string ServerTextsFileName = "server_texts";

        /// <summary>
        /// Fallback for any id the server set lacks; built with the class and never replaced.
        /// </summary>
        private static readonly AbstractTextsSource DefaultTexts = new ResourcesTexts();
        /// <summary>
        /// Null until set or loaded; stays null if the load throws or yields something that is not
        /// a ServerTexts.
        /// </summary>
        private static ServerTexts _serverTexts;
        /// <summary>
        /// True once a set was given or the cache was tried; this guards the one-time load in Get.
        /// </summary>
        private static bool _serverTextsLoaded;

        public static void SetServerTexts(ServerTexts serverTexts)
        {
            _serverTexts = serverTexts;
            // Marking the set as loaded here keeps a later first Get from reading the cache and
            // replacing this newer set with an older one.
            _serverTextsLoaded = true;
            // FileMode.Create creates the file or overwrites an existing one, so only the latest
            // set is kept.
            Cache.SaveObject(ServerTextsFileName, serverTexts, FileMode.Create);
        }

        /// <summary>
        /// Lookup order: the server set, if it exists, has a dictionary and holds the id; otherwise
        /// DefaultTexts. E.g. with server Texts {"OK": "Fine"}, Get("OK") gives "Fine" while
        /// Get("YES") goes to DefaultTexts.
        /// </summary>
        private static string Get(string id)
        {
            // Runs on the first call only, and not at all if SetServerTexts came first.
            if (!_serverTextsLoaded)
            {
                try
                {
                    // The as cast turns a cached object of the wrong type into null rather than an
                    // exception, which leaves only the built-in texts in use.
                    _serverTexts = Cache.LoadObject(ServerTextsFileName, typeof(ServerTexts)) as ServerTexts;
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Cant load server texts", e);
                }
                // Set even after a failure, so a broken cache is not re-read, and its warning not
                // logged again, on every lookup.
                _serverTextsLoaded = true;
            }
            // Reading the field once means the checks and the read below all work on the same set,
            // even if SetServerTexts replaces it meanwhile.
            var serverTexts = _serverTexts;
            // Texts can be null in a set not built by its constructor; the ContainsKey check,
            // case-sensitive with the default comparer, keeps a missing id away from the server
            // set's indexer.
            if (serverTexts != null && serverTexts.Texts != null && serverTexts.Texts.ContainsKey(id))
            {
                return serverTexts[id];
            }
            return DefaultTexts[id];
        }

        // The price takes the place of {0}.
        public static string GET_PRESENT(int price) => Get("GET_PRESENT").Replace("{0}", price.ToString());
        /// <summary>
        /// Replace swaps every {0} for the price's digits; e.g. a text "for {0} points" with price
        /// 150 becomes "for 150 points".
        /// </summary>
        public static string GET_REMOTE_PRESENT(int price) => Get("GET_REMOTE_PRESENT").Replace("{0}", price.ToString());
        /// <summary>
        /// A server text without {0} passes through unchanged, and the price is then simply not
        /// shown.
        /// </summary>
        public static string TEASPOON_GET_PRESENT(int price) => Get("TEASPOON_GET_PRESENT").Replace("{0}", price.ToString());

        /// <summary>
        /// Like every property below, this is evaluated on each read; the id string must match the
        /// key in both sources exactly.
        /// </summary>
        public static string ADDRESS => Get("ADDRESS");
        public static string ASK_RESTORE_POINTS_AT_FIRST_LAUNCH => Get("ASK_RESTORE_POINTS_AT_FIRST_LAUNCH");
        public static string CALL => Get("CALL");
        public static string CALL_TO_TECHSUPPORT => Get("CALL_TO_TECHSUPPORT");
        public static string CALL_TO_TECHSUPPORT_HINT => Get("CALL_TO_TECHSUPPORT_HINT");
        public static string CANCEL => Get("CANCEL");
        public static string CANT_DETERMINE_LOCATION_CHECK_SETTINGS => Get("CANT_DETERMINE_LOCATION_CHECK_SETTINGS");
        public static string CANT_FIND_EMAIL_IN_DATABASE => Get("CANT_FIND_EMAIL_IN_DATABASE");
        public static string CANT_FIND_PHONE_IN_DATABASE => Get("CANT_FIND_PHONE_IN_DATABASE");
        public static string CHANGE_CITY => Get("CHANGE_CITY");
        public static string CHANGE_LANGUAGE => Get("CHANGE_LANGUAGE");
        public static string CHECKOUT_NOT_COMPLETED => Get("CHECKOUT_NOT_COMPLETED");
        public static string CHECK_CAFE_INTERNET_ACCESS => Get("CHECK_CAFE_INTERNET_ACCESS");
        public static string CHECK_WIFI_CONNECTION => Get("CHECK_WIFI_CONNECTION");
        public static string CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION => Get("CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION");
        public static string CHOOSE_DELIVERY_OPTION => Get("CHOOSE_DELIVERY_OPTION");
        public static string CLOSE => Get("CLOSE");
        public static string COMPLETE_CHECKOUT => Get("COMPLETE_CHECKOUT");
        public static string CONFIRM_CLOSE_VALIDATION_SCREEN => Get("CONFIRM_CLOSE_VALIDATION_SCREEN");
        public static string CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION => Get("CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION");
        public static string CONTINUE => Get("CONTINUE");
        public static string DELIVERY => Get("DELIVERY");
        /// <summary>
        /// The id must stay spelled exactly as the key in the built-in table and in the server set.
        /// </summary>
        public static string DETAILES => Get("DETAILES");
        public static string DONE => Get("DONE");
        public static string DONT_ASK_ME_AGAIN => Get("DONT_ASK_ME_AGAIN");
        public static string EDIT_PROFILE => Get("EDIT_PROFILE");
        public static string ENTER_CODE_FROM_SMS => Get("ENTER_CODE_FROM_SMS");
        public static string ENTER_CODE_FROM_SMS_WATERMARK => Get("ENTER_CODE_FROM_SMS_WATERMARK");
        public static string ENTER_PROMO_CODE => Get("ENTER_PROMO_CODE");
        public static string EXIT => Get("EXIT");
        public static string FAILED_FIRST_LAUNCH => Get("FAILED_FIRST_LAUNCH");
        public static string FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE => Get("FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE");
        public static string FORCE_UPDATE => Get("FORCE_UPDATE");
        public static string GET_CODE => Get("GET_CODE");
        public static string GET_DIRECTIONS => Get("GET_DIRECTIONS");
        public static string GET_PRESENT_DIGITAL_VALIDATION_CODE => Get("GET_PRESENT_DIGITAL_VALIDATION_CODE");
        public static string GET_PRESENT_WITHOUT_POINTS => Get("GET_PRESENT_WITHOUT_POINTS");
        public static string GET_PRESENT_WITHOUT_REMOVING_POINTS => Get("GET_PRESENT_WITHOUT_REMOVING_POINTS");
        public static string GO => Get("GO");
        public static string INFO_SCREEN_ABOUT_APP => Get("INFO_SCREEN_ABOUT_APP");
        public static string INFO_SCREEN_ABOUT_US => Get("INFO_SCREEN_ABOUT_US");
        public static string INFO_SCREEN_COPYRIGHT => Get("INFO_SCREEN_COPYRIGHT");
        public static string INFO_SCREEN_TECHSUPPORT => Get("INFO_SCREEN_TECHSUPPORT");
        public static string INFO_SCREEN_VERSION => Get("INFO_SCREEN_VERSION");
        public static string INFO_SCREEN_YOUR_ID => Get("INFO_SCREEN_YOUR_ID");
        public static string INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH => Get("INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH");
        public static string INVITE_FRIEND_QRCODE_PROMOCODE => Get("INVITE_FRIEND_QRCODE_PROMOCODE");
        public static string I_DO_NOT_RECEIVED_SMS => Get("I_DO_NOT_RECEIVED_SMS");
        public static string LATER => Get("LATER");
        public static string LEAVE_COMMENT_IN_APP_STORE => Get("LEAVE_COMMENT_IN_APP_STORE");
        public static string LEAVE_COMMENT_WHY_LOW_RATE => Get("LEAVE_COMMENT_WHY_LOW_RATE");
        public static string LOW_SPACE => Get("LOW_SPACE");
        public static string MENU_ITEM_ADD_TO_CART => Get("MENU_ITEM_ADD_TO_CART");
        /// <summary>
        /// BaseDelivery.UpdateCartBar appends a space and the total count after this text; the text
        /// itself carries no placeholder.
        /// </summary>
        public static string MENU_ITEM_COUNT_IN_CART => Get("MENU_ITEM_COUNT_IN_CART");
        public static string METRO_STATIONS => Get("METRO_STATIONS");
        public static string MORE_INFO => Get("MORE_INFO");
        public static string MOVE_POINTS_BY_EMAIL => Get("MOVE_POINTS_BY_EMAIL");
        public static string MOVE_POINTS_BY_TECHSUPPORT => Get("MOVE_POINTS_BY_TECHSUPPORT");
        public static string MOVE_POINTS_FROM_OLD_PHONE => Get("MOVE_POINTS_FROM_OLD_PHONE");
        public static string MOVE_POINTS_FROM_OLD_PHONE_BUTTON => Get("MOVE_POINTS_FROM_OLD_PHONE_BUTTON");
        public static string MOVE_POINTS_FROM_OLD_PHONE_HEADER => Get("MOVE_POINTS_FROM_OLD_PHONE_HEADER");
        public static string NATIVE_APP_INSTALL_ANDROID => Get("NATIVE_APP_INSTALL_ANDROID");
        public static string NATIVE_APP_NOT_INSTALL_ANDROID => Get("NATIVE_APP_NOT_INSTALL_ANDROID");
        public static string NATIVE_APP_RECOMMENDED_ANDROID => Get("NATIVE_APP_RECOMMENDED_ANDROID");
        public static string NEXT => Get("NEXT");
        public static string NO => Get("NO");
        public static string NOT_NOW => Get("NOT_NOW");
        public static string NOT_REMEMBER => Get("NOT_REMEMBER");
        public static string NO_INTERNET => Get("NO_INTERNET");
        public static string NO_PROMO_CODE => Get("NO_PROMO_CODE");
        public static string OK => Get("OK");
        public static string OPENING_HOURS => Get("OPENING_HOURS");
        public static string PHONE => Get("PHONE");
        public static string PHONE_CONFIRMATION_PHONE_EXISTS => Get("PHONE_CONFIRMATION_PHONE_EXISTS");
        public static string PHONE_CONFIRMATION_USE_TECHSUPPORT => Get("PHONE_CONFIRMATION_USE_TECHSUPPORT");
        public static string PICKUP => Get("PICKUP");
        public static string PLEASE_LEAVE_COMMENT_IN_APP_STORE => Get("PLEASE_LEAVE_COMMENT_IN_APP_STORE");
        public static string PLEASE_RESTART_APP => Get("PLEASE_RESTART_APP");
        public static string PLEASE_WAIT => Get("PLEASE_WAIT");
        public static string POLITE_UPDATE => Get("POLITE_UPDATE");
        public static string POST => Get("POST");
        public static string PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE => Get("PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE");
        public static string PRESS_TO_CONTINUE => Get("PRESS_TO_CONTINUE");
        public static string RATE => Get("RATE");
        /// <summary>
        /// Property name and id match for each member here, so a new text needs that same name as
        /// its key in the built-in table.
        /// </summary>
        public static string REDEEM => Get("REDEEM");
        public static string REGISTRATION_NO_NETWORK => Get("REGISTRATION_NO_NETWORK");
        public static string REMOTE_PRESENT_VALIDATION_HINT => Get("REMOTE_PRESENT_VALIDATION_HINT");
        public static string RESTORE_POINTS => Get("RESTORE_POINTS");
        public static string RETRY_ENTER_CODE => Get("RETRY_ENTER_CODE");
        public static string SERVICE_UNVAILABLE => Get("SERVICE_UNVAILABLE");
        public static string SORRY_FUNCTION_UNVAILABLE => Get("SORRY_FUNCTION_UNVAILABLE");
        public static string TEASPOON_GET_ONE_MORE_SAME_PRESENT => Get("TEASPOON_GET_ONE_MORE_SAME_PRESENT");
        public static string TEASPOON_YOUR_PRESENTS => Get("TEASPOON_YOUR_PRESENTS");
        public static string THANKS_PHONE_CONFIRMED => Get("THANKS_PHONE_CONFIRMED");
        public static string TRY_AGAIN => Get("TRY_AGAIN");
        public static string UPDATE => Get("UPDATE");
        public static string WISH_TO_SUBSCRIBE_TO_PUSH => Get("WISH_TO_SUBSCRIBE_TO_PUSH");
        public static string WRONG_CODE => Get("WRONG_CODE");
        public static string YES => Get("YES");
        public static string YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE => Get("YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE");
        /// <summary>
        /// Nothing is cached per property: two reads can differ if SetServerTexts runs between
        /// them.
        /// </summary>
        public static string YOU_CAN_LEAVE_COMMENT_HERE => Get("YOU_CAN_LEAVE_COMMENT_HERE");
    }
}
