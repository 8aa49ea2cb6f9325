/*
 * The three kinds a MenuCard reports: a plain item, a coupon that is not a present, or a present.
 */
namespace BackendLibrary.Backend.ModelFolder.Cards
{
    public enum MenuCardType
    {
        MenuItem,
        Offer,
        Present
    }
}
