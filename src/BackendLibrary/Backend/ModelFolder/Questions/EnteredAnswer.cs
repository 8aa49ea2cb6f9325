using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>
    /// The answer given to one question, as the text the server gets: dates as d.m.yyyy, toggles
    /// as "true"/"false", combobox answers as the option id.
    /// </summary>
    [DataContract]
    public class EnteredAnswer
    {
        [DataMember] public int QuestionId { get; set; }
        [DataMember] public QuestionType Type { get; set; }
        [DataMember] public string Value { get; set; }

        public static EnteredAnswer ValueOf(string text, QuestionType type, int questionId)
        {
            return new EnteredAnswer { Value = text, Type = type, QuestionId = questionId };
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
