using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute("DateTimeVisualElement", Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class DateTimeVisualElement : VisualElement
    {
        public const string NowCompareTo = "NOW";
        public const string TodayCompareTo = "TODAY";
        public const string DefaultCompareTo = "DEFAULT";

        [XmlAttribute]
        public DateTime DefaultValue { get; set; }

        [XmlAttribute]
        public DateTimePickerType Type { get; set; }

        [XmlAttribute]
        public DateTimeStyleType Style { get; set; }

        [XmlAttribute]
        public ComparatorType Comparator1 { get; set; }

        [XmlAttribute]
        public string CompareTo1 { get; set; }

        [XmlAttribute]
        public string CompareOffset1 { get; set; }

        [XmlAttribute]
        public ComparatorType Comparator2 { get; set; }

        [XmlAttribute]
        public string CompareTo2 { get; set; }

        [XmlAttribute]
        public string CompareOffset2 { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeComparator1()
        {
            return (Comparator1 != 0 && Comparator1 != ComparatorType.none);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeCompareTo1()
        {
            return !string.IsNullOrWhiteSpace(CompareTo1);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeCompareOffset1()
        {
            return true;
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeComparator2()
        {
            return (Comparator2 != 0 && Comparator2 != ComparatorType.none);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeCompareTo2()
        {
            return !string.IsNullOrWhiteSpace(CompareTo2);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeCompareOffset2()
        {
            return true;
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeDefaultValue()
        {
            return DefaultValue != DateTime.MinValue;
        }
    }
}
