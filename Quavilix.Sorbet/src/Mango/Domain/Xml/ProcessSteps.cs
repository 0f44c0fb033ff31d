/*
 * RawString holds a fragment of inner XML as text. On read it strips namespaces and rewraps the
 * content, and on write it emits Value unescaped. XElementExtensions supplies the recursive
 * namespace stripping.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    
    public class RawString : IXmlSerializable
    {
        public string Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Empty content yields a null element and so an empty Value. Otherwise Value is the
            // namespace-free XML rooted at Results.
            var innerXml = GetResults(reader.ReadInnerXml());
            var results = innerXml == null ? "" : innerXml.ToString();
            Value = results;
        }


        public void WriteXml(XmlWriter writer)
        {
            // Value is written as-is without escaping, so it must already be well-formed XML.
            writer.WriteRaw(Value);
        }

        private static XElement GetResults(string xml)
        {
            XElement results = null;

            if (!string.IsNullOrEmpty(xml))
            {
                // Content is wrapped in a Results element, so multiple sibling nodes still parse
                // as a single root; a lone Results element is then taken as the root itself.
                xml = string.Format("<Results>{0}</Results>", xml);

                results = XElement.Parse(xml).RemoveAllNamespaces();

                if (results.Nodes().Count() == 1 && results.Elements("Results").Count() == 1)
                {
                    results = results.Element("Results");
                }
            }

            return results;
        }
    }

    /// <summary>
    /// http://stackoverflow.com/questions/9995993/remove-all-xmlns-and-all-prefixes-from-xml-tags-using-linq-or-xslt
    /// </summary>
    public static class XElementExtensions
    {
        public static XElement RemoveAllNamespaces(this XElement e)
        {
            // Rebuilds the element under its local name, recursing into child elements and copying
            // other nodes. Namespace declarations are dropped, and the remaining attributes keep
            // only their local names.
            return new XElement(e.Name.LocalName,
              (from n in e.Nodes()
               select ((n is XElement) ? RemoveAllNamespaces(n as XElement) : n)),
                  (e.HasAttributes) ?
                  (from a in e.Attributes()
                   where !a.IsNamespaceDeclaration
                   select new XAttribute(a.Name.LocalName, a.Value))
                  : null);
        }
    }
}
