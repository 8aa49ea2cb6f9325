/*
 * Defines public compile-time constants: string values grouped by name prefix, integer codes, and
 * nested classes that group integer identifiers. The only logic is DialogIds.IsMessageFromServer,
 * which sorts dialog ids into the 100–105 block and everything else. Because every member is
 * const, its value is copied into each assembly that references it at compile time, so changing a
 * value here needs those assemblies rebuilt too.
 */
using System;

namespace Frontend.Helpers
{
    public static class Consts
    {
        /// <summary>
        /// Every string constant in this class has a value spelled as its name in upper case with
        /// underscores, with a few exceptions noted where they occur. Code that compares or looks
        /// up by the text itself must match these exact values.
        /// </summary>
        public const String FlagStartApplication = "FLAG_START_APPLICATION";
        public const String FlagRestartApplication = "FLAG_RESTART_APPLICATION";
        public const String FlagExitApplication = "FLAG_EXIT_APPLICATION";
        public const String ExitAppOnClosingActivity = "EXIT_APP_ON_CLOSING_ACTIVITY";

        public const String FlagWillShowLaterButtonOnPersonalInfo = "FLAG_WILL_SHOW_LATER_BUTTON_ON_PERSONAL_INFO";

        public const String SumInputActivityDot = "SUM_INPUT_ACTIVITY_DOT";
        public const String SumInputActivityText = "SUM_INPUT_ACTIVITY_TEXT";
        /// <summary>
        /// SumInputActivityCardId and CardId have the same value "CARD_ID", so anything stored
        /// under one can be read back under the other.
        /// </summary>
        public const String SumInputActivityCardId = "CARD_ID";

        /// <summary>
        /// Each RestoreAccountActivity constant's value keeps its full name prefix, so these values
        /// do not coincide with any other string constant here.
        /// </summary>
        public const String RestoreAccountActivityQuestionId = "RESTORE_ACCOUNT_ACTIVITY_QUESTION_ID";
        public const String RestoreAccountActivityText = "RESTORE_ACCOUNT_ACTIVITY_TEXT";
        public const String RestoreAccountActivityIsTechsupport = "RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT";
        public const String RestoreAccountActivityNotRememberButtonOption = "RESTORE_ACCOUNT_ACTIVITY_NOT_REMEMBER_BUTTON_OPTION";

        public const String PhoneConfirmationEnterPhoneActivityText = "PHONE_CONFIRMATION_ENTER_PHONE_ACTIVITY_TEXT";
        public const String CardId = "CARD_ID";
        public const String CouponType = "COUPON_TYPE";
        public const String NeedToShowQrcode = "NEED_TO_SHOW_QRCODE";
        public const String DigitalValidationCode = "DIGITAL_VALIDATION_CODE";


        /// <summary>
        /// Validation-screen values sit apart from the CardId and coupon values above, though the
        /// groups are read together only by their names.
        /// </summary>
        public const String TextToShowOnValidationScreen = "TEXT_TO_SHOW_ON_VALIDATION_SCREEN";
        public const String ValidationSum = "VALIDATION_SUM";
        public const String QrCode = "QR_CODE";

        public const String ValidationScreenTitleText = "VALIDATION_SCREEN_TITLE_TEXT";
        public const String ValidationScreenMainText = "VALIDATION_SCREEN_MAIN_TEXT";
        public const String ValidationType = "VALIDATION_TYPE";
        public const String MultibrandType = "MULTIBRAND_TYPE";


        /// <summary>
        /// Latitude and longitude are only value names here; the type of data stored under them is
        /// not fixed by this class.
        /// </summary>
        public const String OutletLatitude = "OUTLET_LATITUDE";
        public const String OutletLongitude = "OUTLET_LONGITUDE";

        public const String OutletName = "OUTLET_NAME";
        /// <summary>
        /// The spelling of OutletAdress and its value "OUTLET_ADRESS" match each other, so callers
        /// must use this exact spelling.
        /// </summary>
        public const String OutletAdress = "OUTLET_ADRESS";
        public const String OutletPhones = "OUTLET_PHONES";
        public const String OutletPhonesToShow = "OUTLET_PHONES_TO_SHOW";
        public const String OutletMetroStations = "OUTLET_METRO_STATIONS";
        public const String OutletOpeningHours = "OUTLET_OPENING_HOURS";

        public const String DeliveryCategoryId = "DELIVERY_CATEGORY_ID";
        public const String DeliveryMenuItemId = "DELIVERY_MENU_ITEM_ID";


        public const String LpImage = "LP_IMAGE";

