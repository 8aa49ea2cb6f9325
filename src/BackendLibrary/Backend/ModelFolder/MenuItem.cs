/*
 * A menu item as a serializable record with no logic; the constructor sets every member from its
 * parameters.
 */
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A plain orderable item of the delivery menu.
    /// </summary>
    [DataContract]
    public class MenuItem
    {
        [DataMember] public long Version { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public int Priority { get; set; }
        [DataMember] public int CategoryId { get; set; }
        [DataMember] public string PreviewText { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public int Price { get; set; }
        [DataMember] public bool PriceVisible { get; set; }

        /// <summary>
        /// The int parameters id, priority and categoryId come in a row, so swapping two of them
        /// still compiles; pass them in declaration order.
        /// </summary>
        public MenuItem(long version, int id, int priority, int categoryId, string previewText, string description,
            int price, bool priceVisible)
        {
            Version = version;
            Id = id;
            Priority = priority;
            CategoryId = categoryId;
            PreviewText = previewText;
            Description = description;
            Price = price;
            PriceVisible = priceVisible;
        }
    }
}
