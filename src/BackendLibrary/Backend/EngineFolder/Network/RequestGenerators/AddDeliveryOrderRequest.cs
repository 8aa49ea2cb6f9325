/*
 * Builds the add-delivery-order request from the engine's current menu. It sends the delivery
 * option, the answers to the question set that matches that option, and every cart item with its
 * order count.
 */
#region

using System.Text;
using System.Xml;
using BackendLibrary.Backend.ModelFolder;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class AddDeliveryOrderRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "add-delivery-order");
                // Any menu type other than DELIVERY is sent as pickup. The branch below uses the
                // same test, so the option and the answered question set always agree.
                string type = (Engine.Model.Menu.Type == Menu.MenuType.DELIVERY ? "delivery" : "pickup");
                writer.WriteStartElement("delivery-option");
                writer.WriteAttributeString("type", type);
                writer.WriteEndElement();
                writer.WriteStartElement("delivery-form-answers");
                if (Engine.Model.Menu.Type == Menu.MenuType.DELIVERY)
                {
                    SyncRequest.WriteQuestions(Engine.Model.Menu.DeliveryQuestions, writer);
                }
                else
                {
                    SyncRequest.WriteQuestions(Engine.Model.Menu.PickUpFormQuestions, writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("menu-items");
                // Each cart entry becomes one menu-item element; an empty cart still sends an
                // empty menu-items element.
                foreach (var menuItem in Engine.Model.Menu.GetCartItems())
                {
                    writer.WriteStartElement("menu-item");
                    writer.WriteAttributeString("id", menuItem.Id.ToString());
                    writer.WriteAttributeString("count", menuItem.OrderCount.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Close();
            }
            // A writer backed by a StringBuilder declares utf-16 in its XML header, and the
            // Replace renames it to utf-8.
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
