/*
 * Requests a fresh invite-friends promo code and stores it, with its expiration timestamp, in the
 * model under Model.Lock, then schedules an immediate model save so the new code persists.
 */
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Gets a new promo code for inviting friends, in place of one that has run out.
    /// </summary>
    public class GeneratePromoCodeTask : RequestTask
    {
        protected override void Run()
        {
            var response = Send<GeneratePromoCodeResponse>(GeneratePromoCodeRequest.Generate());
            lock (Model.Lock)
            {
                // The whole object is replaced, so the stored code and expiration always come from
                // the same reply.
                Engine.Model.InviteFriendPromoCode = new InviteFriendPromoCode
                {
                    Code = response.Code,
                    ExpirationTimestamp = response.ExpirationTimestamp
                };
            }
            Engine.ScheduleSaveModelImmediately();
        }

        public override string ToString()
        {
            return "GeneratePromoCodeTask";
        }
    }
}
