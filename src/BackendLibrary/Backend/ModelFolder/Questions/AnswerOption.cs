using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>
    /// One choice of a combobox question.
    /// </summary>
    [DataContract]
    public class AnswerOption
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Text { get; set; }
    }
}