        public const String HintType = "HINT_TYPE";
        /// <summary>
        /// HintViewBundle is one of the exceptions: its value is "FIRST_VIEW_HINT_Y", not a form of
        /// its own name, so searching for the value text will not find this constant's name.
        /// </summary>
        public const String HintViewBundle = "FIRST_VIEW_HINT_Y";

        public const String HintBonusAmount = "HINT_BONUS_AMOUNT";
        public const String HintPresentPrice = "HINT_PRESENT_PRICE";
        public const String HintPresentText = "HINT_PRESENT_TEXT";
        public const String HintPresentText2 = "HINT_PRESENT_TEXT2";
        public const String HintPresentId = "HINT_PRESENT_ID";

        /// <summary>
        /// Integer codes 100 to 113 are consecutive and unique among themselves, but 100 to 105
        /// also equal DialogIds.TEXT_PLAIN through TEXT_WITH_CARD, so a bare int cannot show which
        /// set it came from.
        /// </summary>
        public const int UpdateProgressBar = 100;
        public const int ShowDialog = 101;
        public const int UpdateScreen = 102;
        public const int UpdatePreviewImage = 103;
        public const int UpdateCouponScreen = 104;
        public const int DelayedMessageDialogFragment = 105;
        public const int DelayedComplexDialogFragment = 106;

        public const int UpdateCategoryPreviewImage = 107;
        public const int UpdateItemPreviewImage = 108;
        public const int UpdateItemImage = 109;

        public const int UpdateDeliveryCartScreen = 110;

        public const int ShowProgressCircle = 111;
        public const int RemoveProgressCircle = 112;
        
        public const int GooglePlayUserRecoverableError = 113;


        /// <summary>
        /// DialogFragmentAdditionalInfo's value contains an extra "_DIALOG" segment
        /// ("DIALOG_FRAGMENT_DIALOG_ADDITIONAL_INFO") that its name lacks.
        /// </summary>
        public const String DialogFragmentDialogId = "DIALOG_FRAGMENT_DIALOG_ID";
        public const String DialogFragmentDialogMessage = "DIALOG_FRAGMENT_DIALOG_MESSAGE";
        public const String DialogFragmentDialogMessageId = "DIALOG_FRAGMENT_DIALOG_MESSAGE_ID";
        public const String DialogFragmentDialogPositiveButton = "DIALOG_FRAGMENT_DIALOG_POSITIVE_BUTTON";
        public const String DialogFragmentDialogNeutralButton = "DIALOG_FRAGMENT_DIALOG_NEUTRAL_BUTTON";
        public const String DialogFragmentDialogNegativeButton = "DIALOG_FRAGMENT_DIALOG_NEGATIVE_BUTTON";
        public const String DialogFragmentAdditionalInfo = "DIALOG_FRAGMENT_DIALOG_ADDITIONAL_INFO";
        public const String ProgressDialogText = "PROGRESS_DIALOG_TEXT";
        public const String DialogFragmentRateElement = "DIALOG_FRAGMENT_RATE_ELEMENT";
        public const String DialogFragmentInputElement = "DIALOG_FRAGMENT_INPUT_ELEMENT";
        public const String DialogFragmentCheckBoxElement = "DIALOG_FRAGMENT_CHECKBOX_ELEMENT";
        public const String DialogFragmentPointsElement = "DIALOG_FRAGMENT_POINTS_ELEMENT";

        public const String SlideshowFragmentElementId = "SLIDESHOW_FRAGMENT_ELEMENT_ID";
        /// <summary>
        /// Tag numbers 0 to 3 are consecutive and reuse values also found in BitmapCacheType,
        /// NewDialogIds and DialogIds, so they are distinct only within this group.
        /// </summary>
        public const int TagForViewRefs = 0;
        public const int TagForCouponId = 1;
        public const int TagForQuestionId = 2;
        public const int TagForQuestionType = 3;


        /// <summary>
        /// Nested classes here are ordinary public classes that only carry constants; each constant
        /// is referenced through the class name, for example Consts.BitmapCacheType.Preview.
        /// </summary>
        public class BitmapCacheType
        {
            public const int Preview = 1;
            public const int Section = 2;
        }

