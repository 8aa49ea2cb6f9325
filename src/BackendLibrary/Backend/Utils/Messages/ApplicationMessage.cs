/*
 * Builds the application's modal dialogs and queues them with Engine.MessageCenter. Each static
 * factory fills one ApplicationMessage with a MessageLogicType, a localized text, button labels
 * and button handlers, and passes it to AddMessage. The handlers run later, when the user presses
 * a button, and they pass the choice on to LpBackend.Instance, its Frontend, or the Engine model
 * and save scheduler. Dialogs that need the user's input (a text field, checkbox, star rating or
 * list choice) get their positive or negative callback set after construction. That callback reads
 * the input back through the message's FrontendMessage.
 */
using System.Collections.Generic;
using BackendLibrary.Backend;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using DeliveryType = BackendLibrary.Backend.ModelFolder.Menu.MenuType;
using BackendLibrary.Utils.i18n;
using System;
using System.Linq;

namespace BackendLibrary.Backend.Utils.Messages {
    public partial class ApplicationMessage : Message
    {
        public readonly string DoNotDisturbText;
        public readonly string BeelineUri;
        public readonly Present PresentToRedeem;
        public readonly Present PresentToLeaveValidationScreen;
        readonly List<Language> Languages;
        readonly List<City> Cities;
        public readonly List<string> SelectionList;
        public readonly UpdateInfo UpdateInfo;
        /// <summary>
        /// Read back by the SMS donation callback, so the send request carries the same card whose
        /// payment details and button text the dialog shows.
        /// </summary>
        public readonly PayBySmsCard PayBySmsCard;
        public readonly List<string> DeliveryOptions;

