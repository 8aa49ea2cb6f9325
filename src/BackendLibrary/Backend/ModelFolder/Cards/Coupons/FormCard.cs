using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A questionnaire; its answers are sent with "submit-form".
    /// </summary>
    [DataContract]
    public class FormCard : Card
    {
        [DataMember] public string Header { get; set; }
        [DataMember] public string SubmitButtonText { get; set; }
        [DataMember] public List<Question> FormQuestions { get; set; }
    }
}
