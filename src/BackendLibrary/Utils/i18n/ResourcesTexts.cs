/*
 * Fills the text map with every entry of AppLanguage's invariant-culture resource set, stored as
 * key and value strings.
 */
using System.Collections;
using System.Globalization;

namespace BackendLibrary.Utils.i18n
{
    public class ResourcesTexts : AbstractTextsSource
    {
        public ResourcesTexts()
        {
            Texts = new TextsDictionary<string, string>();
            // Passing true loads the set if it is not loaded yet, and passing false skips fallback
            // to parent cultures.
            var set = AppLanguage.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            foreach (DictionaryEntry element in set)
            {
                Texts.Add(element.Key.ToString(), element.Value.ToString());
            }
        }

    }
}
