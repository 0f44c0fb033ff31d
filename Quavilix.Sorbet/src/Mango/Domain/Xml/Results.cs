using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    /// <summary>
    /// The Results element that TaskingResponseService writes into a step response's Value: one
    /// Result per selected list item, each holding its values as Value elements. No namespace.
    /// </summary>
    [XmlRoot("Results", Namespace = "")]
    public class Results
    {
        [XmlElement("Result")]
        public List<ResultsResult> Result { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class ResultsResult
    {
        [XmlElement("Value")]
        public ResultsResultValue[] Value { get; set; }

        public ResultsResultImageCaptureVisualElementResult ImageCaptureVisualElementResult { get; set; }

        public ResultsResultSignature Signature { get; set; }

        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// The Value attribute; the name Value belongs to the child elements.
        /// </summary>
        [XmlAttribute("Value")]
        public string Value1 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class ResultsResultValue
    {
        [XmlAttribute]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class ResultsResultImageCaptureVisualElementResult
    {
        [XmlAttribute]
        public string MimeType { get; set; }

        [XmlAttribute]
        public string Content { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class ResultsResultSignature
    {
        [XmlAttribute]
        public string Signatory { get; set; }

        [XmlAttribute]
        public Guid SignatureValueXmlId { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
