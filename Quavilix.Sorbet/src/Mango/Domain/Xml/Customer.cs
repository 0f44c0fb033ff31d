using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Quavilix.Sorbet.MangoModel;
using SQLite.Net.Attributes;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class Customer
    {
        public Customer()
        {
            Active = true;
        }
        [XmlArrayItem("CustomField", IsNullable = false)]
        [Ignore]
        public List<CustomField> CustomFields { get; set; }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public string CompanyName { get; set; }

        [XmlAttribute]
        public string CustomerCode { get; set; }

        [XmlAttribute]
        public string AddressLine1 { get; set; }

        [XmlAttribute]
        public string AddressLine2 { get; set; }

        [XmlAttribute]
        public string Town { get; set; }

        [XmlAttribute]
        public string County { get; set; }

        [XmlAttribute]
        public string Country { get; set; }

        [XmlAttribute]
        public string Postcode { get; set; }

        [XmlAttribute]
        public string ContactForename { get; set; }

        [XmlAttribute]
        public string ContactMiddleName { get; set; }

        [XmlAttribute]
        public string ContactSurname { get; set; }

        [XmlAttribute]
        public string Password { get; set; }

        [XmlAttribute]
        public string Email { get; set; }

        [XmlAttribute]
        public string Telephone { get; set; }


        [XmlAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Active { get; set; }

        [XmlAttribute]
        public string OnSiteInfoUrl { get; set; }

        [XmlAttribute]
        public string OnSiteInfoText { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpTitle { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpBody { get; set; }

        [XmlAttribute]
        public double Latitude { get; set; }

        [XmlAttribute]
        public double Longitude { get; set; }

        [XmlAttribute]
        public double Threshold { get; set; }

        [XmlAttribute]
        public bool UseThreshold { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeCustomFields()
        {
            return Helpers.ShouldSerialize(CustomFields);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeActive()
        {
            return !Active;
        }
    }
}
