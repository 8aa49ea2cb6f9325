/*
 * A plain serializable record kept in Model.PartnerInfo, with no logic of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// The partner's settings and texts from "get-partner-info", with the personal info questions
    /// and the hints.
    /// </summary>
    [DataContract]
    public class PartnerInfo
    {
        /// <summary>
        /// Read by Model.AllPersonalInfoEntered and by Menu.ApplyAnswersFromModelQuestions, which
        /// copies these answers into the delivery and pick-up forms by question id; null means
        /// nothing to check or copy.
        /// </summary>
        [DataMember] public List<Question> Questions { get; set; }
        [DataMember] public List<Hint> Hints { get; set; }
        [DataMember] public string TextAboutApp { get; set; }
        [DataMember] public string TextAboutPartner { get; set; }
        [DataMember] public string TextEnterPersonalInfo { get; set; }
        [DataMember] public string EulaText { get; set; }
        [DataMember] public string TechSupportPhoneToCall { get; set; }
        [DataMember] public string TechSupportPhoneToShow { get; set; }
        [DataMember] public string PhonePrefix { get; set; }
        [DataMember] public string Currency { get; set; }
        [DataMember] public int MinimalFeedbackRatingWithoutComment { get; set; }
    }
}
