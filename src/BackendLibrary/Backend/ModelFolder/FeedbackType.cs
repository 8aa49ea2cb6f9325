/*
 * Kinds of feedback; Default is the only value, numerically 0.
 */
namespace BackendLibrary.Backend.ModelFolder
{
    public enum FeedbackType
    {
        Default
    }
}
