/*
 * A plain Dictionary, marked as a collection data contract for serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Utils.i18n
{
    [CollectionDataContract]
    public class TextsDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
