/*
 * Base for the request generators. A subclass writes with an XmlWriter, starts through one of the
 * Start methods, adds its own attributes and optional child tags, then closes the writer. Both
 * Start methods write the declaration and open request with type and protocol-version, leaving the
 * element open. StartRequest also adds client-id from Engine.Model, which StartRegisterRequest
 * omits. Every attribute must be written before AddApplicationTag or AddDeviceIdsTag, since those
 * open child elements.
 */
using System.Text;
using System.Xml;
using Com.Google.LP.Util;

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    /// <summary>
    ///     Smart request.
    /// </summary>
    public abstract class Request
    {
        private const int Alaska = 9;

        /// <summary>
        /// Sent as the protocol-version attribute of each request, converted with ToString.
        /// </summary>
        private const int ProtocolVersion = Alaska;

        /// <summary>
        /// Same start as StartRequest but without client-id. The request element is left open for
        /// the caller to add attributes and close.
        /// </summary>
        protected static void StartRegisterRequest(XmlWriter writer, string type)
        {
            writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            writer.WriteStartElement("request");
            writer.WriteAttributeString("type", type);
            writer.WriteAttributeString("protocol-version", ProtocolVersion.ToString());
        }

        /// <summary>
        /// The client-id attribute carries whatever ClientId the model holds at call time, and the
        /// request element is left open.
        /// </summary>
        protected static void StartRequest(XmlWriter writer, string type)
        {
            writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            writer.WriteStartElement("request");
            writer.WriteAttributeString("type", type);
            writer.WriteAttributeString("protocol-version", ProtocolVersion.ToString());
            writer.WriteAttributeString("client-id", Engine.Model.ClientId);
        }

        /// <summary>
        /// Writes a complete application child element with the app version and build number from
        /// the platform configuration. It must follow the request's attributes, because opening a
        /// child ends the attribute list.
        /// </summary>
        protected static void AddApplicationTag(XmlWriter writer)
        {
            writer.WriteStartElement("application");
            writer.WriteAttributeString("version", LpBackend.Instance.PlatformConfiguration.ApplicationVersion);
            writer.WriteAttributeString("build", LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the device-ids element. device-id-udi and ad-tracking-enabled are always written,
        /// each other ID only when non-empty, and then one imei child for each entry of ImeiList.
        /// </summary>
        protected static void AddDeviceIdsTag(XmlWriter writer)
        {
            writer.WriteStartElement("device-ids");
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceId))
            {
                writer.WriteAttributeString("device-id", LpBackend.Instance.PlatformConfiguration.DeviceId);
            }
            // Util.GenerateUdi receives every raw device ID, empty or not, plus OS name, platform
            // number and Android fingerprint. Its result is written as device-id-udi.
            string uid = Util.GenerateUdi(
                    LpBackend.Instance.PlatformConfiguration.DeviceId,
                    LpBackend.Instance.PlatformConfiguration.DeviceIdIphone6,
                    LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneAdvertising,
                    LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneForVendor,
                    LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid,
                    LpBackend.Instance.PlatformConfiguration.OSName,
                    LpBackend.Instance.PlatformConfiguration.PlatformNumber.ToString(),
                    LpBackend.Instance.PlatformConfiguration.AndroidFingerprint);
            writer.WriteAttributeString("device-id-udi", uid);
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphone6))
            {
                writer.WriteAttributeString("device-id-ios6", LpBackend.Instance.PlatformConfiguration.DeviceIdIphone6);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneAdvertising))
            {
                writer.WriteAttributeString("device-id-advertising",
                        LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneAdvertising);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneForVendor))
            {
                writer.WriteAttributeString("device-id-for-vendor",
                        LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneForVendor);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid))
            {
                writer.WriteAttributeString("device-id-android",
                        LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid);
            }

            // Written as the literal "true" or "false".
            writer.WriteAttributeString("ad-tracking-enabled",
                LpBackend.Instance.PlatformConfiguration.IphoneAdTrackingEnabled ? "true" : "false");


            // Included only when ModelCache reports a saved last client id.
            if (Storage.ModelCache.LastClientIdExist()) {
                writer.WriteAttributeString("last-client-id-ok-da", Storage.ModelCache.GetLastClientId());
            }

            // The imei children come last because XmlWriter accepts no more attributes on
            // device-ids once a child element is open; a null list writes none.
            if (LpBackend.Instance.PlatformConfiguration.ImeiList != null)
            {
                foreach (string imei in LpBackend.Instance.PlatformConfiguration.ImeiList)
                {
                    writer.WriteStartElement("imei");
                    writer.WriteAttributeString("id", imei);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        private static void WriteChecksumAttribute(XmlWriter writer)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(LpBackend.Instance.PlatformConfiguration.DeviceId))
            {
                sb.Append(LpBackend.Instance.PlatformConfiguration.DeviceId);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphone6))
            {
                sb.Append(LpBackend.Instance.PlatformConfiguration.DeviceIdIphone6);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneAdvertising))
            {
                sb.Append(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneAdvertising);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneForVendor))
            {
                sb.Append(LpBackend.Instance.PlatformConfiguration.DeviceIdIphoneForVendor);
            }
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid))
            {
                sb.Append(LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid);
            }
            sb.Append("watch");
            string crc1 = Utils.Crypto.CalculateCRC32(sb.ToString());
            var osSb = new StringBuilder();
            osSb.Append(LpBackend.Instance.PlatformConfiguration.OSName);
            osSb.Append(LpBackend.Instance.PlatformConfiguration.PlatformNumber);
            osSb.Append("dogs");
            string crc2 = Utils.Crypto.CalculateCRC32(osSb.ToString());
            writer.WriteAttributeString("device-id-udi", (crc1 + crc2).ToLower());
        }
    }
}
