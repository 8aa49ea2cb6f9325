/*
 * A phone number in two forms, the text to display and the string to dial, both set by the
 * constructor.
 */
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    [DataContract]
    public class Phone
    {
        [DataMember] public string PhoneToShow { get; set; }
        [DataMember] public string PhoneToCall { get; set; }

        public Phone(string phoneToShow, string phoneToCall)
        {
            PhoneToShow = phoneToShow;
            PhoneToCall = phoneToCall;
        }
    }
}
