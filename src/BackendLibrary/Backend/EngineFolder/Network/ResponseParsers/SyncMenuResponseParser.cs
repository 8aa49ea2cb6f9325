/*
 * Turns a sync-menu XML string into a SyncMenuResponse. Parse first assigns a fresh response to
 * the static field, then reads the root attributes and the menu version and header, and hands the
 * categories and menu-items elements to helpers that fill that same field's add, remove and update
 * lists. It then copies optional delivery and pickup settings onto the menu. Entries to remove are
 * looked up among objects already held rather than built from the XML. Any exception raised while
 * parsing is logged and turned into a null result.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Questions;
using MenuItem = BackendLibrary.Backend.ModelFolder.MenuItem;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers {
	public class SyncMenuResponseParser
	{

        /// <summary>
        /// Shared by Parse and the category and menu-item helpers, which write straight into it.
        /// Parse must assign it before calling them, and each call replaces the previous result.
        /// </summary>
        private static SyncMenuResponse response;

        /// <summary>
        /// Returns null, rather than throwing, when parsing fails. A missing required attribute
        /// causes a NullReferenceException through .Value. A missing required element makes First()
        /// throw. A non-numeric value makes Convert fail. All of these are caught below and logged.
        /// </summary>
        public static SyncMenuResponse Parse(string inputXml)
        {
            try
            {
                response = new SyncMenuResponse();

                var xdoc = XDocument.Load(new StringReader(inputXml));

                // Leaves without logging, unlike the failures caught below.
                if (xdoc.Root == null)
                    return null;

                var root = xdoc.Root;
                // Both root attributes are required; if either is absent, .Value on null throws
                // and the whole parse returns null.
                response.CurrentServerTimestamp = Convert.ToInt64(root.Attribute("current-server-timestamp").Value);
                response.ProtocolVersion = root.Attribute("protocol-version").Value;

                // Descendants searches the whole tree, so this takes the first version element at
                // any depth, not only a direct child of the root.
                long menuVersion = Convert.ToInt64(root.Descendants("version").First().Attribute("value").Value);
                string rssUrl = root.Descendants("menu-screen-header").First().Value;
                // The text of the first menu-screen-header element is the second constructor
                // argument. The remaining fields start as null and are filled by the optional
                // blocks below.
                response.Menu = new Menu(menuVersion, rssUrl, null, null, null, null, null);

                if(root.Descendants("menu-screen-text").Any())
                    response.Menu.MenuScreenText = root.Descendants("menu-screen-text").First().Value;

                // Both categories and menu-items are required, because First() throws when the
                // element is absent. The add, remove and update children inside them are each
                // optional.
                ParseMenuCategories(root.Descendants("categories").First());

                ParseMenuItems(root.Descendants("menu-items").First());

                if (xdoc.Descendants("delivery-form-questions").Any())
                {
                    var deliveryQuestionsElement = xdoc.Descendants("delivery-form-questions").First();

                    // Question parsing is shared with GetPartnerInfoResponseParser. The list is
                    // then reordered with Question.PriorityComparator before it is stored.
                    var deliveryQuestions = GetPartnerInfoResponseParser.ParseQuestions(deliveryQuestionsElement);

                    deliveryQuestions.Sort(Question.PriorityComparator);

                    response.Menu.DeliveryQuestions = deliveryQuestions;
                }

                if (xdoc.Descendants("delivery-form-text").Any())
                {
                    response.Menu.DeliveryFormText = root.Descendants("delivery-form-text").First().Value;
                }

                if (xdoc.Descendants("minimal-delivery-order").Any())
                {
                    // Once the element is present, its amount attribute is required and must be an
                    // integer.
                    response.Menu.MinimalDeliveryOrderAmount = Convert.ToInt32(root.Descendants("minimal-delivery-order").First().Attribute("amount").Value);
                }
                
                if (xdoc.Descendants("delivery-working-hours").Any())
                {
                    var deliveryWorkingHours = xdoc.Descendants("delivery-working-hours").First();

                    // When the block is present, a value-to-show element inside it is also
                    // required. Without it, First() throws and the whole parse fails even though
                    // the day list was already built.
                    var parsedDeliveryWorkingHours = ParseDeliveryWorkingHours(deliveryWorkingHours);

                    response.Menu.DeliveryWorkingHoursText = deliveryWorkingHours.Descendants("value-to-show").First().Value;
                    response.Menu.DeliveryWorkingHours = parsedDeliveryWorkingHours;
                }

                if (xdoc.Descendants("delivery-accepted-zip-codes").Any())
                {
                    var delivery_zipcodes = xdoc.Descendants("delivery-accepted-zip-codes").First();

                    // Zip codes are stored as integers, so a value written as 01234 is kept as
                    // 1234.
                    response.Menu.ZipCodes = ParseZipCodes(delivery_zipcodes);
                }

                if (xdoc.Descendants("delivery-price").Any())
                {
                    var delivery_price = xdoc.Descendants("delivery-price").First();

                    // The amount attribute is required once delivery-price exists. The free-after
                    // threshold is optional.
                    response.Menu.DeliveryPriceAmount = Convert.ToInt32(delivery_price.Attribute("amount").Value);
                    if (delivery_price.Attribute("free-after-amount") != null)
                    {
                        response.Menu.DeliveryPriceFreeAfterAmount = Convert.ToInt32(delivery_price.Attribute("free-after-amount").Value);
                    }
                    else
                    {
                        // int.MinValue stands in for an absent free-after-amount attribute. For
                        // example, amount="300" with no threshold gives DeliveryPriceAmount 300
                        // and DeliveryPriceFreeAfterAmount int.MinValue.
                        response.Menu.DeliveryPriceFreeAfterAmount = int.MinValue;
                    }
                }

                if (xdoc.Descendants("delivery-eula-link").Any())
                {
                    var delivery_eula_link = xdoc.Descendants("delivery-eula-link").First();

                    response.Menu.DeliveryEula = delivery_eula_link.Value;
                }

                if (xdoc.Descendants("pickup-form-questions").Any())
                {
                    var pickupFormElement = xdoc.Descendants("pickup-form-questions").First();

                    // Pickup questions go through the same shared parser and priority sort as the
                    // delivery questions above.
                    var pickupQuestions = GetPartnerInfoResponseParser.ParseQuestions(pickupFormElement);
                    
                    pickupQuestions.Sort(Question.PriorityComparator);

                    response.Menu.PickUpFormQuestions = pickupQuestions;
                }

                if (xdoc.Descendants("pickup-form-text").Any())
                {
                    response.Menu.PickUpFormText = root.Descendants("pickup-form-text").First().Value;
                }

                return response;
            }
            catch (NullReferenceException e)
            {
                LpLogger.LOG_E("Error during parsing sync-menu (parameter not defined): " + e, null, null);
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing sync-menu: " + e, null, null);
            }
            return null;
        }

        /// <summary>
        /// Reads the value attribute of every zip-code element at any depth, in document order.
        /// Duplicates are kept, and one non-numeric value makes the whole sync parse fail.
        /// </summary>
        private static List<int> ParseZipCodes(XElement zipCodesElement)
        {
            List<int> parsedZipCodes = new List<int>();

            IEnumerable<XElement> zipCodes = zipCodesElement.Descendants("zip-code");

            parsedZipCodes.AddRange(zipCodes.Select(element => Convert.ToInt32(element.Attribute("value").Value)));

            return parsedZipCodes;
        }

        /// <summary>
        /// Builds one DeliveryDay per day element at any depth, keeping document order. The from
        /// and to values are passed on as raw strings, without checking them as times.
        /// </summary>
        private static List<DeliveryDay> ParseDeliveryWorkingHours(XElement daysElement)
        {
            List<DeliveryDay> parsedWorkingHours = new List<DeliveryDay>();
            
            IEnumerable<XElement> days = daysElement.Descendants("day");

            parsedWorkingHours.AddRange(days.Select(ParseDayItem));

            return parsedWorkingHours;
        }

        /// <summary>
        /// The name, from and to attributes are all required. A missing one throws
        /// NullReferenceException, which Parse catches.
        /// </summary>
        private static DeliveryDay ParseDayItem(XElement element)
        {
            string dayName = element.Attribute("name").Value;
            string deliveryWorkingHoursStart = element.Attribute("from").Value;
            string deliveryWorkingHoursEnd = element.Attribute("to").Value;

            return new DeliveryDay(dayName, deliveryWorkingHoursStart, deliveryWorkingHoursEnd);
        }

        /// <summary>
        /// Each of add, remove and update gets a new list only when its element exists, so an
        /// absent section leaves that property untouched on the fresh response. Only the first
        /// element of each kind is read.
        /// </summary>
        private static void ParseMenuCategories(XElement categoriesElement)
        {
            if (categoriesElement.Descendants("add").Any())
            {
                response.CategoriesToAdd = new List<MenuCategory>();
                SetCategoriesCollection(response.CategoriesToAdd, categoriesElement.Descendants("add").First());
            }

            if (categoriesElement.Descendants("remove").Any())
            {
                response.CategoriesToRemove = new List<MenuCategory>();
                SetCategoriesRemoveCollection(response.CategoriesToRemove, categoriesElement.Descendants("remove").First());
            }

            if (categoriesElement.Descendants("update").Any())
            {
                response.CategoriesToUpdate = new List<MenuCategory>();
                SetCategoriesCollection(response.CategoriesToUpdate, categoriesElement.Descendants("update").First());
            }

        }

        /// <summary>
        /// Removal entries carry only an id. Each id is resolved through
        /// MenuCategory.FindCategoryById, and ids that resolve to null are dropped afterwards, so
        /// the list holds only matches.
        /// </summary>
        private static void SetCategoriesRemoveCollection(List<MenuCategory> categories, XElement root)
        {
            IEnumerable<XElement> categoriesElements = root.Descendants("category");

            categories.AddRange(categoriesElements.Select(ParseCategoryToRemove));
            categories.RemoveAll(category => category == null);
        }

        private static MenuCategory ParseCategoryToRemove(XElement categoryElement)
        {
            var id = Convert.ToInt32(categoryElement.Attribute("id").Value);

            return MenuCategory.FindCategoryById(id);
        }

        /// <summary>
        /// Used for both add and update. Both need full category data and get no null filtering, so
        /// one malformed category fails the whole parse.
        /// </summary>
        private static void SetCategoriesCollection(List<MenuCategory> categories, XElement root)
        {
            IEnumerable<XElement> categoriesElements = root.Descendants("category");

            categories.AddRange(categoriesElements.Select(ParseCategory));
        }

        /// <summary>
        /// The id, version and priority attributes and a name element are required. Description is
        /// optional and stays unset when absent, and the last constructor argument is passed as
        /// null.
        /// </summary>
        private static MenuCategory ParseCategory(XElement categoryElement)
        {
            var id = Convert.ToInt32(categoryElement.Attribute("id").Value);
            var version = Convert.ToInt64(categoryElement.Attribute("version").Value);
            var priority = Convert.ToInt32(categoryElement.Attribute("priority").Value);
            string name = categoryElement.Descendants("name").First().Value;

            var cat = new MenuCategory(version, id, priority, name, null);

            if (categoryElement.Descendants("description").Any()) {
				cat.Description = categoryElement.Descendants("description").First().Value;
			}

            return cat;
        }

        /// <summary>
        /// Mirrors ParseMenuCategories: each of add, remove and update is optional, gets its own
        /// new list and uses only its first matching element.
        /// </summary>
        private static void ParseMenuItems(XElement menuItemsElement)
        {
            if (menuItemsElement.Descendants("add").Any())
            {
                response.MenuItemsToAdd = new List<MenuCard>();
                SetMenuItemsCollection(response.MenuItemsToAdd, menuItemsElement.Descendants("add").First());
            }

            if (menuItemsElement.Descendants("remove").Any())
            {
                response.MenuItemsToRemove = new List<MenuCard>();
                SetMenuItemsRemoveCollection(response.MenuItemsToRemove, menuItemsElement.Descendants("remove").First());
            }

            if (menuItemsElement.Descendants("update").Any())
            {
                response.MenuItemsToUpdate = new List<MenuCard>();
                SetMenuItemsCollection(response.MenuItemsToUpdate, menuItemsElement.Descendants("update").First());
            }
        }

        /// <summary>
        /// Plain menu items and coupons are resolved the same way, by their id attribute through
        /// Engine.Model.Menu.FindMenuItemById. Items come before coupons in the list, and ids with
        /// no match are removed.
        /// </summary>
        private static void SetMenuItemsRemoveCollection(List<MenuCard> menuItems, XElement root)
        {
            IEnumerable<XElement> menuItemsElements = root.Descendants("menu-item");

            menuItems.AddRange(menuItemsElements.Select(ParseMenuItemToRemove));

            var menuCouponElements = root.Descendants("coupon");

            menuItems.AddRange(menuCouponElements.Select(ParseMenuItemToRemove));
            menuItems.RemoveAll(item => item == null);
        }

        /// <summary>
        /// Serves both menu-item and coupon elements. Here coupons are identified by id, whereas
        /// the add and update path reads card-id.
        /// </summary>
        private static MenuCard ParseMenuItemToRemove(XElement menuItemElement)
        {
            var id = Convert.ToInt32(menuItemElement.Attribute("id").Value);

            return Engine.Model.Menu.FindMenuItemById(id);
        }

        /// <summary>
        /// Plain items are added before coupons. The RemoveAll drops coupons whose type
        /// ParseMenuCoupon does not recognise, since that method returns null for them.
        /// </summary>
        private static void SetMenuItemsCollection(List<MenuCard> menuItems, XElement root)
        {
            IEnumerable<XElement> menuItemsElements = root.Descendants("menu-item");
            menuItems.AddRange(menuItemsElements.Select(ParseMenuItem));

            IEnumerable<XElement> menuCouponElements = root.Descendants("coupon");
            menuItems.AddRange(menuCouponElements.Select(ParseMenuCoupon));
            menuItems.RemoveAll(item => item == null);
        }

        /// <summary>
        /// Coupons take their category from section-id and their priority from a child element's
        /// value attribute, unlike plain items, which use attributes on the element itself.
        /// </summary>
        private static MenuCard ParseMenuCoupon(XElement menuCouponElement)
        {
            var id = Convert.ToInt32(menuCouponElement.Attribute("card-id").Value);
            var version = Int64.Parse(menuCouponElement.Attribute("version").Value);
            var categoryId = Convert.ToInt32(menuCouponElement.Attribute("section-id").Value);
            var priority = Convert.ToInt32(menuCouponElement.Descendants("priority").First().Attribute("value").Value);
            var previewTxt = menuCouponElement.Descendants("previewtext").First().Value;
			// Optional text falls back to fixed defaults: short-description to an empty string,
			// offer-details to null and custom-text-price to an empty string. A missing
			// expiration-timestamp becomes 0.
			var shortDescriptionText = "";
			if (menuCouponElement.Descendants("short-description").Any()) {
				shortDescriptionText = menuCouponElement.Descendants("short-description").First().Value;
			}
			string offerDetails = null;
			if (menuCouponElement.Descendants("offer-details").Any()) {
				offerDetails = menuCouponElement.Descendants("offer-details").First().Value;
			}
            // The type attribute is required and chooses the card kind; only the exact strings
            // offer and present produce a card.
            var type = menuCouponElement.Attribute("type").Value;
			var priceText = "";
			if (menuCouponElement.Descendants("custom-text-price").Any()) {
				priceText = menuCouponElement.Descendants("custom-text-price").First().Value;
			}
			long expirationDate = 0;
			if (menuCouponElement.Attribute("expiration-timestamp") != null) {
				expirationDate = Convert.ToInt64(menuCouponElement.Attribute("expiration-timestamp").Value);
			}

            switch(type) {
				case "offer":
				{
					OfferButtonOpenUrl offerButtonOpenUrl = null;
					OfferButtonCall offerButtonCall = null;
				
					// The attribute name open-in-full-brower is read exactly as written.
					// Convert.ToBoolean accepts true or false in any case and throws on other text
					// such as 1.
					if(menuCouponElement.Descendants("open-url-button-offer").Any()) {
						var buttonText = menuCouponElement.Descendants("open-url-button-offer").First().Descendants("text").First().Value;
						var buttonUrl = menuCouponElement.Descendants("open-url-button-offer").First().Descendants("url").First().Value;
						var openInFullBrowser = Convert.ToBoolean(menuCouponElement.Descendants("open-url-button-offer").First().Attribute("open-in-full-brower").Value);
						offerButtonOpenUrl = new OfferButtonOpenUrl(buttonText, buttonUrl, openInFullBrowser);
					}
				
					// Each button is built only when its element exists and otherwise stays null.
					// Once the element is present, its text child and its url or phone child are
					// required.
					if(menuCouponElement.Descendants("call-button-offer").Any()) {
						var buttonText = menuCouponElement.Descendants("call-button-offer").First().Descendants("text").First().Value;
						var phone = menuCouponElement.Descendants("call-button-offer").First().Descendants("phone").First().Value;
						offerButtonCall = new OfferButtonCall(buttonText, phone);
					}
				
					var offer = new Offer(id, version, previewTxt, shortDescriptionText, offerDetails, priority, categoryId, expirationDate, offerButtonOpenUrl, offerButtonCall);
					return new MenuCard(offer);
				}
				case "present": {
					ValidationInformation validationInformation;
					// When client-coupon-id is present, generation-timestamp and server-id become
					// required too. Without it, all three values are 0.
					if(menuCouponElement.Attribute("client-coupon-id") != null) {
						var couponId = Convert.ToInt32(menuCouponElement.Attribute("client-coupon-id").Value);
						var gTimestamp = Convert.ToInt64(menuCouponElement.Attribute("generation-timestamp").Value);
						var serverId = Convert.ToInt32(menuCouponElement.Attribute("server-id").Value);
						validationInformation = new ValidationInformation(couponId, gTimestamp, serverId);
					} else {
						validationInformation = new ValidationInformation(0, 0, 0);
					}
				
					// coupon-price is required for a present, unlike the optional price on plain
					// menu items.
					var couponPriceElement = menuCouponElement.Descendants("coupon-price").First();
					var couponPrice = Convert.ToInt32(couponPriceElement.Attribute("value").Value);
					// Visibility defaults to true. Only an explicit visible attribute, such as
					// visible="false", hides the price.
					var priceVisible = couponPriceElement.Attribute("visible") == null || Convert.ToBoolean(couponPriceElement.Attribute("visible").Value);
				
					// Only the presence of this element counts; any content or attributes on it
					// are ignored.
					var hasCountDown = menuCouponElement.Descendants("show-timer-on-validation-screen").Any();
				
					// Defaults to true, so a coupon without move-to-hidden-after-use behaves as if
					// its value were true.
					var moveToHidden = true;
					if(menuCouponElement.Descendants("move-to-hidden-after-use").Any()) {
						moveToHidden = Convert.ToBoolean(menuCouponElement.Descendants("move-to-hidden-after-use").First().Attribute("value").Value);
					}
				
					var digitalValidationCode = "";
					var qrCodeString = "";
					// When the element is present, its value attribute is required but
					// qrcode-string is optional. Both default to empty strings when the element is
					// absent.
					if(menuCouponElement.Descendants("digital-validation-code").Any()) {
						digitalValidationCode = menuCouponElement.Descendants("digital-validation-code").First().Attribute("value").Value;
						var qrCodeAttribute = menuCouponElement.Descendants("digital-validation-code").First().Attribute("qrcode-string");
						if(qrCodeAttribute != null) {
							qrCodeString = qrCodeAttribute.Value;
						}
					}
				
					var present = new Present(id, version, previewTxt, shortDescriptionText, offerDetails, priority, validationInformation, couponPrice, categoryId, expirationDate, moveToHidden, priceText, digitalValidationCode, hasCountDown, priceVisible, qrCodeString);
					return new MenuCard(present);
				}
			}
            // Reached for any other type value. The null is removed later by
            // SetMenuItemsCollection.
            return null;
        }

        /// <summary>
        /// The id, version, priority and category-id attributes and a previewtext element are
        /// required. A missing description becomes an empty string.
        /// </summary>
        private static MenuCard ParseMenuItem(XElement menuItemElement)
        {
            var id = Convert.ToInt32(menuItemElement.Attribute("id").Value);
            var version = Convert.ToInt64(menuItemElement.Attribute("version").Value);
            var priority = Convert.ToInt32(menuItemElement.Attribute("priority").Value);
            var categoryId = Convert.ToInt32(menuItemElement.Attribute("category-id").Value);
            var previewTxt = menuItemElement.Descendants("previewtext").First().Value;
			var descr = "";
			if (menuItemElement.Descendants("description").Any()) {
				descr = menuItemElement.Descendants("description").First().Value;
			}
            // The constructor receives 0 and false. A price element, when present, then overrides
            // Price and PriceVisible.
            var menuItem = new MenuItem(version, id, priority, categoryId, previewTxt, descr, 0, false);
			
			if (menuItemElement.Descendants("price").Any()) {
				var menuItemPriceTag = menuItemElement.Descendants("price").First();
				menuItem.Price = Convert.ToInt32(menuItemPriceTag.Attribute("value").Value);
                // As with coupon prices, visibility is true unless a visible attribute says
                // otherwise.
                menuItem.PriceVisible = menuItemPriceTag.Attribute("visible") == null || Convert.ToBoolean(menuItemPriceTag.Attribute("visible").Value);
			}

            return new MenuCard(menuItem);
        }
	}
}
