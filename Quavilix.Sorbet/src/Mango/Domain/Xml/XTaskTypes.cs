#pragma warning disable 1591

namespace Mango.Domain.Xml {
    using System;
    using System.Globalization;
    using System.Xml.Serialization;
    using Quavilix.Sorbet.MangoModel;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskType
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("Step", IsNullable=false)]
        [SQLite.Net.Attributes.Ignore]
        public System.Collections.Generic.List<TaskTypeStep> Steps { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid XmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReportCategory { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public System.DateTime Expires { get; set; }

        const string ExpiresDefault = "2100-01-01T01:01:01+00:00";

        [System.Xml.Serialization.XmlAttributeAttribute("Expires")]
        [System.ComponentModel.DefaultValueAttribute("2100-01-01T01:01:01+00:00")]
        public string ExpiresString
        {
            get
            {
                return this.Expires.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture);
            }
            set
            {
                this.Expires = System.DateTime.Parse(value);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TemplateXmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TemplateCopyright { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid StartStepXmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid CancelStepXmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Locked { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Active { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("None")]
        public string EmailImmediate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("No")]
        public string EmailEndOfShiftToInclude { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("No")]
        public string ExportImmediate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("No")]
        public string ExportPeriodic { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ExportLocation { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Visible { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WebSiteAlert { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmailAlertTypeName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmailImmediateAddresses { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SendResponses { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AdminVisible { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string AdminGroup { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool CheckpointRequired { get; set; }

        public TaskType()
        {
            this.Locked = false;
            this.Visible = true;
            this.Active = true;
            this.Expires = System.DateTime.Parse(TaskType.ExpiresDefault);
            this.EmailImmediate = "None";
            this.EmailEndOfShiftToInclude = "No";
            this.ExportImmediate = "No";
            this.ExportPeriodic = "No";
            this.ExportLocation = "";
            this.SendResponses = true;
            this.AdminVisible = true;
            this.AdminGroup = string.Empty;
        }

        public bool ShouldSendResponses()
        {
            return !this.SendResponses;
        }

        public bool ShouldAdminVisible()
        {
            return !this.AdminVisible;
        }

        public bool ShouldAdminGroup()
        {
            return !string.IsNullOrWhiteSpace(this.AdminGroup);
        }

        public bool ShouldExportLocation()
        {
            return !string.IsNullOrWhiteSpace(this.ExportLocation);
        }

        public bool ShouldExportPeriodic()
        {
            return !string.IsNullOrWhiteSpace(this.ExportPeriodic) && this.ExportPeriodic != "No";
        }

        public bool ShouldExportImmediate()
        {
            return !string.IsNullOrWhiteSpace(this.ExportImmediate) && this.ExportImmediate != "No";
        }

        public bool ShouldEmailImmediate()
        {
            return !string.IsNullOrWhiteSpace(this.EmailImmediate) && this.EmailImmediate != "None";
        }

        public bool ShouldEmailEndOfShiftToInclude()
        {
            return !string.IsNullOrWhiteSpace(this.EmailEndOfShiftToInclude) && this.EmailEndOfShiftToInclude != "No";
        }

        public bool ShouldSerializeSteps()
        {
            return Helpers.ShouldSerialize(this.Steps);
        }

        public bool ShouldSerializeExpiresString()
        {
            return Helpers.ShouldSerialize(this.Expires);
        }

        public bool ShouldSerializeActive()
        {
            return !this.Active;
        }


        public bool ShouldDescription()
        {
            return !string.IsNullOrWhiteSpace(this.Description);
        }


        public bool ShouldExpiresString()
        {
            return this.ExpiresString != TaskType.ExpiresDefault;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Quavilix.Sorbet.MangoModel.OriginType Origin { get; set; }

        private Quavilix.Sorbet.MangoModel.TaskTypePrivacyLevel _privacyLevel;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Quavilix.Sorbet.MangoModel.TaskTypePrivacyLevel PrivacyLevel
        {
            get
            {
                return this._privacyLevel;
            }
            set
            {
                this._privacyLevel = value;
                this.PrivacyLevelSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrivacyLevelSpecified { get; set; }

        public bool ShouldSerializePrivacyLevel()
        {
            return this.PrivacyLevelSpecified;
        }

        [SQLite.Net.Attributes.PrimaryKey]
        [SQLite.Net.Attributes.AutoIncrement]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ApplicationVersion { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Guid TaskXmlId { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Guid LastStepXmlId { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Exported { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime LastExportDateTime { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VisualElementGroup { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CloneableSteps { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskTypeStep
    {
        public TaskTypeStep()
        {
            this.AddToResponses = true;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckBoxVisualElement", typeof(CheckBoxVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ImageCaptureVisualElement", typeof(ImageCaptureVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ImageDrawVisualElement", typeof(ImageDrawVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ListVisualElement", typeof(ListVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SignatureVisualElement", typeof(SignatureVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TextBoxVisualElement", typeof(TextBoxVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DateTimeVisualElement", typeof(DateTimeVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LabelVisualElement", typeof(LabelVisualElement), IsNullable=false)]
        [SQLite.Net.Attributes.Ignore]
        [System.Xml.Serialization.XmlArrayItemAttribute("MapVisualElement", typeof(MapVisualElement), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("VideoCaptureVisualElement", typeof(VideoCaptureVisualElement), IsNullable=false)]
        public System.Collections.Generic.List<VisualElement> VisualElements { get; set; }


        [System.Xml.Serialization.XmlArrayItemAttribute("Choice", IsNullable=false)]
        [SQLite.Net.Attributes.Ignore]
        public System.Collections.Generic.List<TaskTypeStepNavigationChoice> Navigation { get; set; }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid XmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ShowInReports { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AddToResponses { get; set; }

        public bool ShouldSerializeVisualElements()
        {
            return Helpers.ShouldSerialize(this.VisualElements);
        }

        public bool ShouldSerializeNavigation()
        {
            return Helpers.ShouldSerialize(this.Navigation);
        }

        public bool ShouldDescription()
        {
            return Helpers.ShouldSerialize(this.Description);
        }


        public bool ShouldAddToResponses()
        {
            return !this.AddToResponses;
        }

        [SQLite.Net.Attributes.PrimaryKey]
        [SQLite.Net.Attributes.AutoIncrement]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Guid TaskTypeXmlId { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VisualElementGroup { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Cloneable { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Removable { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskTypeStepNavigationChoice
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceVisualElementXmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Match { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid StepXmlId { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid ChainTaskTypeXmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ButtonText { get; set; }


        public bool ShouldSerializeStepXmlId()
        {
            return this.StepXmlId!=Guid.Empty;
        }

        public bool ShouldSerializeChainTaskTypeXmlId()
        {
            return this.ChainTaskTypeXmlId!=Guid.Empty;
        }

        public bool ShouldSerializeSourceVisualElementXmlId()
        {
            return Helpers.ShouldSerialize(this.SourceVisualElementXmlId) && Helpers.ShouldSerialize(this.Match);
        }
        public bool ShouldSerializeMatch()
        {
            return Helpers.ShouldSerialize(this.SourceVisualElementXmlId) && Helpers.ShouldSerialize(this.Match);
        }

        [SQLite.Net.Attributes.PrimaryKey]
        [SQLite.Net.Attributes.AutoIncrement]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Guid TaskTypeStepXmlId { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskTypeStepResponse : TaskResponse {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid StepXmlId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Value")]
        public RawString SerializedValue;


        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Value { get {
            if (this.SerializedValue == null) {
                return "";
            }
            return this.SerializedValue.Value;
        } set {
            if (this.SerializedValue == null) {
                this.SerializedValue = new RawString();
            }
            this.SerializedValue.Value = value;
        } }


        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime DateCarriedOut { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("DateCarriedOut")]
        public string DateCarriedOutString
        {
            get
            {
                return this.DateCarriedOut.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture);
            }
            set
            {
                this.DateCarriedOut = System.DateTime.Parse(value);
            }
        }

        public bool ShouldSerializeSerializedValue()
        {
            return !String.IsNullOrEmpty(this.Value);
        }
        public bool ShouldSerializeDateCarriedOutString()
        {
            return Helpers.ShouldSerialize(this.DateCarriedOut);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("TextBoxVisualElement", Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TextBoxVisualElement : VisualElement {

        private string _format;


        public TextBoxVisualElement()
        {
            this.AllowScannedInput = true;
            this.MultiLine = false;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DefaultValue { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TextRestriction Restriction { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxLength { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MultiLine { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowScannedInput { get; set; }

        public bool ShouldSerializeRestriction() {
            return (this.Restriction != TextRestriction.None);
        }

        public bool ShouldSerializeMaxLength() {
            return this.MaxLength != 0;
        }

        public bool ShouldSerializeMultiLine() {
            return this.MultiLine == true;
        }

        public new bool ShouldSerializeDefaultValue() {
            return !String.IsNullOrEmpty(this.DefaultValue);
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Format
        {
            get
            {
                return this._format;
            }
            set
            {
                this._format = value;
                this.FormatSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FormatSpecified { get; set; }

        public bool ShouldSerializeFormat()
        {
            return this.FormatSpecified;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class UnplannedTaskResponse : TaskResponse {
        public Task Task { get; set; }

        #region DateCreated Property

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime DateCreated { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("DateCreated")]
        public string DateCreatedString
        {
            get
            {
                return this.DateCreated.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture);
            }
            set
            {
                this.DateCreated = System.DateTime.Parse(value);
            }
        }

        public bool ShouldSerializeDateCreatedString()
        {
            return Helpers.ShouldSerialize(this.DateCreated);
        }
        #endregion
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TaskGroupXmlId { get; set; }


        public override bool ShouldSerializeTaskXmlId()
        {
            return false;
        }

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class UnplannedTaskTypeList {
        
        [System.Xml.Serialization.XmlElementAttribute("Reference")]
        public System.Collections.Generic.List<XmlIdReference> Reference { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LoginName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ListAction Action { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class User {

        public User()
        {
            this.Active = true;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Role", IsNullable=false)]
        public System.Collections.Generic.List<Role> Roles { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("CustomField", IsNullable=false)]
        public System.Collections.Generic.List<CustomField> CustomFields { get; set; }

        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid XmlId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Forename { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Surname { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LoginName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserCode { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Alias { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShiftStartEndPostcode { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NotificationEmail { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Telephone { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Active { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EndOfShiftReport { get; set; }


        public bool ShouldSerializeRoles()
        {
            return Helpers.ShouldSerialize(this.Roles);
        }

        public bool ShouldSerializeCustomFields()
        {
            return Helpers.ShouldSerialize(this.CustomFields);
        }

        public bool ShouldSerializeActive()
        {
            return !this.Active;
        }

        public bool ShouldSerializeEndOfShiftReport()
        {
            return this.EndOfShiftReport;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("Value", Namespace="http://www.quavilix.co.uk/Tasking")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.quavilix.co.uk/Tasking", IsNullable=false)]
    public class ValuePair {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value { get; set; }

        [SQLite.Net.Attributes.PrimaryKey]
        [SQLite.Net.Attributes.AutoIncrement]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Guid ParentXmlId { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefault { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int ConfigurationGroupId { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    [System.Xml.Serialization.XmlRootAttribute("Values", Namespace="http://www.quavilix.co.uk/Tasking", IsNullable=false)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConfigurationGroup))]
    public class ValuePairList {
        
        [System.Xml.Serialization.XmlElementAttribute("Value")]
        [SQLite.Net.Attributes.Ignore]
        public System.Collections.Generic.List<ValuePair> Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class VideoCaptureVisualElement : VisualElement {}
    public class VisualElement {

        public VisualElement()
        {
            this.ChainXmlId = Guid.Empty;
            this.Track = false;
            this.Parenthesise = false;
            this.Visible = true;
            this.ChainForwardXmlId = Guid.Empty;
            this.CreateBlankResponse = true;
            this.AddToResponses = true;
        }

        private Guid _chainForwardXmlId;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid XmlId { get; set; }

        private string _title { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                this.TitleSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TitleSpecified { get; set; }

        public bool ShouldSerializeTitle()
        {
            return null != this.Title && Quavilix.Sorbet.MangoModel.Extensions.ShouldSerialize(this.Title, this.TitleSpecified);
        }

        private string _prompt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Prompt
        {
            get
            {
                return this._prompt;
            }
            set
            {
                this._prompt = value;
                this.PromptSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PromptSpecified { get; set; }

        public bool ShouldSerializePrompt()
        {
            return null != this.Prompt && Quavilix.Sorbet.MangoModel.Extensions.ShouldSerialize(this.Prompt, this.PromptSpecified);
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReportText { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ValidationRule { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ValidationError { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Visible { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid ChainForwardXmlId
        {
            get
            {
                return this._chainForwardXmlId;
            }
            set
            {
                this._chainForwardXmlId = value;
                this.ChainForwardXmlIdSpecified = true;
            }
        }

        private System.Guid _chainXmlId;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid ChainXmlId
        {
            get
            {
                return this._chainXmlId;
            }
            set
            {
                this._chainXmlId = value;
                this.ChainXmlIdSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("VisualElementBind", IsNullable=false)]
        public System.Collections.Generic.List<VisualElementBind> VisualElementBinds { get; set; }

        public bool ShouldSerializeVisualElementBinds()
        {
            return null != this.VisualElementBinds && this.VisualElementBinds.Count > 0;
        }

        public static bool VisibleDefault { get { return true; } }

        public static bool ChainDefault { get { return false; } }

        public static Nullable<System.Guid> ChainForwardXmlIdDefault { get { return null; } }

        public static Nullable<System.Guid> ChainXmlIdDefault { get { return null; } }

        public static bool AllowScannedInputDefault { get { return true; } }

        public static bool CreateBlankResponseDefault { get { return true; } }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Track { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Parenthesise { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AddToResponses { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CreateBlankResponse { get; set; }

        

        public bool ShouldSerializeVisible()
        {
            return !this.Visible;
        }

        public bool ShouldSerializeReportText()
        {
            return this.ReportText != String.Empty && this.ReportText!="Title" && this.ReportText!="NotSet";
        }

        public bool ShouldSerializeChain()
        {
            return !String.IsNullOrEmpty(this.Title);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChainForwardXmlIdSpecified { get; set; }

        public bool ShouldSerializeChainForwardXmlId()
        {
            return Quavilix.Sorbet.MangoModel.Extensions.ShouldSerialize(this.ChainForwardXmlId, this.ChainForwardXmlIdSpecified);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChainXmlIdSpecified { get; set; }

        public bool ShouldSerializeChainXmlId()
        {
            return Quavilix.Sorbet.MangoModel.Extensions.ShouldSerialize(this.ChainXmlId, this.ChainXmlIdSpecified);
        }

        public bool ShouldSerializeDefaultValue()
        {
            return !String.IsNullOrEmpty(this.Title);
        }

        public bool ShouldAddToResponses()
        {
            return !this.AddToResponses;
        }

        private string _chainPrefix;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChainPrefix
        {
            get
            {
                return this._chainPrefix;
            }
            set
            {
                this._chainPrefix = value;
                this.ChainPrefixSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChainPrefixSpecified { get; set; }

        public bool ShouldSerializeChainPrefix()
        {
            return this.ChainPrefixSpecified;
        }

        private string _chainSuffix;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChainSuffix
        {
            get
            {
                return this._chainSuffix;
            }
            set
            {
                this._chainSuffix = value;
                this.ChainSuffixSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChainSuffixSpecified { get; set; }

        public bool ShouldSerializeChainSuffix()
        {
            return this.ChainSuffixSpecified;
        }

        private ChainOperation _chainOperation;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ChainOperation ChainOperation
        {
            get
            {
                return this._chainOperation;
            }
            set
            {
                this._chainOperation = value;
                this.ChainOperationSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChainOperationSpecified { get; set; }

        public bool ShouldSerializeChainOperation()
        {
            return this.ChainOperationSpecified && this.ChainOperation != ChainOperation.NotSet;
        }

        private int _sequence;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Sequence
        {
            get
            {
                return this._sequence;
            }
            set
            {
                this._sequence = value;
                this.SequenceSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SequenceSpecified { get; set; }

        public bool ShouldSerializeSequence()
        {
            return this.SequenceSpecified;
        }

        private string _lookupKey { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LookupKey
        {
            get
            {
                return this._lookupKey;
            }
            set
            {
                this._lookupKey = value;
                this.LookupKeySpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LookupKeySpecified { get; set; }

        public bool ShouldSerializeLookupKey()
        {
            return null != this.LookupKey && Quavilix.Sorbet.MangoModel.Extensions.ShouldSerialize(this.LookupKey, this.LookupKeySpecified);
        }
    }
}

#pragma warning restore 1591
