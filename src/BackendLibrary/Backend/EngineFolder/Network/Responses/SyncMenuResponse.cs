/*
 * Carries a menu sync reply: server time, a Menu object, and add, remove and update lists for menu
 * categories and menu cards. None of the lists is initialised here, so a missing one stays null.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class SyncMenuResponse : Response
    {
        public long CurrentServerTimestamp { get; set; }

        public Menu Menu { get; set; }

        public List<MenuCategory> CategoriesToAdd { get; set; }
        public List<MenuCategory> CategoriesToRemove { get; set; }
        public List<MenuCategory> CategoriesToUpdate { get; set; }

        public List<MenuCard> MenuItemsToRemove { get; set; }
        public List<MenuCard> MenuItemsToAdd { get; set; }
        public List<MenuCard> MenuItemsToUpdate { get; set; }
    }
}
