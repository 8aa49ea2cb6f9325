using System.Runtime.Serialization;

namespace BackendLibrary.Utils.i18n
{
    /// <summary>
    /// Texts sent by the server with "get-i18n"; they take the place of the built-in ones.
    /// </summary>
    [DataContract]
    public class ServerTexts : AbstractTextsSource
    {
        public ServerTexts()
        {
            Texts = new TextsDictionary<string, string>();
        }
    }
}
