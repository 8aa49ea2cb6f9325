using System.IO;
using System.Text;
using System.Xml;

using Com.Google.LP.Util;
using BackendLibrary.Backend.Utils;

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    /// <summary>
    /// Модель запроса на окончательное подтверждение телефона.
    /// </summary>
    public class PhoneConfirmationFinalRequest : Request
    {
        /// <summary>
        /// The code the user entered from the SMS is sent as the user-entered-confirmation-code
        /// attribute.
        /// </summary>
        public static string Generate(string code)
        {
            var stringBuilder = new StringBuilder();
            using (var writer = XmlWriter.Create(stringBuilder))
            {
                StartRequest(writer, "confirm-phone");
                writer.WriteAttributeString("user-entered-confirmation-code", code);
                // Close flushes the writer into the builder before ToString is read.
                writer.Close();
            }

            // A StringBuilder-backed writer declares utf-16; the text is swapped to utf-8 to match
            // the bytes actually sent.
            return stringBuilder.ToString().Replace("utf-16", "utf-8");
        }

    }
}
