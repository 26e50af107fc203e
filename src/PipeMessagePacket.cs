/*
 * Defines the XML message sent over the pipe: a Msg root element with Id and Rev attributes and
 * optional child elements. It is serialized to UTF-16 bytes and parsed back with one shared
 * XmlSerializer. Null fields are left out of the XML, so each message type fills only the fields
 * it uses.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MyVoiceConfTest
{
    [Serializable]
    [XmlRoot("Msg")]
    public class PipeMessagePacket
    {
        public const string MSG_VALUE_PARAM_OFFSET_MS = "OffsetMs";

        [XmlAttribute("Id")]
        public string Id;

        [XmlAttribute("Rev")]
        public string Revision;

        // Common
        public string Value;
        public string Host;
        public string IP;

        // AAR & Start Recording
        public string Mode;
        public string File;
        public string SoundLength;

        // Ack / Nack
        [XmlElement("Id")]
        public string AckNackId;
        public string Error;

        // LinkStatus 
        public string Link;
        public string Status;

        public byte[] SerializePacket()
        {
            MemoryStream stream = new MemoryStream();

            try
            {
                XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
                xmlNamespace.Add("", "");

                // With no XML declaration and the empty namespace, a packet with Id set starts
                // with "<Msg Id=", the marker MessagePipe splits on. UTF-16 little-endian without
                // a byte order mark matches the reader's Encoding.Unicode.
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.OmitXmlDeclaration = true;
                xmlSettings.Encoding = new UnicodeEncoding(false,false);

                XmlWriter writer = XmlWriter.Create(stream, xmlSettings);

                mXmlPipeMessagePacketFormatter.Serialize(writer, this, xmlNamespace);
                return stream.ToArray();
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to serialize data: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns null on any parse failure; MessagePipe uses that null to detect a packet cut off
        /// at the end of a read.
        /// </summary>
        public static PipeMessagePacket DeserializeMessage(byte[] xmlMessage)
        {
            MemoryStream stream = new MemoryStream(xmlMessage);
            try
            {
                return (PipeMessagePacket)mXmlPipeMessagePacketFormatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to deserialize data: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Value holds a JSON object of string pairs. An empty Value, or a parse failure (which is
        /// logged), gives an empty dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetValueDictionary()
        {
            System.Collections.Generic.Dictionary<string, string> dictItems = new System.Collections.Generic.Dictionary<string, string>();
            try
            {
                if (!string.IsNullOrEmpty(Value))
                {
                    dictItems = (System.Collections.Generic.Dictionary<string, string>)Newtonsoft.Json.JsonConvert.DeserializeObject(Value, typeof(System.Collections.Generic.Dictionary<string, string>));
                }
            }
            catch (Exception exc)
            {
                NetDataLib.Log.Info(string.Format("Failure to deserialize: {0}", exc));
            }

            return dictItems;
        }


        /// <summary>
        /// Null fields appear as empty parts between the semicolons.
        /// </summary>
        public override string ToString()
        {
            return Id + ";" + Mode + ";" + Host + ";" + IP + ";" + File + ";" + SoundLength;
        }

        private static XmlSerializer mXmlPipeMessagePacketFormatter = new XmlSerializer(typeof(PipeMessagePacket), "");
    }
}
