using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace InsertPlusNS.Helpers
{
    /// <summary>
    /// Static helpers that turn objects into compact XML with no declaration and no namespace
    /// attributes, and read such XML back.
    /// </summary>
    public class InsertPlusSerializer
    {
        #region Class-Methods
        /// <summary>
        /// Serializes an object to an string. Supports properties and classes
        /// as property members.
        /// </summary>
        /// <param name="inObject">Object to serialize. Pass in as an object reference.</param>
        /// <returns>Serialized string.</returns>
        public static string SerializeSingleObject<T>(T inObject)
        {
            XmlWriter writer = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // We don't really need a string builder since we can implictly cast
                // but we will leave it this way in case the calling process actually
                // wants the string builder...
                StringBuilder sb = new StringBuilder();

                XmlWriterSettings settings = new XmlWriterSettings();

                //add some parameters to remove all documents information
                // starting from the xml document.
                settings.OmitXmlDeclaration = true;
                // Without indentation the output is a single line with no whitespace between
                // elements.
                settings.Indent = false;

                // The writer appends to sb, so sb only holds the full text once Serialize has
                // returned.
                writer = XmlTextWriter.Create(sb, settings);

                // Mapping the empty prefix to the empty namespace stops the serializer from
                // writing the xsi and xsd declarations on the root element.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                //set an empty namepsace
                ns.Add(string.Empty, string.Empty);

                serializer.Serialize(writer, inObject, ns);

                return sb.ToString();
            }
            catch
            {
                // Rethrowing with a bare throw keeps the original stack trace while the finally
                // block still closes the writer.
                throw; // pass the exception upwards
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Serializes an object to an string. Supports properties and classes
        /// as property members.
        /// </summary>
        /// <param name="inObject">Object to serialize. Pass in as an object reference.</param>
        /// <returns>Serialized string.</returns>
        public static string SerializeObjectCollection(object inObject, Type theType)
        {
            XmlWriter writer = null;

            try
            {
                // Create an XmlSerializer instance (and specify type of object to serialize).
                // For generics use: typeof(List<SearchResult>)
                XmlSerializer serializer = new XmlSerializer(theType);

                // We don't really need a string builder since we can implictly cast
                // but we will leave it this way in case the calling process actually
                // wants the string builder...
                StringBuilder sb = new StringBuilder();

                // Indent is left at its default here, so collections come out in the writer's
                // default layout, unlike the single-object method.
                XmlWriterSettings settings = new XmlWriterSettings();
                //add some parameters to remove all documents information
                // starting from the xml document.
                settings.OmitXmlDeclaration = true;

                writer = XmlTextWriter.Create(sb, settings);

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                //set an empty namepsace
                ns.Add(string.Empty, string.Empty);

                // Serialize using the XmlWriter.
                serializer.Serialize(writer, inObject, ns);

                return sb.ToString();
            }
            catch
            {
                throw; // pass the exception upwards
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Deserializes an xml string into an object
        /// </summary>
        /// <param name="xmlizedString">Xml string to serialize</param>
        /// <returns>Deserialized object.</returns>
        public static T DeSerializeSingleObject<T>(string xmlizedString)
        {
            // The stream is disposed in finally, so it is released whether deserialization
            // succeeds or throws.
            MemoryStream ms = null;
            try
            {

                XmlSerializer s = new XmlSerializer(typeof(T));

                ms = new MemoryStream(StringToUTF8ByteArray(xmlizedString));

                // The cast throws InvalidCastException if the XML root maps to a type not
                // assignable to T.
                return ((T)s.Deserialize(XmlReader.Create(ms, CreateSafeReaderSettings())));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
        }
        /// <summary>
        /// Returns an object of theType; the caller must cast it, and an XML root that does not
        /// match theType makes Deserialize throw.
        /// </summary>
        public static object DeSerializeObjectCollection(string xmlizedString, Type theType)
        {
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream(StringToUTF8ByteArray(xmlizedString));

                XmlSerializer s = new XmlSerializer(theType);

                return (s.Deserialize(XmlReader.Create(ms, CreateSafeReaderSettings())));
            }
            catch
            {
                throw;
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }

        }

        /// <summary>
        /// Turns DTDs off and sets no resolver, so input cannot pull in external entities or files;
        /// a DTD in the input makes reading throw.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            return readerSettings;
        }

        /// <summary>
        /// The bytes carry no BOM, and the reader takes them as UTF-8, matching this encoding.
        /// </summary>
        private static byte[] StringToUTF8ByteArray(string xml)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(xml);
        }
        #endregion Class-Methods
    }
}
