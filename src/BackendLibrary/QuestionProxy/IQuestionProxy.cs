using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.QuestionProxy
{
    /// <summary>
    /// The frontend's view of one question on a form screen.
    /// </summary>
    public interface IQuestionProxy
    {
        EnteredAnswer GetAnswer();

        void HightlightWrongAnswer();

        void SetFocusToAnswer();
    }
}
