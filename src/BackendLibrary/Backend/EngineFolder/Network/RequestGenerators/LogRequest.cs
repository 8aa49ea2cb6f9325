/*
 * Serializes client log data as XML for the server. GenerateSingleLogTag turns one entry into a
 * standalone log element with no declaration. GenerateLogs wraps caller-supplied log markup and an
 * optional blackbox payload in a request of type log, writing the common attributes inline instead
 * of through StartRequest. Generate uses the model's client id, while GenerateCrashLogs accepts
 * any id; failures become an empty string or null instead of exceptions.
 */
#region

using System;
using System.Text;
using System.Xml;
using BackendLibrary.Backend.Logger;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class LogRequest : Request
    {
        /// <summary>
        /// Example: level error with logId 42 gives a log element with id, timestamp and level
        /// attributes and the entry as CDATA. Level info with the same logId omits the id
        /// attribute.
        /// </summary>
        public static string GenerateSingleLogTag(string level, string logId, string entry)
        {
            try
            {
                var sb = new StringBuilder();

                var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = Encoding.UTF8 };
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartElement("log");
                    if (!string.IsNullOrEmpty(logId) && level == "error")
                    {
                        writer.WriteAttributeString("id", logId);
                    }
                    writer.WriteAttributeString("timestamp", EngineUtils.CurrentTimestampMilis.ToString());
                    writer.WriteAttributeString("level", level);
                    writer.WriteCData(entry);
                    writer.WriteEndElement();
                }
                return sb.ToString().Replace("utf-16", "utf-8");
            }
            catch (Exception e)
            {
                // Any failure returns an empty string rather than null.
                LpLogger.LOG_W("Cant generate single log", e);
                return "";
            }
        }

        /// <summary>
        /// This is the ordinary upload path: it uses the engine model's ClientId and never treats
        /// the data as a crash log.
        /// </summary>
        public static string Generate(string logs, string blackbox)
        {
            return GenerateLogs(Engine.Model.ClientId, logs, blackbox, false);
        }

        /**
         * Generates crash logs for the given clientID,
         * also when the clientID is empty
         */

        public static string GenerateCrashLogs(string clientId, string logs)
        {
            return GenerateLogs(clientId, logs, null, true);
        }

        private static string GenerateLogs(string clientId, string logs, string blackbox, bool isCrashLog)
        {
            var sb = new StringBuilder();
            // The Encoding setting has no effect on this output, because a StringBuilder target
            // still declares utf-16. The Replace before returning renames it.
            var settings = new XmlWriterSettings { Encoding = Encoding.UTF8 };
            try
            {
                // Only a crash log may go out without a client id. An ordinary log with a null or
                // empty id yields null before any XML is written.
                if (string.IsNullOrEmpty(clientId) && !isCrashLog)
                {
                    return null;
                }
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartElement("request");
                    writer.WriteAttributeString("type", "log");
                    writer.WriteAttributeString("client-id", clientId);
                    writer.WriteAttributeString("build", LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString());
                    writer.WriteAttributeString("platform-id", LpBackend.Instance.PlatformConfiguration.PlatformNumber.ToString());
                    writer.WriteAttributeString("protocol-version", LpBackend.Instance.PlatformConfiguration.ProtocolVersion);
                    writer.WriteAttributeString("timestamp", EngineUtils.CurrentTimestampMilis.ToString());
                    // logs is written raw and unescaped, so it must already be well-formed markup,
                    // such as log elements from GenerateSingleLogTag. A null value adds nothing.
                    if (logs != null)
                    {
                        writer.WriteRaw(logs);
                    }
                    // The blackbox element is left open here. The WriteEndElement below then
                    // closes it and Close finishes the request element; without a blackbox, that
                    // same call closes request.
                    if (blackbox != null)
                    {
                        writer.WriteStartElement("blackbox");
                        writer.WriteAttributeString("version", "8");
                        writer.WriteCData(blackbox);
                    }

                    writer.WriteEndElement();
                    writer.Close();
                }
                return sb.ToString().Replace("utf-16", "utf-8");
            }
            catch (Exception e)
            {
                // Any exception is logged as a warning and reported as null, the same value
                // returned when the client id is missing.
                LpLogger.LOG_W("exception during generate logs", e);
                return null;
            }
        }
    }
}
