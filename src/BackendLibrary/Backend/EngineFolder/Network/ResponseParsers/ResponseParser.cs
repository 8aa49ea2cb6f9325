using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    public class ResponseParser
    {
        /// <summary>
        /// All three parts are required: a missing required or is-confirmed attribute, or no
        /// text-why-confirm descendant, throws. Convert.ToBoolean accepts only "true" or "false" in
        /// any case, so "1" or "yes" throws FormatException.
        /// </summary>
        public static PhoneConfirmation ParsePhoneConfirmation(XElement element)
        {
            return new PhoneConfirmation {
                IsRequired = Convert.ToBoolean(element.Attribute("required").Value),
                IsConfirmed = Convert.ToBoolean(element.Attribute("is-confirmed").Value),
                TextWhyConfirm = element.Descendants("text-why-confirm").First().Value
            };
        }

        /// <summary>
        /// Wire names are the enum names in lower case with hyphens, e.g. "edit-text" for EditText.
        /// </summary>
        protected static T ParseEnum<T>(string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.Replace("-", ""), true);
        }

        /// <summary>
        /// True when the reply's result element says "accepted".
        /// </summary>
        protected static bool IsAccepted(XElement root)
        {
            return root.Element("result").Attribute("value").Value == "accepted";
        }
    }

}
