/*
 * Kinds of form question; only TextOnly needs no answer in AllPersonalInfoEntered.
 */
namespace BackendLibrary.Backend.ModelFolder.Questions
{
    public enum QuestionType
    {
        TextOnly,
        EditText,
        MutliLineEditText,
        EditNumber,
        EditPhone,
        EditEmail,
        Password,
        Date,
        Time,
        Toggle,
        Combobox
    }
}
