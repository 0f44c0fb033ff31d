namespace Mango.Domain.Xml {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Provides a cache of commonly used <see cref="XmlSerializer"/> instances.  Essentially another
    /// cache of commonly used instances of <see cref="XmlSerializer"/>.  Main purpose of this class
    /// is to avoid memory leaks and heap fragmentation due to the use of the default constructor
    /// for <see cref="XmlSerializer"/>.  We use this functionality to build this singleton cache instead
    /// of having a single <see cref="XmlSerializer"/> object per process instance.
    /// </summary>
    public class XmlSerializerCache {
        /// <summary>
        /// Keyed on the type name together with the subtype and the root override element name.
        /// </summary>
        private Dictionary<string, XmlSerializer> _cache = new Dictionary<string, XmlSerializer>();
        private bool _enabled = true;

        /// <summary>
        /// Getter and setter for this class.
        /// </summary>
        public bool Enabled {
            get { return _enabled; }
            set {
                _enabled = value;

                if (!_enabled) {
                    // Disabling drops every cached serializer, and later calls build a new one
                    // each time until it is turned on again.
                    Clear();
                }
            }
        }

        /// <summary>
        /// Indexer that returns default instances of <see cref="XmlSerializer"/>.
        /// </summary>
        /// <param name="type"></param>
        public XmlSerializer this[Type type] {
            get { return this[type, null, null]; }
        }

        /// <summary>
        /// Indexer that returns an <see cref="XmlSerializer"/> instance.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subType"></param>
        public XmlSerializer this[Type type, Type subType] {
            get { return this[type, subType, null]; }
        }

        /// <summary>
        /// Indexer that returns an <see cref="XmlSerializer"/> instance.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rootOverride"></param>
        public XmlSerializer this[Type type, XmlRootAttribute rootOverride] {
            get {
                return GetXmlSerializer(type, null, rootOverride);
            }
        }

        /// <summary>
        /// Indexer that returns an <see cref="XmlSerializer"/> instance.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subType"></param>
        /// <param name="rootOverride"></param>
        public XmlSerializer this[Type type, Type subType, XmlRootAttribute rootOverride] {
            get {
                return GetXmlSerializer(type, subType, rootOverride);
            }
        }

        /// <summary>
        /// Clears all cache entries.
        /// </summary>
        public void Clear() {
            _cache.Clear();
        }

        /// <param name="type"></param>
        /// <param name="subType"></param>
        /// <param name="rootOverride"></param>
        protected XmlSerializer GetXmlSerializer(Type type, Type subType, XmlRootAttribute rootOverride) {
            XmlSerializer result = null;
            Type[] extraTypes = subType != null ? new Type[] { subType } : Type.EmptyTypes;

            if (Enabled) {
                // The key includes the subtype and root override, so each combination gets its own
                // serializer.
                string key = GetKey(type, subType, rootOverride);

                // The Dictionary has no locking, so calls from more than one thread at once may
                // corrupt it.
                if (_cache.ContainsKey(key)) {
                    result = _cache[key];
                }
                else {
                    // Serializers made with a root override are not reused by the framework, so
                    // each uncached one generates new code.
                    result = new XmlSerializer(type, null, extraTypes, rootOverride, null);
                    _cache.Add(key, result);
                }
            }
            else {
                result = new XmlSerializer(type, null, extraTypes, rootOverride, null);
            }

            return result;
        }

        /// <summary>
        /// This key takes in the override and the subtype, and GetXmlSerializer keys on it.
        /// </summary>
        private static string GetKey(Type type, Type subType, XmlRootAttribute rootOverride) {
            string result = type.ToString();

            if (rootOverride != null) {
                result = result + "." + rootOverride.ElementName;
            }

            if (subType != null) {
                result = result + "." + subType.Name;
            }

            return result;
        }

        private static void TraceType(Type t1) {
        }
    }
}