        /// <summary>
        /// NewDialogIds run 1 to 12 with no gaps, which overlaps DialogIds values 1 and 3 to 12, so
        /// an id is meaningful only together with the group it was taken from.
        /// </summary>
        public class NewDialogIds
        {
            public const int OK_MESSAGE = 1;
            public const int OK_CANCEL_MESSAGE = 2;
            public const int ENTER_PROMOCODE_MESSAGE = 3;
            public const int LEAVE_FEEDBACK_AFTER_BC_MESSAGE = 4;
            public const int SELECTION_MESSAGE = 5;
            public const int ASK_TO_RATE_APP_MESSAGE = 6;
            public const int POINTS_ONLY_MESSAGE = 7;
            public const int SMS_DONATION_MESSAGE = 8;

            public const int MAKE_VK_POST = 9;
            public const int MAKE_FB_POST = 10;
            public const int MAKE_TW_POST = 11;
            public const int MAKE_OD_POST = 12;
        }

        /// <summary>
        /// DialogIds is not a contiguous range: 2 is unused, and the values jump to 40–46, 50,
        /// 60–61 and 100–105, leaving gaps free for new ids.
        /// </summary>
        public class DialogIds
        {
            public const int REGISTRATION_NO_NETWORK = 0;
            public const int NO_INTERNET = 1;
            public const int FORCE_UPDATE = 3;
            public const int POLITE_UPDATE = 4;
            public const int NEED_RESTART = 5;
            public const int FIRST_LAUNCH_EPIC_FUCKUP = 6;
            public const int EARLY_TO_USE_WELCOME_PRESENT = 7;
            public const int NOT_ENOUGH_POINTS = 8;
            public const int BEFORE_SHOW_PRESENT_QRCODE = 9;
            public const int WRONG_PRICE = 10;
            public const int ENDED_CODES_DIALOG = 11;
            public const int DEBUG_LOG_MEDIA_NOT_MOUNTED = 12;
            public const int DEBUG_LOG_UNEXPECTED_ERROR = 13;
            public const int BIRTHDAY_INPUT_DIALOG = 14;
            public const int INVITE_FRIEND_CLICKED = 15;
            public const int VK_APP_NOT_FOUND = 16;
            public const int NEED_RESTART_AFTER_WIPE = 17;
            public const int BEELINE_INTERNET = 18;
            public const int CHECK_CONNECTION_SETTINGS = 19;
            public const int FIRST_LAUNCH_SERVICE_UNAVAILABLE = 20;
            public const int PRESENT_VALIDATION_SCREEN_LEAVE = 21;
            public const int LEAVE_FEEDBACK = 22;
            public const int LEAVE_MARKET_FEEDBACK = 23;
            public const int REDEEM_REMOTE_PRESENT = 24;
            public const int REDEEM_REMOTE_PRESENT_SUCCESS = 25;
            public const int TEXT_ONLY = 26;

            /// <summary>
            /// 27 and 28 continue the sequence after TEXT_ONLY at 26; the next free value before
            /// the hint block is 34, since 32 and 33 follow below.
            /// </summary>
            public const int PROCEED_PAY_WITH_POINTS = 27;
            public const int PAY_WITH_POINTS_VALIDATION_SCREEN_LEAVE = 28;

            public const int PROMOCODE_ENTER_MESSAGE = 29;
            public const int PROMOCODE_WRONG_MESSAGE = 30;
            public const int PROMOCODE_ASK_MESSAGE = 31;

            public const int LOW_SPACE_MESSAGE = 32;
            public const int BEELINE_INTERNET_NOT_FIRST_LAUNCH = 33;

            /// <summary>
            /// Hint ids occupy their own block from 40 to 46, separate from the general dialogs
            /// below 34.
            /// </summary>
            public const int HINT_BONUSCARD_MAINSCREEN = 40;
            public const int HINT_FIRST_PRESENT_MAINSCREEN = 41;
            public const int HINT_BONUSCARD_SUM_SCREEN = 42;
            public const int HINT_EXIT_PRESENT_VALIDATION_SCREEN = 43;
            public const int HINT_POINTS_PRESENT_SCREEN = 44;
            public const int HINT_GET_PRESENT_SCREEN = 45;
            public const int HINT_BURGER_KING_MAIN_SCREEN = 46;

            public const int WEB_VIEW = 50;

            public const int SELECT_LANGUAGE = 60;
            public const int SELECT_CITY = 61;

            /// <summary>
            /// These six ids, 100 to 105, are exactly the set that IsMessageFromServer accepts;
            /// adding a seventh here without a matching case would leave it classified as false.
            /// </summary>
            public const int TEXT_PLAIN = 100;
            public const int TEXT_WITH_POINTS = 101;
            public const int POINTS_ONLY = 102;
            public const int TEXT_WITH_PHONE = 103;
            public const int TEXT_WITH_URL = 104;
            public const int TEXT_WITH_CARD = 105;

