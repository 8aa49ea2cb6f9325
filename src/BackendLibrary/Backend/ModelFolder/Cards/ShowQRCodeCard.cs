using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Shows a fixed QR code with a text on the validation screen.
    /// </summary>
    [DataContract]
    public class ShowQRCodeCard : Card
    {
        [DataMember] public string QrCodeString { get; set; }
        [DataMember] public string TextToShow { get; set; }
    }
}
