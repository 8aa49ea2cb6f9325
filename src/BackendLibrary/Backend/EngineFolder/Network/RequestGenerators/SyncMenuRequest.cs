/*
 * Builds the sync-menu request that reports which menu data the client already holds. It sends the
 * menu version, the id and version of every menu item and category, and, when the delivery feature
 * is active, the ids of the delivery form questions. With no menu in the model, the same elements
 * are still written, with version 1 and empty lists.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    //<request type="sync-menu" build="11" client-id="ID-JSON-TEST" platform-id="2" protocol-version="2" timestamp="TIMESTAMP">
    //<version value="INT"/>
    //<menu-items>
    //<menu-item id="INT" version="INT" />*
    //</menu-items>
    //<categories>
    //  <category id="INT" version="INT"/>
    //</categories>
    //<delivery-form-questions>
    //    <question id="INT"/>
    //</delivery-form-questions>
    //</request>
    public class SyncMenuRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "sync-menu");
                writer.WriteStartElement("version");
                // Without a menu the version is the literal 1; otherwise Menu.Version is sent as
                // text, so a menu at version 5 sends value 5.
                if (Engine.Model.Menu != null)
                {
                    writer.WriteAttributeString("value", Engine.Model.Menu.Version.ToString());
                }
                else
                {
                    writer.WriteAttributeString("value", "1");
                }
                writer.WriteEndElement();

                writer.WriteStartElement("menu-items");
                // The null check is repeated for each section, so a missing menu still yields the
                // menu-items and categories elements, only empty.
                if (Engine.Model.Menu != null)
                {
                    foreach (var menuItem in Engine.Model.Menu.MenuItems)
                    {
                        writer.WriteStartElement("menu-item");
                        writer.WriteAttributeString("id", menuItem.Id.ToString());
                        writer.WriteAttributeString("version", menuItem.Version.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteStartElement("categories");
                if (Engine.Model.Menu != null)
                {
                    foreach (var category in Engine.Model.Menu.Categories)
                    {
                        writer.WriteStartElement("category");
                        writer.WriteAttributeString("id", category.Id.ToString());
                        writer.WriteAttributeString("version", category.Version.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                // The whole delivery-form-questions element is omitted unless the delivery feature
                // is active. If the feature is active but there is no menu, the element is present
                // and empty. Only question ids are sent, without versions.
                if (Engine.Model.IsFeatureActive("delivery"))
                {
                    writer.WriteStartElement("delivery-form-questions");
                    if (Engine.Model.Menu != null)
                    {
                        foreach (var menuAddressQuestion in Engine.Model.Menu.DeliveryQuestions)
                        {
                            writer.WriteStartElement("question");
                            writer.WriteAttributeString("id", menuAddressQuestion.Id.ToString());
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