            /// <summary>
            /// Returns true only for TEXT_PLAIN, TEXT_WITH_POINTS, POINTS_ONLY, TEXT_WITH_PHONE,
            /// TEXT_WITH_URL and TEXT_WITH_CARD. For example 103 returns true, while TEXT_ONLY at
            /// 26 and any unknown value such as 106 or -1 fall to default and return false.
            /// </summary>
            public static bool IsMessageFromServer(int dialogId)
            {
                switch(dialogId)
                {
                    case TEXT_PLAIN:
                    case TEXT_WITH_POINTS:
                    case POINTS_ONLY:
                    case TEXT_WITH_PHONE:
                    case TEXT_WITH_URL:
                    case TEXT_WITH_CARD:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Validation card types run 1 to 6 with no zero, so a default int of 0 matches none of
        /// them.
        /// </summary>
        public class ValidationCardType
        {
            public const int BONUS_CARD = 1;
            public const int DISCOUNT_CARD = 2;
            public const int PRESENT = 3;
            public const int PAY_WITH_POINTS = 4;
            public const int SHOW_QR_CODE_CARD = 5;
            public const int SHOW_MARKET_QR_CODE = 6;
        }
        /// <summary>
        /// The enum has no explicit values, so ImageView is 0, BackgroundImage is 1 and QRcode is
        /// 2; inserting a member before the end shifts the numbers of those after it.
        /// </summary>
        public enum ImageTypesToLoad
        {
            ImageView,
            BackgroundImage,
            QRcode
        }
        public const String WillShowButtonOnWelcomeScreen = "WILL_SHOW_BUTTON_ON_WELCOME_SCREEN";
        public const String ApplicationScreenType = "APPLICATION_SCREEN_TYPE";

        public const String MessageText = "MESSAGE_TEXT";
        public const String PositiveButton = "POSITIVE_BUTTON";
        public const String NeutralButton = "NEUTRAL_BUTTON";
        public const String NegativeButton = "NEGATIVE_BUTTON";
        /// <summary>
        /// DialogId is another exception: its value is "DIALOG_ID_BUTTON", which differs from its
        /// name and from DialogFragmentDialogId's value "DIALOG_FRAGMENT_DIALOG_ID".
        /// </summary>
        public const String DialogId = "DIALOG_ID_BUTTON";
        public const String MessageAdditionalInfo = "MESSAGE_ADDITIONAL_INFO";
        public const String MessageUrl = "MESSAGE_URL";
        public const String MessagePhone = "MESSAGE_PHONE";
        public const String MessagePoints = "MESSAGE_POINTS";
        public const String MessagePointsWord = "MESSAGE_POINTS_WORD";
        public const String MessageCardId = "MESSAGE_CARD_ID";
        public const String MessageAmount = "MESSAGE_AMOUNT";
        public const String MessageId = "MESSAGE_ID";
        public const String MessageMultiplier = "MESSAGE_MULTIPLIER";

        /// <summary>
        /// Date and time parts each have a value of their own, so year, month, day, hour and minute
        /// are stored and read separately.
        /// </summary>
        public const String DateDialogYear = "DATE_DIALOG_YEAR";
        public const String DateDialogMonth = "DATE_DIALOG_MONTH";
        public const String DateDialogDay = "DATE_DIALOG_DAY";

        public const String TimeDialogHour = "TIME_DIALOG_HOUR";
        public const String TimeDialogMinute = "TIME_DIALOG_MINUTE";
        /// <summary>
        /// These element values share the "MESSAGE_" prefix with the message group above, not the
        /// "DIALOG_FRAGMENT_" prefix of the similar names earlier, so the two sets never coincide.
        /// </summary>
        public const String MessageRateBarElement = "MESSAGE_RATE_BAR_ELEMENT";
        public const String MessageEditTextElement = "MESSAGE_EDIT_TEXT_ELEMENT";
        public const String MessageCheckboxElementText = "MESSAGE_CHECKBOX_ELEMENT_TEXT";
        public const String MessagePointsElement = "MESSAGE_POINTS_ELEMENT";

        public const String SocialPostUrl = "SOCIAL_POST_URL";
        public const String SocialPostMessage = "SOCIAL_POST_MESSAGE";
        /// <summary>
        /// The name SocialPosGroupId lacks a "t", but its value is "SOCIAL_POST_GROUP_ID"; code
        /// must refer to the name as written.
        /// </summary>
        public const String SocialPosGroupId = "SOCIAL_POST_GROUP_ID";
    }
}
