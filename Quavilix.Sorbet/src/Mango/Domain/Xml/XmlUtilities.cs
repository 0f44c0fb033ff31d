/*
 * Provides one shared, lazily built XmlWriterSettings for compact XML output, and strips the
 * default namespace declaration from XML text.
 */
namespace Mango.Domain.Xml {
    using System.Xml;

    public static class XmlUtilities {
        private static XmlWriterSettings _settings;

        public static XmlWriterSettings DefaultXmlWriterSettings {
            get {
                // Also null after assigning null, so the next read rebuilds these defaults.
                if (_settings == null) {
                    _settings = new XmlWriterSettings();
                    _settings.Indent = false;
                    _settings.OmitXmlDeclaration = true;
                    _settings.NewLineHandling = NewLineHandling.None;
                }

                return _settings;
            }
            set { _settings = value; }
        }

        /// <param name="xml"></param>
        public static string StripNamepsace(string xml) {
            // Removes only the exact text ` xmlns="…"` carrying XMLConst.Namespace.
            return xml.Replace(@" xmlns=""" + XMLConst.Namespace + @"""", string.Empty);
        }
    }
}
