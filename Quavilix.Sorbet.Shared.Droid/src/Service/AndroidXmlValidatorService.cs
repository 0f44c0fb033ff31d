/*
 * Checks an XML string against an XSD embedded in the assembly that defines IXmlValidatorService.
 * IsValid loads that schema through GetEmbeddedSchema and then reads the whole document through a
 * validating reader. Each error event is logged to analytics, added to ValidationExceptions and
 * makes the result false.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Android.OS;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class AndroidXmlValidatorService : IXmlValidatorService
    {
        readonly IAnalyticsService _analyticsService;

        public AndroidXmlValidatorService(IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// Returns true only when the document reads to the end with no error-severity validation
        /// event. Warnings do not affect the result, and any thrown exception is logged and yields
        /// false.
        /// </summary>
        public bool IsValid(string xml)
        {
            try
            {
                var schema = GetEmbeddedSchema(typeof(IXmlValidatorService).Assembly, "Quavilix.Sorbet.MangoModel.QuavilixTasking.xsd");

                var textReader = new XmlTextReader(new StringReader(xml));
                // A null resolver keeps the reader from fetching external DTDs or entities that
                // the input refers to.
                textReader.XmlResolver = null;
                var settings = new XmlReaderSettings();

                settings.Schemas.Add(schema);
                settings.ValidationType = ValidationType.Schema;
                var hasErrors = false;
                // With a handler attached, validation errors are raised as events instead of
                // thrown, so reading continues past them. Both handlers run for each event.
                settings.ValidationEventHandler += ValidationEvents;
                settings.ValidationEventHandler += (sender, e) =>
                {
                    if (e.Severity == XmlSeverityType.Error)
                    {
                        hasErrors = true;
                    }
                };

                // Reading every node is what drives validation. Malformed XML still throws from
                // Read and ends up in the catch.
                var readerXml = XmlReader.Create(textReader, settings);

                while (readerXml.Read());

                return !hasErrors;
            }
            catch (Exception ex)
            {
                _analyticsService.TagException(ex);
            }

            return false;
        }

        /// <summary>
        /// If the resource is missing from the assembly, the stream is null, so the failure
        /// surfaces as the wrapping XmlSchemaException.
        /// </summary>
        public static XmlSchema GetEmbeddedSchema(Assembly assembly, string schemaName)
        {
            XmlSchema schema = null;

            try
            {
                //get the schema resource stream from the assembly
                Stream stream = assembly.GetManifestResourceStream(schemaName);

                byte[] byteBuffer = new byte[stream.Length];
                stream.Read(byteBuffer, 0, (int)stream.Length);
                string schemaXML = System.Text.Encoding.UTF8.GetString(byteBuffer);

                schema = XmlSchema.Read(new XmlTextReader(new StringReader(schemaXML)), new ValidationEventHandler(SchemaErrorHandler));
            }
            catch (Exception ex)
            {
                //wrap and rethrow
                throw new XmlSchemaException(string.Format("Unable to extract schema '{0}'.", schemaName), ex);
            }

            return schema;
        }

        /// <summary>
        /// Rethrows any warning or error raised while the schema is read, so a faulty schema aborts
        /// XmlSchema.Read and is then wrapped by GetEmbeddedSchema.
        /// </summary>
        private static void SchemaErrorHandler(object sender, ValidationEventArgs e)
        {
            throw e.Exception;
        }

        protected void ValidationEvents(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
            {
                _analyticsService.TagException(e.Exception);

                ValidationExceptions.Add(e.Exception);
            }
        }

        XmlSchemaExceptionList _validationExceptions;

        /// <summary>
        /// Created on first access and kept for the life of the instance, so errors from successive
        /// IsValid calls accumulate in it.
        /// </summary>
        public XmlSchemaExceptionList ValidationExceptions
        {
            get
            {
                if (_validationExceptions == null)
                {
                    _validationExceptions = new XmlSchemaExceptionList();
                }

                return _validationExceptions;
            }
        }
    }
}
