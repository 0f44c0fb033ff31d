namespace Mango.Domain.Xml
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;
	using Quavilix.Sorbet;

	/// <summary>
	/// This class has no instances.  It provides static methods that
	/// operate on XML-serializable object.
	/// </summary>
	public static class XmlSerializationUtilities
    {
        #region Public properties

        /// <summary>
        /// A simple cache of <see cref="XmlSerializer"/> objects.
        /// </summary>
        public static XmlSerializerCache XmlSerializerCache
        {
            get { return _xmlSerializerCache; }
        }

        #endregion

        #region Static members

        private static XmlSerializerCache _xmlSerializerCache = new XmlSerializerCache();

        public static string AttributeNewLineEscapeCharacters = "||";
        public static string EnvironmentNewLine = "\r\n";
        #endregion

        #region Utility methods
        /// <summary>
        /// Converts a serialized XML string into an object.
        /// </summary>
        /// <param name="xml">A valid XML string representation of an
        /// object.  This string must contain a root element.</param>
        /// <typeparam name="T">Class of object to construct.</typeparam>
        /// <returns>Returns a deserialized object of type T.</returns>
        public static T FromXml<T>(string xml)
            where T : class
        {
            // Stays null when xml is null, so callers must handle a null result rather than an
            // exception.
            T result = null;

            if (xml != null)
            {
                XmlReader xmlReader = XmlReader.Create(new StringReader(xml));

                // Built fresh on every call instead of taken from XmlSerializerCache.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));

                // The "as" cast yields null when the root deserializes to some type other than T.
                result = xmlSerializer.Deserialize(xmlReader) as T;
            }



            return result;
        }

        public static T FromXml<T,TS>(string xml)
            where T : class
        {
            T result = null;

            if (xml != null)
            {
                XmlReader xmlReader = XmlReader.Create(new StringReader(xml));
                // The subtype is handed to the serializer as an extra type, so T may be read as TS.
                result = XmlSerializerCache[typeof (T), typeof(TS)].Deserialize(xmlReader) as T;
            }

            return result;
        }


        /// <summary>
        /// Serialize an object.
        /// </summary>
        /// <param name="item"></param>
        public static string ToXml(object item)
        {
            string result = null;

            // Any serialization failure is reported through Tag and turned into a null return, so
            // null means either a null item or a failed write.
            try
            {
                if (item != null)
                {
                    XmlWriterSettings settings = XmlUtilities.DefaultXmlWriterSettings;

                    StringBuilder stringBuilder = new StringBuilder();
                    XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);

                    // Serializes with the runtime type of item, not any declared type.
                    XmlSerializerCache[item.GetType()].Serialize(xmlWriter, item);

                    // The writer is never flushed or disposed before this read, so output still
                    // buffered in the writer can be missing from the string.
                    result = stringBuilder.ToString();
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return result;
        }

        /// <summary>
        /// Serialize an object of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        public static string ToXml<T>(this object item)
        {
            string result = null;

            try
            {
                if (item != null)
                {
                    XmlWriterSettings settings = XmlUtilities.DefaultXmlWriterSettings;

                    StringBuilder stringBuilder = new StringBuilder();
                    XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);

                    // Uses T rather than item.GetType(), so a derived item needs its type made
                    // known to T's serializer, as XmlInclude does on the list classes.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));
                    xmlSerializer.Serialize(xmlWriter, item);

                    result = stringBuilder.ToString();
                }
            }
            catch (Exception e)
            {
				e.Tag();
            }

            return result;
        }

        /// <summary>
        /// Procedure passed xmlReader and gets passed attribute name to access value.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="attributeName"></param>
        /// <param name="readNewLineEntities"></param>
        public static string ReadAttribute(XmlReader reader, string attributeName, bool readNewLineEntities)
        {
            string result = reader.GetAttribute(attributeName);

            if (readNewLineEntities && result != null)
            {
                // Turns each "||" back into a CRLF, reversing the escape written by
                // WriteNonNullAttribute with escapeNewLines.
                result = result.Replace(XmlSerializationUtilities.AttributeNewLineEscapeCharacters, XmlSerializationUtilities.EnvironmentNewLine);
            }

            return result;
        }

        /// <summary>
        /// Procedure passed xmlReader and gets passed attribute name to access value.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="attributeName"></param>
        public static T? ReadNullableAttribute<T>(XmlReader reader, string attributeName) where T : struct
        {
            T? result = null;

            var value = reader.GetAttribute(attributeName);
            if (value != null)
            {
                if (typeof(T) == typeof(DateTime))
                {
                    // Parsed as a DateTimeOffset and then cut down to its DateTime, so the offset
                    // is dropped.
                    result = (T)Convert.ChangeType(System.Xml.XmlConvert.ToDateTimeOffset(value).DateTime, typeof(T), null);
                }
                else if (typeof(T) == typeof(Guid) && value.GetType()==typeof(string))
                {
                    // A Guid goes through its string constructor because Convert.ChangeType can't
                    // produce a Guid from a string.
                    result = (T) Convert.ChangeType(new Guid(value.ToString()), typeof (T), null);
                }
                else
                {
                    // Conversion uses the current culture, so numbers and other culture-sensitive
                    // values follow the thread's culture, and bad text throws.
                    result = (T) Convert.ChangeType(value, typeof (T), null);
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        public static T Read<T>(XmlReader reader) where T : class
        {
            T result = null;

            // The cache key takes no root override, so this reader expects the type's own root
            // element.
            XmlSerializer serializer = XmlSerializerCache[typeof(T)];


            // ReadSubtree limits deserializing to the current element, so the outer reader can go
            // on after it.
            using (XmlReader subreader = reader.ReadSubtree()) {
                result = serializer.Deserialize(subreader) as T;
            }

            return result;
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="rootOverride"></param>
        public static T Read<T>(XmlReader reader, XmlRootAttribute rootOverride) where T : class
        {
            T result = null;

            // The cache key is only the type name, so once a serializer exists for T, a different
            // rootOverride here gets the serializer built with the first override.
            XmlSerializer serializer = XmlSerializerCache[typeof(T), rootOverride];

            // important reader is on the right element, assumed if XML has already been read from reader
            if (reader.NodeType == XmlNodeType.None)
            {
                // A reader that has not started yet is moved to the first element named by the
                // override; if no such element exists it ends at EOF.
                reader.ReadToDescendant(rootOverride.ElementName);
            }

            using (XmlReader subreader = reader.ReadSubtree()) {
                result = serializer.Deserialize(subreader) as T;
            }

            return result;
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="elementName"></param>
        public static T Read<T>(XmlReader reader, string elementName) where T : class
        {
            T result = null;

            // Null is returned when no descendant with this name exists.
            if (reader.ReadToDescendant(elementName))
            {
                XmlSerializer serializer = XmlSerializerCache[typeof(T)];

                using (XmlReader subreader = reader.ReadSubtree())
                {
                    result = serializer.Deserialize(subreader) as T;
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="list"></param>
        public static void ReadIntoList<T>(XmlReader reader, IList list) where T : class
        {
            XmlSerializer serializer = XmlSerializerCache[typeof(T)];

            using (XmlReader subreader = reader.ReadSubtree())
            {
                // A node of some other type is added as null, since "as" gives null on a mismatch.
                T item = serializer.Deserialize(subreader) as T;

                list.Add(item);

            }
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="elementName"></param>
        /// <param name="list"></param>
        public static void ReadIntoList<T>(XmlReader reader, string elementName, IList list) where T : class
        {
            // Each matching sibling under the first match is read in order; nothing is added when
            // no match exists.
            if (reader.ReadToDescendant(elementName))
            {
                do
                {
                    XmlSerializer serializer = XmlSerializerCache[typeof(T)];

                    using (XmlReader subreader = reader.ReadSubtree())
                    {
                        T item = serializer.Deserialize(subreader) as T;

                        list.Add(item);

                    }
                } while (reader.ReadToNextSibling(elementName));
            }
        }

        /// <summary>
        /// Deserializes the XML.  Handles deserializing the poco members.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="elementName"></param>
        /// <param name="rootOverride"></param>
        /// <param name="list"></param>
        public static void ReadIntoList<T>(XmlReader reader, string elementName, XmlRootAttribute rootOverride, IList list) where T : class
        {
            if (reader.ReadToDescendant(elementName))
            {
                do
                {
                    XmlSerializer serializer = XmlSerializerCache[typeof(T), rootOverride];

                    using (XmlReader subreader = reader.ReadSubtree())
                    {
                        T item = serializer.Deserialize(subreader) as T;

                        list.Add(item);

                    }
                } while (reader.ReadToNextSibling(elementName));
            }
        }

        /// <summary>
        /// Procedure for writing a non-null value to XML.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        public static void WriteNonNullAttribute(XmlWriter writer, string attributeName, object value)
        {
            WriteNonNullAttribute(writer,attributeName,value,false);
        }

        /// <summary>
        /// Procedure for writing a non-null value to XML.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        /// <param name="writeLowerCase"></param>
        public static void WriteNonNullAttribute(XmlWriter writer, string attributeName, object value, bool writeLowerCase)
        {
            WriteNonNullAttribute(writer, attributeName, value, writeLowerCase,false);
        }

        /// <summary>
        /// Procedure for writing a non-null value to XML.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        /// <param name="writeLowerCase"></param>
        /// <param name="escapeNewLines"></param>
        public static void WriteNonNullAttribute(XmlWriter writer, string attributeName, object value, bool writeLowerCase, bool escapeNewLines)
        {
            if (value != null)
            {
                string stringValue = null;
                
                // DateTime is written with XmlConvert so ReadNullableAttribute can parse it back;
                // other types use ToString.
                if (value.GetType()==typeof(DateTime))
                {
                    stringValue = XmlConvert.ToString((DateTime)value);
                }
                else
                {
                    stringValue = value.ToString();
                }

                if (writeLowerCase)
                {
                    // ToLower follows the current culture.
                    stringValue = stringValue.ToLower();
                }

                if (escapeNewLines)
                {
                    // CRLF is replaced first so one line break becomes one "||", not two.
                    stringValue = stringValue.Replace("\r\n", XmlSerializationUtilities.AttributeNewLineEscapeCharacters)
                                    .Replace("\n", XmlSerializationUtilities.AttributeNewLineEscapeCharacters)
                                    .Replace("\r", XmlSerializationUtilities.AttributeNewLineEscapeCharacters);
                }

                writer.WriteAttributeString(attributeName, stringValue);
            }
        }

        /// <summary>
        /// Serializes to the XMLWriter.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        public static void Write(XmlWriter writer, object value)
        {
            if (value != null)
            {
                XmlSerializerCache[value.GetType()].Serialize(writer, value);
            }
        }

        /// <summary>
        /// Serializes to the XMLWriter.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="rootOverride"></param>
        public static void Write(XmlWriter writer, object value, XmlRootAttribute rootOverride)
        {
            if (value != null)
            {
                XmlSerializerCache[value.GetType(), rootOverride].Serialize(writer, value);
            }
        }

        /// <summary>
        /// Serializes the objects in the list.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="list"></param>
        public static void WriteListItems(XmlWriter writer, IList list)
        {
            if (list != null)
            {
                foreach (object item in list)
                {
                    // A null list entry throws here at GetType.
                    XmlSerializerCache[item.GetType()].Serialize(writer, item);
                }
            }
        }

        #endregion
    }
}
