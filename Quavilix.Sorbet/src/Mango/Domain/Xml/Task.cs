using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class Task {
        
        private bool _plannedField;

        private System.Guid xmlIdField;

        private System.Guid taskTypeXmlIdField;

        private string titleField;

        private string descriptionField;

        private string referenceField;

        private string notesField;

        private System.DateTime scheduleDateField;

        private int scheduleDateReminderPeriodField;

        private int expectedDurationField;

        private System.DateTime dueDateField;

        private int dueDateReminderPeriodField;

        private System.Guid customerXmlIdField;

        private string customerCodeField;

        private string companyNameField;

        private string locationField;

        private string addressLine1Field;

        private string addressLine2Field;

        private string townField;

        private string countyField;

        private string countryField;

        private string postcodeField;

        private string contactForenameField;

        private string contactMiddleNameField;

        private string contactSurnameField;

        private string emailField;

        private string telephoneField;

        private int priorityField;

        private string acceptanceTypeField;

        private bool activeField;

        private CaptureType captureMethodField;

        private System.Guid shiftItemXmlIdField;
        
        public Task() {
            this.Active = true;
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid XmlId {
            get {
                return this.xmlIdField;
            }
            set {
                this.xmlIdField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid TaskTypeXmlId {
            get {
                return this.taskTypeXmlIdField;
            }
            set {
                this.taskTypeXmlIdField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute("")]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime ScheduleDate {
            get {
                return this.scheduleDateField;
            }
            set {
                this.scheduleDateField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("ScheduleDate")]
        public string ScheduleDateString {
            get { return ScheduleDate.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { ScheduleDate = DateTime.Parse(value); }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int ScheduleDateReminderPeriod {
            get {
                return this.scheduleDateReminderPeriodField;
            }
            set {
                this.scheduleDateReminderPeriodField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int ExpectedDuration {
            get {
                return this.expectedDurationField;
            }
            set {
                this.expectedDurationField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("DueDate")]
        public string DueDateString {
            get { return DueDate.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DueDate = DateTime.Parse(value); }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int DueDateReminderPeriod {
            get {
                return this.dueDateReminderPeriodField;
            }
            set {
                this.dueDateReminderPeriodField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid CustomerXmlId {
            get {
                return this.customerXmlIdField;
            }
            set {
                this.customerXmlIdField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string CustomerCode {
            get {
                return this.customerCodeField;
            }
            set {
                this.customerCodeField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string AddressLine1 {
            get {
                return this.addressLine1Field;
            }
            set {
                this.addressLine1Field = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string AddressLine2 {
            get {
                return this.addressLine2Field;
            }
            set {
                this.addressLine2Field = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string County {
            get {
                return this.countyField;
            }
            set {
                this.countyField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ContactForename {
            get {
                return this.contactForenameField;
            }
            set {
                this.contactForenameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ContactMiddleName {
            get {
                return this.contactMiddleNameField;
            }
            set {
                this.contactMiddleNameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ContactSurname {
            get {
                return this.contactSurnameField;
            }
            set {
                this.contactSurnameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Telephone {
            get {
                return this.telephoneField;
            }
            set {
                this.telephoneField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public bool Planned {
            get {
                return this._plannedField;
            }
            set {
                this._plannedField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string AcceptanceType {
            get {
                return this.acceptanceTypeField;
            }
            set {
                this.acceptanceTypeField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public CaptureType CaptureMethod {
            get {
                return this.captureMethodField;
            }
            set {
                this.captureMethodField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid ShiftItemXmlId {
            get {
                return this.shiftItemXmlIdField;
            }
            set {
                this.shiftItemXmlIdField = value;
            }
        }

        public bool ShouldSerializeScheduleDateString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.ScheduleDate);
        }

        public bool ShouldSerializeScheduleDateReminderPeriod()
        {
            return Helpers.ShouldSerialize<Int32>(this.ScheduleDateReminderPeriod);
        }

        public bool ShouldSerializeExpectedDuration()
        {
            return Helpers.ShouldSerialize<Int32>(this.ExpectedDuration);
        }

        public bool ShouldSerializeDueDateString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DueDate);
        }

        public bool ShouldSerializeDueDateReminderPeriod()
        {
            return Helpers.ShouldSerialize<Int32>(this.DueDateReminderPeriod);
        }

        public bool ShouldSerializeCustomerXmlId()
        {
            return Helpers.ShouldSerialize<Guid>(this.CustomerXmlId);
        }
        
        public bool ShouldSerializeShiftItemXmlId()
        {
            return Helpers.ShouldSerialize<Guid>(this.ShiftItemXmlId);
        }

        public bool ShouldSerializePriority()
        {
            return Helpers.ShouldSerialize<Int32>(this.Priority);
        }

        public bool ShouldSerializeActive()
        {
            return !this.Active;
        }

        public bool ShouldSerializeCaptureMethod()
        {
            return Helpers.ShouldSerialize<Boolean>(this.CaptureMethod != CaptureType.NotSet);
        }

        public bool ShouldDescription() {
            return !String.IsNullOrWhiteSpace(this.Description);
        }
    }
}
