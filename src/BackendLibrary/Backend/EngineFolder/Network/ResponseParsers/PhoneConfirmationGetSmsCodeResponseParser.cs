/*
 * Parses the server's reply to a phone-confirmation SMS-code request into a
 * PhoneConfirmationGetSmsCodeResponse. The status comes from the first result element's value
 * attribute, plus an optional result-text. Any failure is logged as an error and yields null.
 */
#region

using System;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    public class PhoneConfirmationGetSmsCodeResponseParser : ResponseParser
    {
        //<response type="request-phone-confirmation-sms-code" protocol-version="9">
        //<result value="accepted|use-techsupport|phone-exists"/>
        //</response>
        public static PhoneConfirmationGetSmsCodeResponse Parse(string inputXml)
        {
            try
            {
                var response = new PhoneConfirmationGetSmsCodeResponse();
                XDocument document = XDocument.Load(new System.IO.StringReader(inputXml));
                if (document.Root == null)
                {
                    return null;
                }
                // A missing result-text is not an error; ResultText becomes the empty string.
                response.ResultText = document.Descendants("result-text").Any() ? document.Descendants("result-text").First().Value : "";
                // A missing result element or value attribute throws here, reaches the catch
                // below, and returns null.
                response.ConfirmationStatus = document.Descendants("result").First().Attribute("value").Value;
                return response;
            }
            catch (Exception exc)
            {
                LpLogger.LOG_E("Error during parsing PhoneConfirmationGetSmsCodeResponse: " + exc);
                return null;
            }
        }
    }
}
