/*
 * Runs one sync. It keeps a copy of what is being sent, posts the request, and then either deletes
 * cached files when the server asks for a wipe or merges the reply into the shared model under
 * Model.Lock. After the merge it queues a model save and any follow-up tasks the reply asks for.
 * It also queues loading of preview images that shown cards still lack. ApplyResponseToModel works
 * in a fixed order, because the loyalty card fields are picked from the card lists only after
 * those lists change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Tells the server what the client holds and what the user did, and applies the changes it
    /// answers with. A bad request on this task wipes the model (FailEventsHandler.OnBadRequest).
    /// </summary>
    public class SyncTask : RequestTask
    {
        protected override void Run()
        {
            var model = Engine.Model;
            // What goes out now is answered by this reply; what the user does meanwhile waits.
            bool sentPersonalInfo = model.HasUnsentPersonalInfo;
            // The copy keeps the posts sent now, so RemoveAll below drops only those, and posts
            // added during the request wait for the next sync.
            var sentPosts = model.UserSocialPosts.ToList();
            var response = Send<SyncResponse>(SyncRequest.Generate());

            // A wipe skips the merge entirely: the model is left untouched and no save is queued.
            if (response.Wipe != null)
            {
                FailEventsHandler.DeleteFilesInCache(response.Wipe.DeleteModel, response.Wipe.DeleteImages,
                    response.Wipe.DeleteImages, response.Wipe.DeleteLogs);
                FailEventsHandler.OnWipeWithRestartMessage();
                return;
            }

            lock (Model.Lock)
            {
                // The flag is cleared only when it was already set when the request was built.
                if (sentPersonalInfo)
                {
                    model.HasUnsentPersonalInfo = false;
                }
                model.UserSocialPosts.RemoveAll(sentPosts.Contains);
                ApplyResponseToModel(model, response);
            }
            // The lock is released first; the merged model reaches the cache only when the save
            // task runs.
            Engine.ScheduleSaveModelImmediately();

            // The follow-up tasks are queued after the save; ScheduleTask drops them if the engine
            // has stopped.
            if (response.NeedToUpdateTexts)
            {
                Engine.ScheduleTask(new GetI18NTask());
            }
            if (response.NeedToUpdatePartnerInfo)
            {
                Engine.ScheduleTask(new GetPartnerInfoTask());
            }
            if (response.NeedToUpdateMenu)
            {
                Engine.ScheduleTask(new SyncMenuTask(false));
            }
            // This runs after the merge, so shown cards added by this reply get their previews
            // too; hidden cards are not loaded here.
            foreach (var card in model.ShownCards.Where(card => !card.PreviewImage.IsLoaded()))
            {
                Engine.ScheduleLoadLpImage(card.PreviewImage);
            }
        }

        private static void ApplyResponseToModel(Model model, SyncResponse response)
        {
            // Points, push subscription and the validated flag are always overwritten, while a
            // null Features keeps the old list.
            EngineUtils.CorrectTime(response.CurrentServerTimestamp);
            model.Points = response.PointsAmount;
            model.SubscriptionToPush = response.SubscriptionToPush;
            model.UserValidatedBonusCard = response.UserValidatedBonusCard;
            if (response.Features != null)
            {
                model.Features = response.Features;
            }

            // Removals and moves carry the model's own cards; added and updated ones replace any
            // card with their id.
            model.ShownCards.RemoveAll(card => response.ShownRemoveCards.Contains(card)
                || response.FromShownToHiddenCards.Contains(card));
            // Removals come before additions, so a card moved from hidden to shown leaves
            // HiddenCards and then joins ShownCards once.
            model.HiddenCards.RemoveAll(card => response.HiddenRemoveCards.Contains(card)
                || response.FromHiddenToShownCards.Contains(card));
            model.ShownCards.AddRange(response.FromHiddenToShownCards);
            model.HiddenCards.AddRange(response.FromShownToHiddenCards);
            // Put runs after the moves, so an update for a card that has just been moved replaces
            // the moved copy, found by id.
            Put(model.ShownCards, response.ShownAddCards.Concat(response.ShownUpdateCards), card => card.Id);
            Put(model.HiddenCards, response.HiddenAddCards.Concat(response.HiddenUpdateCards), card => card.Id);
            // The loyalty cards are among the other cards; each is the one of its kind there.
            var cards = model.ShownCards.Concat(model.HiddenCards).ToList();
            // Each field is null when no card of that type exists, and shown cards win over hidden
            // ones.
            model.BonusCard = cards.OfType<BonusCard>().FirstOrDefault();
            model.DiscountCard = cards.OfType<DiscountCard>().FirstOrDefault();
            model.PayWithPointsCard = cards.OfType<PayWithPointsCard>().FirstOrDefault();

            model.Sections.RemoveAll(section => response.SectionsToRemove.Contains(section));
            Put(model.Sections, response.SectionsToAdd.Concat(response.SectionsToUpdate), section => section.Id);

            ApplyPendingResponses(model, response.PendingResponses);
            // Answers the user changed during this sync go out with the next one and are kept.
            if (model.PartnerInfo != null && !model.HasUnsentPersonalInfo)
            {
                foreach (var answer in response.EnteredAnswers)
                {
                    var question = Question.GetQuestion(answer.QuestionId, model.PartnerInfo.Questions);
                    if (question != null)
                    {
                        question.EnteredAnswer = answer;
                    }
                }
            }
            if (response.PhoneConfirmation != null)
            {
                model.PhoneConfirmation = response.PhoneConfirmation;
            }
            if (response.InviteFriendPromoCode != null)
            {
                model.InviteFriendPromoCode = response.InviteFriendPromoCode;
            }

            ApplyMessages(model, response);
        }

        /// <summary>
        /// Upserts by id. With list ids [1, 2] and items [2', 3], the list becomes [1, 2', 3]. If
        /// items repeat an id, the later item replaces the earlier one.
        /// </summary>
        private static void Put<T>(List<T> list, IEnumerable<T> items, Func<T, int> id)
        {
            foreach (var item in items)
            {
                int index = list.FindIndex(old => id(old) == id(item));
                if (index < 0)
                {
                    list.Add(item);
                }
                else
                {
                    list[index] = item;
                }
            }
        }

        /// <summary>
        /// An answered action leaves the model; a rejected one tells the user why.
        /// </summary>
        private static void ApplyPendingResponses(Model model, List<PendingResponse> pendingResponses)
        {
            foreach (var pending in pendingResponses)
            {
                // Actions are matched on both ClientTimeStamp and CardId, and every match is
                // removed. The error message is still shown when PendingActions is null.
                if (model.PendingActions != null)
                {
                    model.PendingActions.RemoveAll(action => action.ClientTimeStamp == pending.ClientTimeStamp
                        && action.CardId == pending.CardId);
                }
                // A rejection with an empty cause is removed silently.
                if (!pending.Accepted && !string.IsNullOrEmpty(pending.ErrorCause))
                {
                    ApplicationMessage.CreateAllValidationCodesFailedUpMessage(pending.ErrorCause);
                }
            }
        }

        /// <summary>
        /// New server messages join the model's; those the message centre does not hold yet, also
        /// the ones cached from an earlier run, are queued there. The update, rate-the-app and
        /// promo code questions are queued when asked for and not waiting already.
        /// </summary>
        private static void ApplyMessages(Model model, SyncResponse response)
        {
            var center = Engine.MessageCenter;
            // Messages are de-duplicated by Id, so a reply message whose id the model already
            // holds is ignored and does not replace the old one.
            model.Messages.AddRange(response.Messages.Where(message => model.Messages.All(m => m.Id != message.Id)));
            // Engine.Start creates a new MessageCenter, so messages cached in the model are queued
            // again after each start.
            foreach (var message in model.Messages.Where(message => center.GetMessageById(message.Id) == null).ToList())
            {
                center.AddMessage(ServerMessage.CreateMessageFromCached(message));
            }

            // The update message is created on every reply that carries UpdateInfo, with no check
            // for one that is already waiting.
            if (response.UpdateInfo != null)
            {
                ApplicationMessage.CreatePoliteUpdateMessage(response.UpdateInfo);
            }
            if (response.AskToLeaveMarketFeedback && !IsWaiting(MessageLogicType.AskToRateApplicationOnMarket))
            {
                ApplicationMessage.CreateAskToRateAppOnMarketMessage();
            }
            // The text is stored even when no promo code question is queued.
            LpBackend.Instance.TextToAskPromoCode = response.TextToAskPromoCode;
            // The user is asked only if the server enables codes, neither the engine nor the model
            // holds the stop flag, and none of the three promo code messages is already queued.
            if (response.PromoCodeEnabled && !Engine.DoNotAskUserAboutPromoCodeAnymore && !model.DoNotAskUserAboutPromoCodeAnymore
                && !IsWaiting(MessageLogicType.AskForPromoCode) && !IsWaiting(MessageLogicType.EnterPromoCode)
                && !IsWaiting(MessageLogicType.WrongPromoCode))
            {
                ApplicationMessage.CreateAskPromoCodeMessage(response.TextDoYouHavePromoCode,
                    LpBackend.Instance.OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox);
            }
        }

        private static bool IsWaiting(MessageLogicType type)
        {
            // This checks only the messages held in the message centre, matched by logic type.
            return Engine.MessageCenter.Messages.Any(message => message.LogicType == type);
        }

        public override string ToString()
        {
            return "SyncTask";
        }
    }
}
