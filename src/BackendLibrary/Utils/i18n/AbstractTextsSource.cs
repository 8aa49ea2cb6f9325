/*
 * Holds a serializable map from text id to text, and looks texts up by id through the indexer.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Utils.i18n
{
    [DataContract]
    public abstract class AbstractTextsSource
    {
        [DataMember]
        public TextsDictionary<string, string> Texts;

        public string this[string id]
        {
            get
            {
                if (Texts.ContainsKey(id))
                {
                    return Texts[id];
                }

                // A missing id does not throw: it is logged and an empty string comes back.
                LpLogger.LOG_E("Cant find text with id: " + id);
                return "";
            }
        }
    }
}
