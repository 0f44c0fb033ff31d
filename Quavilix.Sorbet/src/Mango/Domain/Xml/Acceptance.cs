using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class Acceptance
    {
        public bool MustAccept { get; set; }
        
        public bool CanReject { get; set; }
        
        public bool CanRelease { get; set; }

        public static Acceptance FromString(string value)
        {
            Acceptance acceptance = null;

            if (!string.IsNullOrEmpty(value))
            {
                acceptance = new Acceptance
                {
                    MustAccept = value.IndexOf("MustAccept") != -1,
                    CanReject = value.IndexOf("CanReject") != -1,
                    CanRelease = value.IndexOf("CanRelease") != -1
                };
            }

            return acceptance;
        }

        public override string ToString()
        {
            var returnValue = string.Empty;
            if (MustAccept)
            {
                returnValue += "MustAccept";
            }
            if (CanReject)
            {
                if (returnValue != string.Empty)
                {
                    returnValue += ",";
                }
                returnValue += "CanReject";
            }
            if (CanRelease)
            {
                if (returnValue != string.Empty)
                {
                    returnValue += ",";
                }
                returnValue += "CanRelease";
            }
            if (returnValue == string.Empty)
            {
                returnValue = "None";
            }
            return returnValue;
        }
    }
}
