using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// The end of the shift. AllowPrematureShiftEnd lets the shift be ended before its time.
    /// </summary>
    public class ShiftEndShiftItem : ShiftItem
    {
        [XmlAttribute]
        public bool AllowPrematureShiftEnd { get; set; }
    }
}
