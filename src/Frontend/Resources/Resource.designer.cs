namespace Frontend
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int apptheme_edit_text_holo_dark = 0x7f020000;
            public const int editext_red_border = 0x7f020001;
            public const int hint_background_rectangle = 0x7f020002;
            public const int hint_gift = 0x7f020003;
            public const int hint_gift_coin = 0x7f020004;
            public const int hint_hand_figure = 0x7f020005;
            public const int hint_hand_qr = 0x7f020006;
            public const int hint_talk = 0x7f020007;
            public const int ic_invite_friend_fb = 0x7f020008;
            public const int ic_invite_friend_odn = 0x7f020009;
            public const int ic_invite_friend_twitter = 0x7f02000a;
            public const int ic_invite_friend_vk = 0x7f02000b;
            public const int notification = 0x7f02000c;
            public const int rounded_white_container = 0x7f02000d;
            public const int slide_show_4_en = 0x7f02000e;
            public const int slide_show_5_ru = 0x7f02000f;
            public const int slide_show_6_en = 0x7f020010;
            public const int slide_show_start_femina_v1 = 0x7f020011;
            public const int slide_show_start_oldrecord_v1 = 0x7f020012;
            public const int slide_show_start_planeta_v1 = 0x7f020013;
        }

        public partial class Layout
        {
            public const int DebugActivity = 0x7f030000;
            public const int DeliveryCart = 0x7f030001;
            public const int DeliveryCartItem = 0x7f030002;
            public const int DeliveryMenu = 0x7f030003;
            public const int Delivery_Item = 0x7f030004;
            public const int FormActivity = 0x7f030005;
            public const int FormCheckoutItem = 0x7f030006;
            public const int HintFragmentLayout = 0x7f030007;
            public const int HintFragmentLayoutPresentPoints = 0x7f030008;
            public const int InfoScreen = 0x7f030009;
            public const int InviteFriend = 0x7f03000a;
            public const int IxteNixInviteFriendDescription = 0x7f03000b;
            public const int IxteNixMainScreenHint = 0x7f03000c;
            public const int MainScreen = 0x7f03000d;
            public const int MapWithMarkers = 0x7f03000e;
            public const int MenuCategoriesGridItem = 0x7f03000f;
            public const int MenuCategory = 0x7f030010;
            public const int MenuCategoryItem = 0x7f030011;
            public const int MultiBrandList = 0x7f030012;
            public const int ShowCoupon = 0x7f030013;
            public const int SplashScreen = 0x7f030014;
            public const int SumInputView = 0x7f030015;
            public const int SuperpointsMessageLayout = 0x7f030016;
            public const int ValidationScreen = 0x7f030017;
            public const int ValidationScreenLayout = 0x7f030018;
            public const int Web_view_dialog_fragment = 0x7f030019;
            public const int checkbox_visual = 0x7f03001a;
            public const int custom_invite_friend_dialog = 0x7f03001b;
            public const int custom_message_alert_dialog = 0x7f03001c;
            public const int edittext_visual = 0x7f03001d;
            public const int expandablelistview_section_item = 0x7f03001e;
            public const int info_view_marker = 0x7f03001f;
            public const int outlet_info_activity = 0x7f030020;
            public const int phone_confirmation_screen = 0x7f030021;
            public const int preview_list_card = 0x7f030022;
            public const int ratingbar_visual = 0x7f030023;
            public const int restore_account_activity = 0x7f030024;
            public const int show_qr_code_activity = 0x7f030025;
            public const int slideshow_activity = 0x7f030026;
            public const int text_cell = 0x7f030027;
            public const int textviews_visual = 0x7f030028;
        }

        public partial class Animation
        {
            public const int ph_blink_tb = 0x7f040000;
        }

        public partial class Id
        {
            public const int CloseButton = 0x7f050000;
            public const int Coupon_Short_Description = 0x7f050001;
            public const int Coupon_Short_Text = 0x7f050002;
            public const int Coupon_String_Title = 0x7f050003;
            public const int HintButtonNext = 0x7f050004;
            public const int HintButtonNextText = 0x7f050005;
            public const int HintFragmentImageViewBackground = 0x7f050006;
            public const int HintFragmentImageViewLastPage = 0x7f050007;
            public const int HintFragmentImageViewText1 = 0x7f050008;
            public const int HintFragmentImageViewText2 = 0x7f050009;
            public const int HintFragmentImageViewText3 = 0x7f05000a;
            public const int HintFragmentPresentPointsImageViewSemiCoveringBackground = 0x7f05000b;
            public const int HintFragmentPresentPointsLinearLayoutPresentNumberDouble = 0x7f05000c;
            public const int HintFragmentPresentPointsLinearLayoutPresentNumberOnce = 0x7f05000d;
            public const int HintFragmentPresentPointsLinearLayoutPresentPrice = 0x7f05000e;
            public const int HintFragmentPresentPointsTextViewHelperTextFirst = 0x7f05000f;
            public const int HintFragmentPresentPointsTextViewHelperTextSecond = 0x7f050010;
            public const int HintFragmentPresentPointsTextViewPresentNumberOnce = 0x7f050011;
            public const int HintFragmentPresentPointsTextViewPresentPrice = 0x7f050012;
            public const int HintFragmentTextViewText1 = 0x7f050013;
            public const int HintFragmentTextViewText2 = 0x7f050014;
            public const int HintFragmentTextViewText3 = 0x7f050015;
            public const int HintFragmentViewGroupHeader = 0x7f050016;
            public const int HintFragmentViewGroupText1 = 0x7f050017;
            public const int HintFragmentViewGroupText2 = 0x7f050018;
            public const int HintFragmentViewGroupText3 = 0x7f050019;
            public const int HintImageViewSideText1 = 0x7f05001a;
            public const int HintImageViewSideText2 = 0x7f05001b;
            public const int HintTextViewPressToContinue = 0x7f05001c;
            public const int HintTextViewSideText1 = 0x7f05001d;
            public const int HintTextViewSideText2 = 0x7f05001e;
            public const int HintTextViewText = 0x7f05001f;
            public const int ProgressBar1 = 0x7f050020;
            public const int ShowCouponSecontScreen = 0x7f050021;
            public const int ShowCoupon_PresentAmount = 0x7f050022;
            public const int ShowCoupon_PresentAmount_Text = 0x7f050023;
            public const int SmallBarText = 0x7f050024;
            public const int SmallNavigation = 0x7f050025;
            public const int SumInput_Activity_HeaderText = 0x7f050026;
            public const int TextHeader = 0x7f050027;
            public const int TopShadowLine = 0x7f050028;
            public const int ViewHolderId = 0x7f050029;
            public const int answerInput = 0x7f05002a;
            public const int answerLabel = 0x7f05002b;
            public const int answerSpinner = 0x7f05002c;
            public const int answerToggle = 0x7f05002d;
            public const int applyFormButton = 0x7f05002e;
            public const int buttonChangeCity = 0x7f05002f;
            public const int buttonChangeLanguage = 0x7f050030;
            public const int buttonRecoverPoitns = 0x7f050031;
            public const int cartBar = 0x7f050032;
            public const int cartBarText = 0x7f050033;
            public const int cartItemCount = 0x7f050034;
            public const int cartItemPrice = 0x7f050035;
            public const int cartItemTitle = 0x7f050036;
            public const int cartList = 0x7f050037;
            public const int categoryHeader = 0x7f050038;
            public const int categoryTitle = 0x7f050039;
            public const int changePersonalInfo = 0x7f05003a;
            public const int check_box = 0x7f05003b;
            public const int check_box_text = 0x7f05003c;
            public const int debugActivityChangePersistenceFieldsButton = 0x7f05003d;
            public const int debugActivityClearCacheButton = 0x7f05003e;
            public const int debugActivityPartnerIdInput = 0x7f05003f;
            public const int debugActivityPerformSyncButton = 0x7f050040;
            public const int debugActivitySendLogButton = 0x7f050041;
            public const int debugActivityServerUrlTextView = 0x7f050042;
            public const int debugActivityUseAlphaTestServerRadioButton = 0x7f050043;
            public const int debugActivityUseAutotestServerRadioButton = 0x7f050044;
            public const int debugActivityUseReleaseServerRadioButton = 0x7f050045;
            public const int debugActivityUseTestServerRadioButton = 0x7f050046;
            public const int debugActivityUseZukovServerRadioButton = 0x7f050047;
            public const int deliveryItemAddToCart = 0x7f050048;
            public const int deliveryItemCount = 0x7f050049;
            public const int deliveryItemCountInCart = 0x7f05004a;
            public const int deliveryItemDecrease = 0x7f05004b;
            public const int deliveryItemDeliveryAddToCartContainer = 0x7f05004c;
            public const int deliveryItemDeliveryControls = 0x7f05004d;
            public const int deliveryItemDescription = 0x7f05004e;
            public const int deliveryItemImage = 0x7f05004f;
            public const int deliveryItemIncrease = 0x7f050050;
            public const int deliveryItemPriceCoin = 0x7f050051;
            public const int deliveryItemPriceContainer = 0x7f050052;
            public const int deliveryItemPriceCurrency = 0x7f050053;
            public const int deliveryItemTitle = 0x7f050054;
            public const int exp_ls_exp_img = 0x7f050055;
            public const int imageview = 0x7f050056;
            public const int imgView = 0x7f050057;
            public const int img_share_friends = 0x7f050058;
            public const int infoScreenDevelopmentButton = 0x7f050059;
            public const int infoScreenRecoverPointsText = 0x7f05005a;
            public const int infoScreenRecoverPointsTitle = 0x7f05005b;
            public const int infoScreenTextAboutAppAlternative = 0x7f05005c;
            public const int infoScreenTextAboutAppTitle = 0x7f05005d;
            public const int infoScreenTextAboutAppWebView = 0x7f05005e;
            public const int infoScreenTextAboutPartnerAlternative = 0x7f05005f;
            public const int infoScreenTextAboutPartnerTitle = 0x7f050060;
            public const int infoScreenTextAboutPartnerWebview = 0x7f050061;
            public const int infoScreenTextCopyrightTitle = 0x7f050062;
            public const int infoScreenTextTechSupport = 0x7f050063;
            public const int infoScreenTextTechSupportTitle = 0x7f050064;
            public const int infoScreenTextVersion = 0x7f050065;
            public const int infoScreenTextVersionTitle = 0x7f050066;
            public const int infoScreenTextYourId = 0x7f050067;
            public const int infoScreenTextYourIdTitle = 0x7f050068;
            public const int inviteFriendFacebookButton = 0x7f050069;
            public const int inviteFriendImage = 0x7f05006a;
            public const int inviteFriendOdnoklassnikiButton = 0x7f05006b;
            public const int inviteFriendQrCodeButton = 0x7f05006c;
            public const int inviteFriendQrImage = 0x7f05006d;
            public const int inviteFriendText = 0x7f05006e;
            public const int inviteFriendTwitterButton = 0x7f05006f;
            public const int inviteFriendVkontakteButton = 0x7f050070;
            public const int ixteNixDescriptionImage = 0x7f050071;
            public const int ixteNixDescriptionText = 0x7f050072;
            public const int ixteNixHintPressToContinue = 0x7f050073;
            public const int keypad_0 = 0x7f050074;
            public const int keypad_1 = 0x7f050075;
            public const int keypad_2 = 0x7f050076;
            public const int keypad_3 = 0x7f050077;
            public const int keypad_4 = 0x7f050078;
            public const int keypad_5 = 0x7f050079;
            public const int keypad_6 = 0x7f05007a;
            public const int keypad_7 = 0x7f05007b;
            public const int keypad_8 = 0x7f05007c;
            public const int keypad_9 = 0x7f05007d;
            public const int keypad_backspace = 0x7f05007e;
            public const int keypad_dot = 0x7f05007f;
            public const int launch_coupon_checkbox = 0x7f050080;
            public const int linear_layout = 0x7f050081;
            public const int list_main = 0x7f050082;
            public const int mainPreviewText = 0x7f050083;
            public const int mainScreenInfoButton = 0x7f050084;
            public const int mainScreenList = 0x7f050085;
            public const int mainScreenMenuButton = 0x7f0500de;
            public const int mainScreenPoints = 0x7f050086;
            public const int mapWithMarkersMap = 0x7f050087;
            public const int map_info_label = 0x7f050088;
            public const int menuCategoryGridView = 0x7f050089;
            public const int menuGridView = 0x7f05008a;
            public const int menuHeader = 0x7f05008b;
            public const int menuTitle = 0x7f05008c;
            public const int messageDialogContainer = 0x7f05008d;
            public const int message_input = 0x7f05008e;
            public const int message_rate = 0x7f05008f;
            public const int message_text = 0x7f050090;
            public const int multiBrandList = 0x7f050091;
            public const int multiBrandListTitle = 0x7f050092;
            public const int navigationButtonsContainer = 0x7f050093;
            public const int navigationLeftButton = 0x7f050094;
            public const int navigationRightButton = 0x7f050095;
            public const int offer_webview = 0x7f050096;
            public const int orderCounter = 0x7f050097;
            public const int org_info_image = 0x7f050098;
            public const int outlet_info_screen__address_row = 0x7f050099;
            public const int outlet_info_screen__address_textview = 0x7f05009a;
            public const int outlet_info_screen__address_textview_header = 0x7f05009b;
            public const int outlet_info_screen__metro_station_row = 0x7f05009c;
            public const int outlet_info_screen__metro_station_textview = 0x7f05009d;
            public const int outlet_info_screen__metro_station_textview_header = 0x7f05009e;
            public const int outlet_info_screen__name_textview = 0x7f05009f;
            public const int outlet_info_screen__opening_hours_row = 0x7f0500a0;
            public const int outlet_info_screen__opening_hours_textview = 0x7f0500a1;
            public const int outlet_info_screen__opening_hours_textview_header = 0x7f0500a2;
            public const int outlet_info_screen__phone_row = 0x7f0500a3;
            public const int outlet_info_screen__phone_textview = 0x7f0500a4;
            public const int outlet_info_screen__phone_textview_header = 0x7f0500a5;
            public const int phone_confirmation_screen__code_edittext = 0x7f0500a6;
            public const int phone_confirmation_screen__continue_button = 0x7f0500a7;
            public const int phone_confirmation_screen__error_detaling_textview = 0x7f0500a8;
            public const int phone_confirmation_screen__get_code_button = 0x7f0500a9;
            public const int phone_confirmation_screen__header = 0x7f0500aa;
            public const int phone_confirmation_screen__phone_edittext = 0x7f0500ab;
            public const int phone_confirmation_screen__techsupport_button = 0x7f0500ac;
            public const int preview_bottom_icon = 0x7f0500ad;
            public const int preview_bottom_layout = 0x7f0500ae;
            public const int preview_bottom_text = 0x7f0500af;
            public const int preview_image = 0x7f0500b0;
            public const int preview_top_text = 0x7f0500b1;
            public const int priceBack = 0x7f0500b2;
            public const int priceInfoDelivery = 0x7f0500b3;
            public const int priceTextView = 0x7f0500b4;
            public const int progress_bar = 0x7f0500b5;
            public const int pushUnsubscribeCheckbox = 0x7f0500b6;
            public const int pushUnsubscribeContainer = 0x7f0500b7;
            public const int pushUnsubscribeHeader = 0x7f0500b8;
            public const int qrImageView = 0x7f0500b9;
            public const int questionsContainer = 0x7f0500ba;
            public const int restore_account_activity__not_remember_button = 0x7f0500bb;
            public const int restore_account_activity__ok_button = 0x7f0500bc;
            public const int restore_account_activity__personal_info_content = 0x7f0500bd;
            public const int restore_account_activity__personal_info_header = 0x7f0500be;
            public const int share_message_text = 0x7f0500bf;
            public const int show_qr_code_activity__fragment_container = 0x7f0500c0;
            public const int singleButton = 0x7f0500c1;
            public const int singleButtonContainer = 0x7f0500c2;
            public const int slideshow_activity__indicator = 0x7f0500c3;
            public const int slideshow_activity__pager = 0x7f0500c4;
            public const int success_screen_ok_button = 0x7f0500c5;
            public const int success_text_your_points_text_value = 0x7f0500c6;
            public const int tag = 0x7f0500c7;
            public const int tag2 = 0x7f0500c8;
            public const int textStyleBottom = 0x7f0500c9;
            public const int textView1 = 0x7f0500ca;
            public const int text_cell__edit_text_edit_text = 0x7f0500cb;
            public const int text_cell__label_spinner = 0x7f0500cc;
            public const int text_cell__label_textView = 0x7f0500cd;
            public const int text_sum = 0x7f0500ce;
            public const int validationScreenHeaderText = 0x7f0500cf;
            public const int validationScreenMainText = 0x7f0500d0;
            public const int validation_screen_card_image = 0x7f0500d1;
            public const int validation_screen_digital_validation_code = 0x7f0500d2;
            public const int validation_screen_digital_validation_title = 0x7f0500d3;
            public const int validation_screen_qrcode = 0x7f0500d4;
            public const int validation_screen_qrcode_layout = 0x7f0500d5;
            public const int validation_screen_under_qr_text = 0x7f0500d6;
            public const int validaton_activity_under_qr_title_text = 0x7f0500d7;
            public const int validaton_screen_panel = 0x7f0500d8;
            public const int validaton_screen_under_qr_main_text = 0x7f0500d9;
            public const int viewTagQuestionId = 0x7f0500da;
            public const int viewTagQuestionType = 0x7f0500db;
            public const int webView = 0x7f0500dc;
            public const int winpoints_message_text1 = 0x7f0500dd;
        }

        public partial class Color
        {
            public const int dark_text = 0x7f060000;
            public const int done_screen_background_color = 0x7f060001;
            public const int orange = 0x7f060002;
            public const int shadow = 0x7f060003;
            public const int text_color = 0x7f060004;
        }

        public partial class Dimension
        {
            public const int category_icon_height = 0x7f070000;
            public const int category_icon_width = 0x7f070001;
            public const int category_item_padding = 0x7f070002;
            public const int full_size_icon_height = 0x7f070003;
            public const int full_size_icon_width = 0x7f070004;
            public const int item_icon_height = 0x7f070005;
            public const int item_icon_width = 0x7f070006;
            public const int navbar_height_android = 0x7f070007;
            public const int text_size_uber_small = 0x7f070008;
        }

        public partial class Style
        {
            public const int Theme_LP = 0x7f090000;
        }
    }
}
