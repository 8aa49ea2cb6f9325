using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>
    /// A question of the personal info, delivery, pick-up or form card form, with the answer the
    /// user gave, if any.
    /// </summary>
    [DataContract]
    public class Question
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public QuestionType Type { get; set; }
        [DataMember] public int Priority { get; set; }
        [DataMember] public string Text { get; set; }
        [DataMember] public string Placeholder { get; set; }
        [DataMember] public List<AnswerOption> Answers { get; set; }
        [DataMember] public EnteredAnswer EnteredAnswer { get; set; }

        public static int PriorityComparator(Question first, Question second)
        {
            return first.Priority.CompareTo(second.Priority);
        }

        public static Question GetQuestion(int id, List<Question> questions)
        {
            return questions == null ? null : questions.FirstOrDefault(question => question.Id == id);
        }

        /// <summary>
        /// Returns -1 when no option has this text.
        /// </summary>
        public int FindComboboxAnswerIdByString(string text)
        {
            var answer = Answers == null ? null : Answers.FirstOrDefault(option => option.Text == text);
            return answer == null ? -1 : answer.Id;
        }
    }
}
