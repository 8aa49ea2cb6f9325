/*
 * Keeps the delivery menu and edits its item and category lists in place, matching entries by Id.
 * Items carry the cart counts in OrderCount, so GetCartItems filters on it and UpdateMenuItem
 * moves it to the replacing item. Categories hold no items; MenuCategory derives them from the
 * menu in Engine.Model. ApplyAnswersFromModelQuestions fills the delivery and pick-up forms from
 * the personal info answers in Engine.Model.PartnerInfo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// The delivery menu: categories, items with the cart counts, the delivery and pick-up forms
    /// and the delivery rules. Type is the option the user chose for the order.
    /// </summary>
    [DataContract]
    public class Menu
    {
        /// <summary>
        /// DELIVERY is a second name for Delivery with the same underlying value, so the two
        /// compare equal.
        /// </summary>
        public enum MenuType
        {
            Delivery,
            PickUp,
            DELIVERY = Delivery
        }

        /// <summary>
        /// The constructor does not set Type, so a menu made with it starts as Delivery, the enum's
        /// zero value.
        /// </summary>
        [DataMember] public MenuType Type { get; set; }
        [DataMember] public long Version { get; set; }
        [DataMember] public string Header { get; set; }
        [DataMember] public string MenuScreenText { get; set; }
        [DataMember] public List<MenuCategory> Categories { get; set; }
        [DataMember] public List<MenuCard> MenuItems { get; set; }
        [DataMember] public string DeliveryFormText { get; set; }
        [DataMember] public List<Question> DeliveryQuestions { get; set; }
        [DataMember] public int MinimalDeliveryOrderAmount { get; set; }
        [DataMember] public string DeliveryWorkingHoursText { get; set; }
        [DataMember] public List<DeliveryDay> DeliveryWorkingHours { get; set; }
        [DataMember] public List<int> ZipCodes { get; set; }
        [DataMember] public int DeliveryPriceAmount { get; set; }
        [DataMember] public int DeliveryPriceFreeAfterAmount { get; set; }
        [DataMember] public string DeliveryEula { get; set; }
        [DataMember] public string PickUpFormText { get; set; }
        [DataMember] public List<Question> PickUpFormQuestions { get; set; }

        /// <summary>
        /// Only these seven members are set here; the texts, amounts and ZipCodes keep their
        /// defaults (null or zero) until assigned.
        /// </summary>
        public Menu(long version, string header, List<MenuCategory> categories, List<Question> deliveryQuestions,
            List<MenuCard> menuItems, List<DeliveryDay> deliveryWorkingHours, List<Question> pickUpFormQuestions)
        {
            Version = version;
            Header = header;
            Categories = categories;
            DeliveryQuestions = deliveryQuestions;
            MenuItems = menuItems;
            DeliveryWorkingHours = deliveryWorkingHours;
            PickUpFormQuestions = pickUpFormQuestions;
        }

        /// <summary>
        /// Null when there is no item list or no item has the id; with repeated ids the first one
        /// wins.
        /// </summary>
        public MenuCard FindMenuItemById(int id)
        {
            return MenuItems == null ? null : MenuItems.FirstOrDefault(item => item.Id == id);
        }

        public void AddMenuItem(MenuCard item)
        {
            MenuItems.Add(item);
        }

        public void RemoveMenuItem(MenuCard item)
        {
            MenuItems.Remove(item);
        }

        /// <summary>
        /// The new version replaces the stored one and keeps its count in the cart.
        /// </summary>
        public void UpdateMenuItem(MenuCard item)
        {
            // The id must already be in the list: FindIndex gives -1 otherwise, and indexing with
            // -1 throws.
            int index = MenuItems.FindIndex(stored => stored.Id == item.Id);
            // Keeps the cart: a stored item with OrderCount 3 replaced by a fresh one with 0
            // leaves the new item at 3.
            item.OrderCount = MenuItems[index].OrderCount;
            MenuItems[index] = item;
        }

        public void AddCategory(MenuCategory category)
        {
            Categories.Add(category);
        }

        public void RemoveCategory(MenuCategory category)
        {
            Categories.Remove(category);
        }

        public void UpdateCategory(MenuCategory category)
        {
            Categories[Categories.FindIndex(stored => stored.Id == category.Id)] = category;
        }

        public void SortCategories()
        {
            // Ascending priority; List.Sort is not stable, so categories of equal priority may
            // swap places.
            Categories.Sort((first, second) => first.Priority.CompareTo(second.Priority));
        }

        public List<MenuCard> GetCartItems()
        {
            // No item list gives an empty list rather than null; the result is a new list, so
            // changing it leaves the menu alone.
            return MenuItems == null ? new List<MenuCard>() : MenuItems.Where(item => item.OrderCount > 0).ToList();
        }

        /// <summary>
        /// Gives the delivery and pick-up questions that have no answer yet the answer the user
        /// gave to the personal info question with the same id.
        /// </summary>
        public void ApplyAnswersFromModelQuestions()
        {
            var partnerInfo = Engine.Model.PartnerInfo;
            if (partnerInfo == null || partnerInfo.Questions == null)
            {
                return;
            }
            // Both question lists must be set; questions already answered in the form keep their
            // answers.
            foreach (var question in DeliveryQuestions.Concat(PickUpFormQuestions).Where(q => q.EnteredAnswer == null))
            {
                var modelQuestion = Question.GetQuestion(question.Id, partnerInfo.Questions);
                if (modelQuestion != null)
                {
                    // Assigns the same EnteredAnswer object, so both questions share it; a
                    // personal info question without an answer leaves null in place.
                    question.EnteredAnswer = modelQuestion.EnteredAnswer;
                }
            }
        }
    }
}
