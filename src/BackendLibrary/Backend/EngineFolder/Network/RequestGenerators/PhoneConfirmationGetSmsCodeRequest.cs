/*
 * Builds the XML text of a request-phone-confirmation-sms-code request that carries the phone
 * number, using the shared request start from Request.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using Com.Google.LP.Util;
using BackendLibrary.Backend.Utils;

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    /// <summary>
    /// Модель запроса для получения смс кода на телефон.
    /// </summary>
    public class PhoneConfirmationGetSmsCodeRequest : Request
    {
        public static string Generate(string phone)
        {
            var stringBuilder = new StringBuilder();
            using (var writer = XmlWriter.Create(stringBuilder))
            {
                StartRequest(writer, "request-phone-confirmation-sms-code");
                writer.WriteAttributeString("phone", phone);
                // Close also ends the still-open request element, so the XML is complete before
                // the builder is read.
                writer.Close();
            }

            return stringBuilder.ToString().Replace("utf-16", "utf-8");
        }

    }
}
