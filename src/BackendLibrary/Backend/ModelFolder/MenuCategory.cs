/*
 * A menu category that stores only its own fields: its item list is recomputed from
 * Engine.Model.Menu on every read, filtered by CategoryId and ordered by Priority, and its image
 * is built once on first use. FindCategoryById searches the categories of the same stored menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A category of the delivery menu. Its items are the menu items with its id, by priority.
    /// </summary>
    [DataContract]
    public class MenuCategory
    {
        /// <summary>
        /// Lazy cache for Image; it is not a DataMember, so it is not saved and is rebuilt after
        /// loading.
        /// </summary>
        private LPImage _image;

        [DataMember] public long Version { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public int Priority { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }

        public MenuCategory(long version, int id, int priority, string name, string description)
        {
            Version = version;
            Id = id;
            Priority = priority;
            Name = name;
            Description = description;
        }

        public List<MenuCard> MenuItems
        {
            get
            {
                var menu = Engine.Model.Menu;
                if (menu == null || menu.MenuItems == null)
                {
                    return new List<MenuCard>();
                }
                // A new list each read; OrderBy is stable, so items of equal priority keep their
                // menu order.
                return menu.MenuItems.Where(item => item.CategoryId == Id).OrderBy(item => item.Priority).ToList();
            }
        }

        public LPImage Image
        {
            get
            {
                // Takes the Id at first read; a later Id change does not reach the cached image.
                return _image ?? (_image = new LPImage(LPImageType.MenuCategoryImage,
                    LpBackend.Instance.PlatformConfiguration.GetMenuCategoryImageSize()) { MenuCategoryId = Id });
            }
        }

        /// <summary>
        /// The category of the stored menu with this id, or null.
        /// </summary>
        public static MenuCategory FindCategoryById(int id)
        {
            var menu = Engine.Model.Menu;
            if (menu == null || menu.Categories == null)
            {
                return null;
            }
            return menu.Categories.FirstOrDefault(category => category.Id == id);
        }
    }
}
