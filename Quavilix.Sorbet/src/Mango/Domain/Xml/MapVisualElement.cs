using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute("MapVisualElement", Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class MapVisualElement : VisualElement
    {
        private double _latitude;

        private double _longitude;

        private MapMode _mapMode;

        [XmlAttribute]
        public double Latitude
        {
            get { return _latitude; }
            set { _latitude = value;
                LatitudeSpecified = true;
            }
        }

        [XmlIgnore]
        public bool LatitudeSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeLatitude()
        {
            return LatitudeSpecified;
        }

        [XmlAttribute]
        public double Longitude
        {
            get { return _longitude; }
            set
            {
                _longitude = value;
                LongitudeSpecified = true;
            }
        }

        [XmlIgnore]
        public bool LongitudeSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeLongitude()
        {
            return LongitudeSpecified;
        }

        [XmlAttribute]
        public MapMode MapMode
        {
            get { return _mapMode; }
            set
            {
                _mapMode = value;
                MapModeSpecified = true;
            }
        }

        [XmlIgnore]
        public bool MapModeSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeMapMode()
        {
            return MapModeSpecified;
        }
    }
}
