using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers;

namespace Quavilix.Sorbet.Service
{
    public static class Extensions
    {
        /// <summary>
        /// An account key holding "TEST" (any case) is served by the test servers, every other key
        /// by the live ones. The first of each pair is chosen; the web service fails over to the
        /// second.
        /// </summary>
        public static string GetRedirectionUrl(this string accountKey)
        {
            return (accountKey ?? string.Empty).ToUpper().Contains("TEST") ? WebService.Test1Url : WebService.Live1Url;
        }

        /// <summary>
        /// Reads an XML document; text that is empty or does not hold a T gives null.
        /// </summary>
        public static T Deserialize<T>(this string xml) where T : class
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                return XmlSerializationUtilities.FromXml<T>(xml);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public static string Serialize<T>(this T item, bool includeNamespaces = true, bool omitXmlDeclaration = false)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration };
            var namespaces = new XmlSerializerNamespaces();
            if (!includeNamespaces)
            {
                namespaces.Add(string.Empty, string.Empty);
            }

            var stringBuilder = new StringBuilder();
            using (var writer = XmlWriter.Create(stringBuilder, settings))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, item, namespaces);
            }

            return stringBuilder.ToString();
        }

        public static string ToJson<T>(this T item)
        {
            return JsonConvert.SerializeObject(item);
        }

        public static Model.Gps ToGps(this IExtendedGeoLocationProvider geoLocationProvider)
        {
            return new Model.Gps
            {
                Coordinate = new Coordinate
                {
                    Lat = geoLocationProvider.Latitude,
                    Long = geoLocationProvider.Longitude
                },
                Time = geoLocationProvider.Timestamp.DateTime,
                IsFixed = geoLocationProvider.IsFixed
            };
        }

        /// <summary>
        /// A maximum of 0 or less means no limit.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            return maxLength > 0 && value != null && value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }

        // The text restrictions of a text box, each as its error term describes it. An empty value
        // passes; whether a value is required is checked elsewhere.
        public static bool IsIntegerValue(this string value)
        {
            return Regex.IsMatch(value ?? string.Empty, "^[0-9]*$");
        }

        public static bool IsDecimalValue(this string value)
        {
            return string.IsNullOrEmpty(value) || decimal.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _);
        }

        public static bool IsAlphaValue(this string value)
        {
            return Regex.IsMatch(value ?? string.Empty, "^[A-Za-z ]*$");
        }

        public static bool IsAlphanumericValue(this string value)
        {
            return Regex.IsMatch(value ?? string.Empty, "^[A-Za-z0-9 ]*$");
        }

        public static bool IsExtendedAlphanumericValue(this string value)
        {
            return Regex.IsMatch(value ?? string.Empty, "^[A-Za-z0-9. ]*$");
        }

        /// <summary>
        /// The value alone does not tell whether it was scanned, so digits and scanned letters both
        /// pass.
        /// </summary>
        public static bool IsIntegerOrScannedAlphanumericValue(this string value)
        {
            return value.IsIntegerValue() || value.IsAlphanumericValue();
        }
    }
}
