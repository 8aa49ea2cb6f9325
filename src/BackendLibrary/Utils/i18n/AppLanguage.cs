/*
 * Holds a fixed table of English texts and serves it through the ResourceManager API, acting at
 * once as the manager and as the reader behind its resource sets. GetResourceSet ignores the
 * culture and both flags and builds a new ResourceSet over this object, and the ResourceSet
 * constructor copies every pair from the reader's enumerator. Whatever culture is asked for, the
 * set therefore holds the same English texts. The reader holds nothing but the static table, so
 * closing or disposing it leaves the table usable for later sets.
 */
using System.Collections;
using System.Globalization;
using System.Resources;

namespace BackendLibrary.Utils.i18n
{
    /// <summary>
    /// The built-in English texts, served as the invariant resource set that ResourcesTexts reads.
    /// </summary>
    public class AppLanguage : ResourceManager, IResourceReader
    {
        /// <summary>
        /// Static initializers run in text order, so this instance exists before Texts is assigned;
        /// that works only because the constructor reads nothing from Texts, and it must stay that
        /// way.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new AppLanguage();

        /// <summary>
        /// Keys are the ids I18N asks for and values the English texts; GET_PRESENT,
        /// GET_REMOTE_PRESENT and TEASPOON_GET_PRESENT hold a {0} that I18N replaces with a price.
        /// Hashtable.Add throws on a repeated key, so a duplicate entry fails the static
        /// initializer and makes the whole type unusable. Enumeration order is the hashtable's own,
        /// not the listing order.
        /// </summary>
        private static readonly Hashtable Texts = new Hashtable
        {
            { "ADDRESS", "Address" },
            { "ASK_RESTORE_POINTS_AT_FIRST_LAUNCH", "Have you used this app on another phone? You can move your points here." },
            { "CALL", "Call" },
            { "CALL_TO_TECHSUPPORT", "Call tech support" },
            { "CALL_TO_TECHSUPPORT_HINT", "Our tech support will help you." },
            { "CANCEL", "Cancel" },
            { "CANT_DETERMINE_LOCATION_CHECK_SETTINGS", "Can't determine your location. Please check the location settings." },
            { "CANT_FIND_EMAIL_IN_DATABASE", "This e-mail was not found." },
            { "CANT_FIND_PHONE_IN_DATABASE", "This phone number was not found." },
            { "CHANGE_CITY", "Change city" },
            { "CHANGE_LANGUAGE", "Change language" },
            { "CHECKOUT_NOT_COMPLETED", "The order was not sent. Please try again." },
            { "CHECK_CAFE_INTERNET_ACCESS", "This Wi-Fi network needs a login in the browser first." },
            { "CHECK_WIFI_CONNECTION", "Please check your connection settings." },
            { "CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION", "This Wi-Fi has no internet access. Please check it or use another connection." },
            { "CHOOSE_DELIVERY_OPTION", "Delivery or pick-up?" },
            { "CLOSE", "Close" },
            { "COMPLETE_CHECKOUT", "Place order" },
            { "CONFIRM_CLOSE_VALIDATION_SCREEN", "Did the cashier scan the code?" },
            { "CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION", "Did the cashier enter the code?" },
            { "CONTINUE", "Continue" },
            { "DELIVERY", "Delivery" },
            { "DETAILES", "Details" },
            { "DONE", "Done" },
            { "DONT_ASK_ME_AGAIN", "Don't ask again" },
            { "EDIT_PROFILE", "Edit profile" },
            { "ENTER_CODE_FROM_SMS", "Enter the code from the SMS" },
            { "ENTER_CODE_FROM_SMS_WATERMARK", "Code" },
            { "ENTER_PROMO_CODE", "Enter your promo code" },
            { "EXIT", "Exit" },
            { "FAILED_FIRST_LAUNCH", "The app could not start. Please try again later." },
            { "FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE", "The service is unavailable. Please try again later." },
            { "FORCE_UPDATE", "Please update the app to go on using it." },
            { "GET_CODE", "Get code" },
            { "GET_DIRECTIONS", "Get directions" },
            { "GET_PRESENT", "Get this present for {0} points?" },
            { "GET_PRESENT_DIGITAL_VALIDATION_CODE", "Get this present? Show the code to the cashier." },
            { "GET_PRESENT_WITHOUT_POINTS", "Get this present?" },
            { "GET_PRESENT_WITHOUT_REMOVING_POINTS", "Get this present? Your points stay." },
            { "GET_REMOTE_PRESENT", "Get this present for {0} points? It will be sent to you." },
            { "GO", "Go" },
            { "INFO_SCREEN_ABOUT_APP", "About the app" },
            { "INFO_SCREEN_ABOUT_US", "About us" },
            { "INFO_SCREEN_COPYRIGHT", "Copyright" },
            { "INFO_SCREEN_TECHSUPPORT", "Tech support" },
            { "INFO_SCREEN_VERSION", "Version" },
            { "INFO_SCREEN_YOUR_ID", "Your id" },
            { "INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH", "Your friend enters this promo code at the first launch" },
            { "INVITE_FRIEND_QRCODE_PROMOCODE", "Promo code" },
            { "I_DO_NOT_RECEIVED_SMS", "I did not get an SMS" },
            { "LATER", "Later" },
            { "LEAVE_COMMENT_IN_APP_STORE", "Rate the app" },
            { "LEAVE_COMMENT_WHY_LOW_RATE", "What did you not like?" },
            { "LOW_SPACE", "There is not enough space on the phone." },
            { "MENU_ITEM_ADD_TO_CART", "Add to cart" },
            { "MENU_ITEM_COUNT_IN_CART", "In cart:" },
            { "METRO_STATIONS", "Metro stations" },
            { "MORE_INFO", "More" },
            { "MOVE_POINTS_BY_EMAIL", "Write to us by e-mail and we will move your points." },
            { "MOVE_POINTS_BY_TECHSUPPORT", "Call tech support and we will move your points." },
            { "MOVE_POINTS_FROM_OLD_PHONE", "Move your points from an old phone." },
            { "MOVE_POINTS_FROM_OLD_PHONE_BUTTON", "Move points" },
            { "MOVE_POINTS_FROM_OLD_PHONE_HEADER", "Old phone" },
            { "NATIVE_APP_INSTALL_ANDROID", "Install" },
            { "NATIVE_APP_NOT_INSTALL_ANDROID", "Not now" },
            { "NATIVE_APP_RECOMMENDED_ANDROID", "Posting works best with the network's own app. Install it?" },
            { "NEXT", "Next" },
            { "NO", "No" },
            { "NOT_NOW", "Not now" },
            { "NOT_REMEMBER", "I don't remember" },
            { "NO_INTERNET", "No internet connection." },
            { "NO_PROMO_CODE", "No promo code" },
            { "OK", "OK" },
            { "OPENING_HOURS", "Opening hours" },
            { "PHONE", "Phone" },
            { "PHONE_CONFIRMATION_PHONE_EXISTS", "This phone number is already in use." },
            { "PHONE_CONFIRMATION_USE_TECHSUPPORT", "Please call tech support to confirm your phone." },
            { "PICKUP", "Pick-up" },
            { "PLEASE_LEAVE_COMMENT_IN_APP_STORE", "Do you like the app? Please rate it." },
            { "PLEASE_RESTART_APP", "Please restart the app." },
            { "PLEASE_WAIT", "Please wait..." },
            { "POLITE_UPDATE", "A new version of the app is out." },
            { "POST", "Post" },
            { "PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE", "Code" },
            { "PRESS_TO_CONTINUE", "Tap to continue" },
            { "RATE", "Rate" },
            { "REDEEM", "Get" },
            { "REGISTRATION_NO_NETWORK", "No internet connection. Connect to the internet to start the app." },
            { "REMOTE_PRESENT_VALIDATION_HINT", "Your present is on its way." },
            { "RESTORE_POINTS", "Move points" },
            { "RETRY_ENTER_CODE", "Enter again" },
            { "SERVICE_UNVAILABLE", "The service is unavailable now." },
            { "SORRY_FUNCTION_UNVAILABLE", "Sorry, this is unavailable now." },
            { "TEASPOON_GET_ONE_MORE_SAME_PRESENT", "Get one more?" },
            { "TEASPOON_GET_PRESENT", "Get this present for {0} points?" },
            { "TEASPOON_YOUR_PRESENTS", "Your presents are ready." },
            { "THANKS_PHONE_CONFIRMED", "Thank you, your phone is confirmed." },
            { "TRY_AGAIN", "Try again" },
            { "UPDATE", "Update" },
            { "WISH_TO_SUBSCRIBE_TO_PUSH", "Notifications" },
            { "WRONG_CODE", "Wrong code." },
            { "YES", "Yes" },
            { "YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE", "Your phone number is not shown to anyone. It is free." },
            { "YOU_CAN_LEAVE_COMMENT_HERE", "You can leave a comment here" },
        };

        /// <summary>
        /// Every call builds a fresh ResourceSet, which re-reads the whole table; culture,
        /// createIfNotExists and tryParents are not consulted, so any culture, the invariant one
        /// included, gets these English texts.
        /// </summary>
        public override ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            return new ResourceSet(this);
        }

        /// <summary>
        /// This is the enumerator ResourceSet reads when it is built; it walks the shared static
        /// table directly, not a copy.
        /// </summary>
        public IDictionaryEnumerator GetEnumerator()
        {
            return Texts.GetEnumerator();
        }

        /// <summary>
        /// The non-generic path hands out the same Hashtable enumerator, whose items are
        /// DictionaryEntry pairs.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Texts.GetEnumerator();
        }

        /// <summary>
        /// Nothing to release: if a ResourceSet closes this reader, later GetResourceSet calls can
        /// still read the table.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Empty for the same reason as Close; disposing the reader leaves the static table in
        /// place.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
