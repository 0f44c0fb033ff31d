/*
 * Shift item read from XML attributes. The expected call time arrives as raw text and is parsed
 * only when read.
 */
using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    public class ShiftItem
    {
        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public string CallType { get; set; }

        [XmlAttribute("CallTimeExpected")]
        public string CallTimeExpectedAsString { get; set; }

        [XmlIgnore]
        public DateTime CallTimeExpected
        {
            get
            {
                // Null or empty text yields DateTime.MinValue. Other text goes through
                // DateTime.Parse with the current culture, so unparseable text throws on every
                // read.
                var callTime = DateTime.MinValue;

                if (!string.IsNullOrEmpty(CallTimeExpectedAsString)) 
                {
                    callTime = DateTime.Parse(CallTimeExpectedAsString);
                }

                return callTime;
            }
        }

        [XmlAttribute]
        public int CallSequence { get; set; }

        [XmlAttribute]
        public string Notes { get; set; }
    }
}
