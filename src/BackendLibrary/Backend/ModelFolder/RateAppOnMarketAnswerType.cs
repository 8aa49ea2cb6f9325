/*
 * Three replies a user can choose: agree, refuse, or later.
 */
namespace BackendLibrary.Backend.ModelFolder
{
    public enum RateAppOnMarketAnswerType
    {
        Agree,
        Refuse,
        Later
    }
}
