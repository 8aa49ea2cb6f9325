/*
 * Fetches the partner info and swaps it into the model under Model.Lock, first copying earlier
 * answers onto the matching new questions by id. An immediate model save follows so the merged
 * info persists.
 */
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Loads the partner's settings, texts, hints and personal info questions. Answers the user
    /// already gave stay with their questions.
    /// </summary>
    public class GetPartnerInfoTask : RequestTask
    {
        protected override void Run()
        {
            var partnerInfo = Send<GetPartnerInfoResponse>(GetPartnerInfoRequest.Generate()).PartnerInfo;
            lock (Model.Lock)
            {
                var oldInfo = Engine.Model.PartnerInfo;
                // On first load there is no old info to merge from, and a reply without questions
                // is stored as it came.
                if (oldInfo != null && partnerInfo.Questions != null)
                {
                    foreach (var question in partnerInfo.Questions)
                    {
                        var oldQuestion = Question.GetQuestion(question.Id, oldInfo.Questions);
                        // A server-sent answer wins; the old one fills in only when the new answer
                        // is null, e.g. a new question 5 with no answer takes the user's earlier
                        // answer to question 5.
                        if (question.EnteredAnswer == null && oldQuestion != null)
                        {
                            question.EnteredAnswer = oldQuestion.EnteredAnswer;
                        }
                    }
                }
                Engine.Model.PartnerInfo = partnerInfo;
            }
            Engine.ScheduleSaveModelImmediately();
        }

        public override string ToString()
        {
            return "GetPartnerInfoTask";
        }
    }
}