        /// <summary>
        /// Shows an informational dialog with a single OK button whose handler does nothing, so
        /// closing it triggers no backend action.
        /// </summary>
        public static void CreateAllValidationCodesFailedUpMessage(string text)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.AllValidationCodesFailedUp,
                    text,
                    I18N.OK,
                    delegate
                    {
                    },
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    ));
        }

        /// <summary>
        /// Offers to enter a promo code. The positive button asks the backend to continue into
        /// promo code entry, and the caller decides what declining does through
        /// negativeButtonClick.
        /// </summary>
        public static void CreateAskPromoCodeMessage(string text, NegativeButtonClick negativeButtonClick)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.AskForPromoCode,
                    text,
                    I18N.ENTER_PROMO_CODE,
                    delegate
                    {
                        // Resolved through LpBackend.Instance when the button is pressed, not when
                        // the dialog is created.
                        LpBackend.Instance.OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage();
                    },
                    negativeButtonClick,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.NO_PROMO_CODE,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Both button handlers come from the caller. This factory only fixes the message type and
        /// the three localized strings for the install prompt.
        /// </summary>
        public static void CreateAskAboutNativeAppAndroidMessage(
            PositiveButtonClick positiveButtonClick,
            NegativeButtonClick negativeButtonClick)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.AskAboutNativeAppAndroid,
                    I18N.NATIVE_APP_RECOMMENDED_ANDROID,
                    I18N.NATIVE_APP_INSTALL_ANDROID,
                    positiveButtonClick,
                    negativeButtonClick,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.NATIVE_APP_NOT_INSTALL_ANDROID,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Asks the user to rate the app. Agree is reported straight away, while the negative
        /// button reports Refuse or Later depending on the dialog's checkbox.
        /// </summary>
        public static void CreateAskToRateAppOnMarketMessage()
        {
            // If building or queuing fails, the catch below clears the message center's showing
            // flag and swallows the exception.
            try
            {
                // The negative handler given here is only an empty placeholder and is replaced
                // below. A lambda inside this initializer cannot refer to the local variable being
                // assigned, and the real handler needs that variable.
                ApplicationMessage message = new ApplicationMessage(
                    MessageLogicType.AskToRateApplicationOnMarket,
                    I18N.PLEASE_LEAVE_COMMENT_IN_APP_STORE,
                    I18N.LEAVE_COMMENT_IN_APP_STORE,
                    delegate
                    {
                        LpBackend.Instance.OnAskToRateAppOnMarketMessageboxButtonPressed(
                            RateAppOnMarketAnswerType.Agree);
                    },
                    delegate
                    {
                    },
                    null,
                    null,
                    null,
                    null,
                    I18N.DONT_ASK_ME_AGAIN,
                    null,
                    null,
                    I18N.LATER,
                    null,
                    null,
                    null,
                    null
                );

                // Captures the local message, so when the handler runs it sees the FrontendMessage
                // attached to this very instance.
                message.NegativeButtonCallback = delegate
                {
                    // The cast is null-checked here. If the frontend message has no checkbox, the
                    // answer falls back to Later instead of failing.
                    IMessageWithCheckBox messageWithCheckBox = message.FrontendMessage as IMessageWithCheckBox;
                    // A ticked checkbox (the "don't ask me again" label) maps to Refuse, and an
                    // unticked one maps to Later.
                    var answerType = (messageWithCheckBox != null && messageWithCheckBox.GetCheckBoxState())
                        ? RateAppOnMarketAnswerType.Refuse
                        : RateAppOnMarketAnswerType.Later;

                    LpBackend.Instance.OnAskToRateAppOnMarketMessageboxButtonPressed(answerType);
                };

                // Queued only after the negative handler has been replaced, so the dialog can
                // never show with the placeholder.
                Engine.MessageCenter.AddMessage(message);
            }
            catch(Exception)
            {
                // Any exception from building or queuing ends here. The flag is cleared so the
                // message center is not left marked as showing a dialog that was never added.
                Engine.MessageCenter.IsMessageShowing = false;
            }
        }

        /// <summary>
        /// First-launch variant of the cafe Wi-Fi prompt. OK opens the network test page, and the
        /// negative button exits the application.
        /// </summary>
        public static void CreateCafeWiFiInternetAtFirstLaunchMessage(string text)
        {
            // The partner id is appended when the dialog is created. Pressing OK later opens this
            // fixed string even if PartnerId has changed in the meantime.
            string networkTestUrl = "http://internet-check.example/internetTest?partnerId=" + LpBackend.Instance.PartnerId;

            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.CafeWiFiInternetFirstLaunch,
                    text,
                    I18N.OK,
                    delegate
                    {
                        // The second argument true is passed through to the frontend's OpenUrl,
                        // unchanged from the not-first-launch variant.
                        LpBackend.Instance.Frontend.OpenUrl(networkTestUrl, true);
                    },
                    LpBackend.Instance.Frontend.ExitApplication,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.EXIT,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Same network test page as the first-launch variant, but here the negative button is
        /// Cancel with an empty handler, so the app keeps running.
        /// </summary>
        public static void CreateCafeWiFiInternetNotAtFirstLaunchMessage(string text)
        {
            string networkTestUrl = "http://internet-check.example/internetTest?partnerId=" + LpBackend.Instance.PartnerId;

            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.CafeWiFiInternetNotFirstLaunch,
                    text,
                    I18N.OK,
                    delegate
                    {
                        LpBackend.Instance.Frontend.OpenUrl(networkTestUrl, true);
                    },
                    delegate
                    {
                        // DO NOTHING
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// The handlers are method groups. LpBackend.Instance.Frontend is evaluated here, so both
        /// buttons stay bound to the frontend instance that existed at creation time.
        /// </summary>
        public static void CreateCheckConnectionSettingsAtFirstLaunchMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.CheckConnectionSettingsFirstLaunch,
                    I18N.CHECK_WIFI_CONNECTION,
                    I18N.OK,
                    LpBackend.Instance.Frontend.OpenCheckConnectionSettings,
                    LpBackend.Instance.Frontend.ExitApplication,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.EXIT,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Differs from the first-launch version only in its message type and its negative side:
        /// Cancel with a no-op instead of Exit with ExitApplication.
        /// </summary>
        public static void CreateCheckConnectionSettingsNotAtFirstLaunchMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.CheckConnectionSettings,
                    I18N.CHECK_WIFI_CONNECTION,
                    I18N.OK,
                    LpBackend.Instance.Frontend.OpenCheckConnectionSettings,
                    delegate
                    {
                        // Do nothing.
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Asks the user to type a promo code, with button labels supplied by the caller. OK
        /// submits the typed text, and Cancel turns promo code prompts off for good.
        /// </summary>
        public static void CreateEnterPromoCodeMessage(string text, string okButtonText, string cancelButtonText)
        {
            // The positive handler is an empty placeholder, replaced below once message exists so
            // that the handler can read its text field.
            ApplicationMessage message = new ApplicationMessage(
                MessageLogicType.EnterPromoCode,
                text,
                okButtonText,
                delegate
                {
                },
                delegate
                {
                    // The opt-out is written both to Engine and to the persisted Model. The save
                    // is then requested at once, so the choice survives a restart.
                    Engine.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.Model.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.ScheduleSaveModelImmediately();
                    // Runs after the flags are set, so backend code reacting to the cancel already
                    // sees the opt-out.
                    LpBackend.Instance.OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox();
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                cancelButtonText,
                null,
                null,
                null,
                null
            );

            message.PositiveButtonCallback = delegate
            {
                // Reads the text field through FrontendMessage when OK is pressed and hands the
                // raw string to the backend for checking.
                LpBackend.Instance.OnClickedOkButtonOnPromoCodeEnteringMessagebox((message.FrontendMessage as IMessageWithTextField).GetTextFieldAnswer());
            };

            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Builds the SMS donation dialog entirely from the card. Its payment details become the
        /// body text, its payment button text the positive label, and the card itself is stored on
        /// the message.
        /// </summary>
        public static void CreateSmsDonationMessage(PayBySmsCard payBySmsCard)
        {
            ApplicationMessage message = new ApplicationMessage(
                MessageLogicType.DonationMessage,
                payBySmsCard.SmsPaymentDetails,
                payBySmsCard.PaymentButtonText,
                delegate
                {
                },
                delegate
                {
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                I18N.CANCEL,
                null,
                payBySmsCard,
                null,
                null
            );

            // Sends both the text field answer and message.PayBySmsCard, the card that was stored
            // on this message, to the backend.
            message.PositiveButtonCallback = delegate
            {
                LpBackend.Instance.OnClickedSendDonationSms(
                    (message.FrontendMessage as IMessageWithTextField).GetTextFieldAnswer(),
                    message.PayBySmsCard
                    );
            };

            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Asks for feedback after a bonus card validation. Both buttons clear
        /// NeedToAskFeedbackAfterBonuscardValidation, schedule a save and return to the main
        /// screen, so the prompt is not repeated.
        /// </summary>
        public static void CreateLeaveFeedbackAfterBonusCardValidationMessage(string text)
        {
            ApplicationMessage message = new ApplicationMessage(
                MessageLogicType.LeaveFeedbackAfterBonusCardValidation,
                text,
                I18N.RATE,
                delegate
                {
                },
                delegate
                {
                    // Declining clears the flag without sending anything, then saves and shows the
                    // main screen.
                    Engine.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
                    Engine.ScheduleSaveModelImmediately();
                    LpBackend.Instance.Frontend.ShowMainScreen();
                },
                null,
                null,
                null,
                I18N.YOU_CAN_LEAVE_COMMENT_HERE,
                null,
                null,
                null,
                I18N.NOT_NOW,
                null,
                null,
                null,
                null
            );

            // Set after construction because it must read the text field and star rating from this
            // message's FrontendMessage.
            message.PositiveButtonCallback = delegate
            {
                // The flag is cleared before the submit call, so the prompt stays dismissed
                // whatever the submission does.
                Engine.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
                string textFromField = (message.FrontendMessage as IMessageWithStarsAndTextField).GetTextFieldAnswer();
                int rating = (message.FrontendMessage as IMessageWithStarsAndTextField).GetRatingNumber();
                // The feedback is always sent with FeedbackType.Default, together with the typed
                // text and the selected rating.
                LpBackend.Instance.OnClickedSubmitButtonOnFeedbackMessagebox(textFromField, rating, FeedbackType.Default);
                LpBackend.Instance.Frontend.ShowMainScreen();
                // The save comes last and stores the cleared flag, which is already set in memory.
                Engine.ScheduleSaveModelImmediately();
            };

            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Handles leaving the validation screen of the present with this id. Ids that don't
        /// resolve to a Present do nothing.
        /// </summary>
        public static void CreateLeavePresentValidationMessage(int presentId)
        {
            // GetCard may return a card of any type, so the type test below decides whether to go
            // on.
            Card card = Engine.Model.GetCard(presentId);

            // The is-test is false for null as well, so an unknown id returns here without
            // touching the menu.
            if (!(card is Present)) { return; }

            var present = (Present) card;

            // A present that came from the menu loses its menu item, and a menu sync is queued.
            // This happens before, and regardless of, the confirmation dialog below.
            if (present.IsCardFromMenu())
            {
                MenuCard menuCard2Remove = Engine.Model.Menu.FindMenuItemById(presentId);
                Engine.Model.Menu.RemoveMenuItem(menuCard2Remove);
                // The menu task is scheduled immediately rather than run inline. It receives false
                // as its argument.
                Engine.ScheduleTaskImmediately(new SyncMenuTask(false));
            }

            // Presents not bought with points exit at once. Only points presents ask the user to
            // confirm leaving.
            if(!present.IsCardForPoints())
            {
                LpBackend.Instance.OnExitFromPresentValidationScreen(presentId);
            }
            else
            {
                // Default question text. It is replaced only when the present has a non-empty
                // digital validation code.
                string questionString = I18N.CONFIRM_CLOSE_VALIDATION_SCREEN;

                if (!string.IsNullOrEmpty(present.DigitalValidationCode))
                {
                    questionString = I18N.CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION;
                }
                Engine.MessageCenter.AddMessage(
                    new ApplicationMessage(
                        MessageLogicType.ConfirmToLeavePresentValidationScreen,
                        questionString,
                        I18N.OK,
                        delegate
                        {
                            // Confirming runs the same backend exit call as the no-confirmation
                            // path. Cancel leaves the user on the screen.
                            LpBackend.Instance.OnExitFromPresentValidationScreen(presentId);
                        },
                        delegate
                        {
                            // Stay there.
                        },
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        I18N.CANCEL,
                        null,
                        null,
                        null,
                        null
                    ));
            }
        }

		/// <summary>
		/// Confirmation for leaving a Teaspoon validation screen. OK runs the caller's action,
		/// bound at creation through action.Invoke, and Cancel does nothing.
		/// </summary>
		public static void CreateTeaspoonLeaveValidationMessage(System.Action action)
		{
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.ConfirmToLeavePresentValidationScreen,
                    I18N.CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION,
                    I18N.OK,
                    action.Invoke,
                    delegate
                    {
                        // Stay there.
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
		}

        /// <summary>
        /// The only button is Exit, bound to the frontend's ExitApplication, so the low-space
        /// notice ends the app when acknowledged.
        /// </summary>
        public static void CreateLowSpaceMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.DeviceLowSpace,
                    I18N.LOW_SPACE,
                    I18N.EXIT,
                    LpBackend.Instance.Frontend.ExitApplication,
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Plain notice with an OK no-op. Unlike the connection-settings prompts, it offers no way
        /// to open the settings.
        /// </summary>
        public static void CreateNoInternetMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.NoInternetCommonLaunch,
                    I18N.NO_INTERNET,
                    I18N.OK,
                    delegate
                    {
                    },
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    ));
        }

        // For those messages, which should call 'OnDialogClosed' only after clicking 'Ok' button.
        public static void CreateOkMessage(MessageLogicType type, string text, PositiveButtonClick positiveButtonCallback = null)
        {
            // A null callback is swapped for an empty delegate, so the message always gets a
            // non-null positive handler.
            if (positiveButtonCallback == null)
            {
                positiveButtonCallback = delegate { };
            }

            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    type,
                    text,
                    I18N.OK,
                    positiveButtonCallback,
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Call dials LpBackend.Instance.TechSupportPhoneToCall, read when the button is pressed.
        /// Cancel does nothing.
        /// </summary>
        public static void CreateCallToTechsupportMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.AskToCallTechsupport,
                    I18N.CALL_TO_TECHSUPPORT_HINT,
                    I18N.CALL,
                    delegate
                    {
                        LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
                    },
                    delegate
                    {
                        // Do nothing
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// OK restarts the engine through Engine.Restart. Exit closes the app through the frontend
        /// instance bound when the dialog is created.
        /// </summary>
        public static void CreatePleaseRestartAppMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.PleaseRestartApplication,
                    I18N.PLEASE_RESTART_APP,
                    I18N.OK,
                    Engine.Restart, // Positive button handler
                    LpBackend.Instance.Frontend.ExitApplication, //Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.EXIT,
                    null,
                    null,
                    null,
                    null
            ));
        }

        /// <summary>
        /// Generic confirmation before paying with points. The caller's callback runs on Continue,
        /// and Cancel is a no-op.
        /// </summary>
        public static void CreateProceedPayWithPointsMessage(string text, PositiveButtonClick positiveButtonCallback)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.ProceedPayWithPoints,
                    text,
                    I18N.CONTINUE,
                    positiveButtonCallback, // Positive button handler
                    delegate
                    {
                        // Do nothing
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Asks for confirmation before redeeming a present. The hint text is chosen from the
        /// present's price, two feature flags and its digital validation code.
        /// </summary>
        public static void CreateRedeemPresentMessage(Present present)
        {
            // Default hint includes the price, for example GET_PRESENT(present.GetPrice()). Each
            // later check that matches overwrites it.
            string presentHintString = I18N.GET_PRESENT(present.GetPrice());

            // Later checks win. With both feature flags on, the hide-points text replaces this
            // one.
            if (LpBackend.Instance.IsFeatureActive("validate-present-without-removing-points"))
            {
                presentHintString = I18N.GET_PRESENT_WITHOUT_REMOVING_POINTS;
            }

            if (LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
            {
                presentHintString = I18N.GET_PRESENT_WITHOUT_POINTS;
            }

            // Checked last, so a present with a digital validation code always gets the digital
            // code hint, whatever flags are active.
            if (!string.IsNullOrEmpty(present.DigitalValidationCode))
            {
                presentHintString = I18N.GET_PRESENT_DIGITAL_VALIDATION_CODE;
            }

            // The present object itself is also stored on the message, alongside its id, which the
            // Continue handler passes to the backend.
            Engine.MessageCenter.AddMessage(new ApplicationMessage(
                MessageLogicType.RedeemPresent,
                presentHintString,
                I18N.CONTINUE,
                delegate
                {
                    LpBackend.Instance.OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(present.Id);
                },
                delegate
                {
                    // Do nothing.
                },
                null,
                present,
                null,
                null,
                null,
                null,
                null,
                I18N.CANCEL,
                null,
                null,
                null,
                null
            ));
        }

		/// <summary>
		/// Teaspoon counterpart of the redeem prompt. It always uses the price-based Teaspoon text
		/// and no feature-flag checks.
		/// </summary>
		public static void CreateRedeemTeaspoonMessage(Present present)
		{
			Engine.MessageCenter.AddMessage(new ApplicationMessage(
				MessageLogicType.TeaspoonRedeemPresent,
				I18N.TEASPOON_GET_PRESENT(present.GetPrice()),
				I18N.CONTINUE,
				delegate
				{
					LpBackend.Instance.OnClickedProceedButtonOnTeaspoonRedeemMessageBoxOnPresentScreen(present.Id);
				},
				delegate
				{
					// Do nothing.
				},
				null,
				present,
				null,
				null,
				null,
				null,
				null,
				I18N.CANCEL,
				null,
				null,
				null,
				null
		));
		}

		/// <summary>
		/// Offers to redeem the same present again. Yes sends its id to the backend, and No does
		/// nothing.
		/// </summary>
		public static void CreateRedeemAnotherOnePresentTeaspoonMessage(Present present)
		{
			Engine.MessageCenter.AddMessage(new ApplicationMessage(
				MessageLogicType.TeaspoonRedeemPresentOneMore,
				I18N.TEASPOON_GET_ONE_MORE_SAME_PRESENT,
				I18N.YES,
				delegate
				{
					// Only the id is captured. The backend looks up the present by id when Yes is
					// pressed.
					LpBackend.Instance.OnClickedOkButtonOnTeaspoonRedeemAnotherPresent(present.Id);
				},
				delegate
				{
					// Do nothing.
				},
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				I18N.NO,
				null,
				null,
				null,
				null
		));
		}

        /// <summary>
        /// Single OK notice shown after a remote redeem. Its handler does nothing.
        /// </summary>
        public static void CreateRedeemPresentSuccessMessage()
        {
            Engine.MessageCenter.AddMessage(new ApplicationMessage(
                MessageLogicType.RedeemPresentSuccess,
                I18N.REMOTE_PRESENT_VALIDATION_HINT,
                I18N.OK,
                delegate
                {
                    // Do nothing.
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null
            ));
        }

        /// <summary>
        /// Remote counterpart of the redeem prompt, with the price-based remote text. Continue
        /// sends the present's id to the remote redeem handler.
        /// </summary>
        public static void CreateRedeemRemotePresentMessage(Present present)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                MessageLogicType.RedeemRemotePresent,
                I18N.GET_REMOTE_PRESENT(present.GetPrice()),
                I18N.CONTINUE,
                delegate
                {
                    LpBackend.Instance.OnClickedProceedButtonOnRedeemRemoteMessageBoxOnPresentScreen(present.Id);
                },
                delegate
                {
                    // Do nothing.
                },
                null,
                present,
                null,
                null,
                null,
                null,
                null,
                I18N.CANCEL,
                null,
                null,
                null,
                null
            ));
        }

        /// <summary>
        /// Shows the city names in a selector. On OK the chosen name is mapped back to a city id,
        /// and the backend is told only if the id differs from the current one.
        /// </summary>
        public static void CreateSelectCityMessage(string text, List<City> cities, string positiveButtonText, string negativeButtonText, NegativeButtonClick negativeButtonClick)
        {
            // Only the names go to the dialog, so the answer comes back as a name and has to be
            // matched against cities again.
            var cityNames = cities.Select(city => city.Name).ToList();

            // The placeholder positive handler is replaced below. The name list goes in the
            // argument slot after the one marked PayBySmsCard.
            var message = new ApplicationMessage(
                MessageLogicType.SelectCity,
                text,
                positiveButtonText,
                delegate { },
                negativeButtonClick,
                null, null, null,
                null,
                null,
                null,
                null,
                negativeButtonText,
                null,
                null, //PayBySmsCard
                cityNames,
                null
            );

            // Captures cities and message. It uses the same list the names were built from, so a
            // returned name is normally found.
            message.PositiveButtonCallback = delegate
            {
                var selectedCityName = (message.FrontendMessage as IMessageSelectAnswer).GetSelectorAnswer();
                // Stays -1 when no city has the chosen name.
                int newSelectedCityId = -1;

                // Takes the first match only. If two cities share a name, the earlier one's id is
                // used.
                foreach(var city in cities.Where(city => city.Name == selectedCityName))
                {
                    newSelectedCityId = city.Id;
                    break;
                }

                // Skips the backend call when the chosen city is already selected. A -1 id is
                // still reported unless SelectedCityId is also -1.
                if (Engine.Model.SelectedCityId == newSelectedCityId)
                    return;

                LpBackend.Instance.OnSelectedOnSelectCityMessage(newSelectedCityId);
            };

            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Same name-to-id pattern as the city selector, but without the unchanged-id check. The
        /// backend is called on every OK.
        /// </summary>
        public static void CreateSelectLanguageMessage(string text, List<Language> languages, string positiveButtonText, string negativeButtonText, NegativeButtonClick negativeButtonClick)
        {
            var languageNames = languages.Select(language => language.Name).ToList();

            var message = new ApplicationMessage(
                MessageLogicType.SelectLanguage,
                text,
                positiveButtonText,
                delegate { },
                negativeButtonClick,
                null, null, null,
                null,
                null,
                null,
                null,
                negativeButtonText,
                null,
                null, //PayBySmsCard
                languageNames,
                null
            );

            // Reads the selector answer from this message's FrontendMessage when OK is pressed.
            message.PositiveButtonCallback = delegate
            {
                var selectedLanguageName = (message.FrontendMessage as IMessageSelectAnswer).GetSelectorAnswer();
                int newSelectedLanguageId = -1;

                // First language whose Name equals the answer. With no match, -1 is passed on to
                // the backend.
                foreach (var language in languages.Where(language => language.Name == selectedLanguageName))
                {
                    newSelectedLanguageId = language.Id;
                    break;
                }

                LpBackend.Instance.OnSelectedOnSelectLanguageMessage(newSelectedLanguageId);
            };

            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Shows the caller's text, or WRONG_CODE when text is null. Try again and Cancel go to
        /// separate backend handlers.
        /// </summary>
        public static void CreateWrongPromoCodeMessage(string text = null)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.WrongPromoCode,
                    text ?? I18N.WRONG_CODE,
                    I18N.TRY_AGAIN,
                    delegate
                    {
                        LpBackend.Instance.OnClickedTryAgainButtonOnWrongPromoCodeMessagebox();
                    },
                    delegate
                    {
                        // Same cancel handler as the other promo code dialogs, but unlike the
                        // entry dialog, it does not set the do-not-ask flags here.
                        LpBackend.Instance.OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox();
                    },
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Mandatory update prompt. Update opens the update URL and Exit closes the app, so there
        /// is no way to dismiss it and keep using the app.
        /// </summary>
        public static void CreateForceUpdateMessage(UpdateInfo updateInfo)
        {
            Engine.MessageCenter.AddMessage(new ApplicationMessage(
                MessageLogicType.ForceUpdateRequest,
                I18N.FORCE_UPDATE,
                I18N.UPDATE,
                delegate
                {
                    // Opens the URL from the updateInfo captured when the dialog was created.
                    LpBackend.Instance.Frontend.OpenUrl(updateInfo.UpdateUrl, true);

                    // Queues a fresh copy of this same dialog after opening the URL, so the prompt
                    // appears again when the user comes back.
                    CreateForceUpdateMessage(updateInfo);
                },
                LpBackend.Instance.Frontend.ExitApplication,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                I18N.EXIT, 
                updateInfo,
                null,
                null,
                null
                ));
        }

        /// <summary>
        /// Optional update prompt. Update opens the URL once and is not re-queued, and Cancel
        /// simply closes it.
        /// </summary>
        public static void CreatePoliteUpdateMessage(UpdateInfo updateInfo)
        {
            Engine.MessageCenter.AddMessage(new ApplicationMessage(
                MessageLogicType.PoliteUpdateRequest,
                I18N.POLITE_UPDATE,
                I18N.UPDATE,
                delegate
                {
                    LpBackend.Instance.Frontend.OpenUrl(updateInfo.UpdateUrl, true);
                },
                delegate
                {
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                I18N.CANCEL,
                updateInfo,
                null,
                null,
                null
                ));
        }

        /// <summary>
        /// Plain notice with an OK button that does nothing.
        /// </summary>
        public static void CreateServiceUnavaliableNotFirstLaunchMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.ServiceUnavaliableCommonLaunch,
                    I18N.SERVICE_UNVAILABLE,
                    I18N.OK,
                    delegate
                    {
                        // Do nothing.
                    },
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    ));
        }

        /// <summary>
        /// Lets the user pick delivery or pickup from two localized labels, then opens the matching
        /// order form.
        /// </summary>
        public static void CreateChooseDeliveryFormMessage()
        {
            // The order matters only for display. The callback compares the answer against these
            // same I18N strings.
            var chooseDeliveryTypeStrings = new List<string> { I18N.DELIVERY, I18N.PICKUP };
            var message = new ApplicationMessage(
                MessageLogicType.ChooseDeliveryForm,
                I18N.CHOOSE_DELIVERY_OPTION,
                I18N.OK,
                delegate { },
                delegate { },
                null, null, null,
                null,
                null,
                null,
                null,
                I18N.CANCEL,
                null, null,
                chooseDeliveryTypeStrings,
                null);

            // Set after construction so it can read the selector answer from this message's
            // FrontendMessage.
            message.PositiveButtonCallback = () =>
                {
                    string selection = (message.FrontendMessage as IMessageSelectAnswer).GetSelectorAnswer();
                    // String comparison against the localized labels. An answer matching neither
                    // label leaves Menu.Type unchanged and opens no form.
                    if (selection == I18N.DELIVERY)
                    {
                        // The menu type is set before the form opens, so the form screen and later
                        // order code see Delivery.
                        Engine.Model.Menu.Type = DeliveryType.Delivery;
                        LpBackend.Instance.Frontend.ShowDeliveryOrderFormScreen(
                            Engine.Model.Menu.DeliveryQuestions, Engine.Model.Menu.DeliveryFormText);
                    }
                    else if (selection == I18N.PICKUP)
                    {
                        // The pickup branch mirrors delivery, passing the menu's pickup questions
                        // and pickup form text.
                        Engine.Model.Menu.Type = DeliveryType.PickUp;
                        LpBackend.Instance.Frontend.ShowDeliveryOrderFormScreen(
                            Engine.Model.Menu.PickUpFormQuestions, Engine.Model.Menu.PickUpFormText);
                    }
                };
            Engine.MessageCenter.AddMessage(message);
        }

        /// <summary>
        /// Final confirmation of a delivery order. The caller's callback runs on OK, and Cancel
        /// does nothing.
        /// </summary>
        public static void CreateConfirmDeliveryOrderMessage(string text, PositiveButtonClick positiveButtonClick)
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.ConfirmDeliveryOrder,
                    text,
                    I18N.OK,
                    positiveButtonClick,
                    delegate { },
                    null, null, null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null, null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Creates the teaspoon apply your presents message.
        /// </summary>
        public static void CreateTeaspoonApplyYourPresentsMessage()
        {
            // TeaspoonValidate is a method group, so Engine.Model.BonusCard is read when this
            // dialog is created. OK validates on that bonus card instance.
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.AskForTeaspoonApplyCards,
                    I18N.TEASPOON_YOUR_PRESENTS,
                    I18N.OK,
                    Engine.Model.BonusCard.TeaspoonValidate,
                    delegate { },
                    null, null, null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null, null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Call dials the tech support number read when the button is pressed. No negative handler
        /// is given.
        /// </summary>
        public static void CreatePhoneConfirmationTechsupportMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.PhoneConfirmationTechsupport,
                    I18N.PHONE_CONFIRMATION_USE_TECHSUPPORT,
                    I18N.CALL,
                    delegate
                    {
                        LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
                    },
                    null, // Negative button handler
                    null, null, null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null, null,
                    null,
                    null
                ));
        }

        /// <summary>
        /// Single OK notice with an empty handler.
        /// </summary>
        public static void CreatePhoneConfirmationPhoneExistsMessage()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.PhoneConfirmationPhoneExists,
                    I18N.PHONE_CONFIRMATION_PHONE_EXISTS,
                    I18N.OK,
                    delegate { },
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    ));
        }

        /// <summary>
        /// Single-button notice with an empty handler. The retry label only closes the dialog, and
        /// any re-entry of the code happens on the screen underneath.
        /// </summary>
        public static void WrongPhoneConfirmationSmsCode()
        {
            Engine.MessageCenter.AddMessage(
                new ApplicationMessage(
                    MessageLogicType.WrongPhoneConfirmationSmsCode,
                    I18N.WRONG_CODE,
                    I18N.RETRY_ENTER_CODE,
                    delegate { },
                    null, // Negative button handler
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
            ));
        }

		/// <summary>
		/// Offered at first install. Restore starts account recovery through the backend, and
		/// Cancel hands control to Engine.ContinueLoadingCompletedMethod so loading carries on.
		/// </summary>
		public static void CreateAskRestorePointsAtFirstInstallMessage()
		{
			Engine.MessageCenter.AddMessage(
				new ApplicationMessage(
					MessageLogicType.AskForSaveIdentityFirstLaunch,
					I18N.ASK_RESTORE_POINTS_AT_FIRST_LAUNCH,
					I18N.RESTORE_POINTS,
					LpBackend.Instance.OnClickedRecoverAccountOnInfoScreen,
                    Engine.ContinueLoadingCompletedMethod,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    I18N.CANCEL,
                    null,
                    null,
                    null,
                    null
			));
		}
    }
}
