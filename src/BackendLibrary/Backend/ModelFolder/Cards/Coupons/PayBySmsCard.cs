using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A donation paid by SMS: the user enters a sum between MinSum and MaxSum, and the SMS
    /// "SmsPrefix sum" goes to PhoneNumber.
    /// </summary>
    [DataContract]
    public class PayBySmsCard : Coupon
    {
        [DataMember] public string SmsPaymentDetails { get; set; }
        [DataMember] public string PaymentButtonText { get; set; }
        [DataMember] public string PhoneNumber { get; set; }
        [DataMember] public string SmsPrefix { get; set; }
        [DataMember] public int MinSum { get; set; }
        [DataMember] public int MaxSum { get; set; }
    }
}
