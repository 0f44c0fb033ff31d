/*
 * One form element stored as a single flat SQLite row. Shared identity, text and validation
 * columns come first, then groups of settings, each marked by the element kind that uses them. The
 * members marked [Ignore], the bind list and the value pairs, are not columns, so saving and
 * reloading this row alone does not keep them.
 */
using System;
using System.Collections.Generic;
using Mango.Domain.Xml;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class VisualElementBase
    {
        [PrimaryKey]
        [AutoIncrement]
        public int      Id { get; set; }

        /// <summary>
        /// A plain column with no key or unique attribute, so SQLite neither generates XmlId nor
        /// enforces its uniqueness; Id is the generated key.
        /// </summary>
        public Guid     XmlId                       { get; set; }

        public string   Title                       { get; set; }
        public string   Prompt                      { get; set; }
        public string   ReportText                  { get; set; }
        public string   ValidationRule              { get; set; }
        public string   ValidationError             { get; set; }
        public bool     Visible                     { get; set; }
        /// <summary>
        /// Both chain Guids read Guid.Empty when never set.
        /// </summary>
        public Guid     ChainForwardXmlId           { get; set; }
        public Guid     ChainXmlId                  { get; set; }
        
        /// <summary>
        /// Not a column, so a row read back from SQLite has this list null.
        /// </summary>
        [Ignore]
        public List<VisualElementBind> VisualElementBinds   { get; set; }

        public bool                     Track               { get; set; }
        public bool                     Parenthesise        { get; set; }
        
        public VisualElementType        VisualElementType    { get; set; }

        // [ValueObject]
        public string                   DefaultStringValue  { get; set; }

        // [Text]
        public TextRestriction          Restriction         { get; set; }
        public int                      MaxLength           { get; set; }
        public bool                     MultiLine           { get; set; }
        public bool                     AllowScannedInput   { get; set; }

        // [Response] returns a ResponseVisualElement
        public bool                     CreateBlankResponse { get; set; }

        // [CheckBox] 
        public bool                     DefaultBooleanValue { get; set; }
        public CheckBoxStyle            CheckBoxStyle       { get; set; }

        // [Options] OR [List]
        [Ignore]
        public ValuePair                DefaultValuePairValue   { get; set; }

        /// <summary>
        /// Like DefaultValuePairValue, the option list stays out of the table, while MultiSelect
        /// and ListStyle below are ordinary columns.
        /// </summary>
        [Ignore]
        public List<ValuePair>          Values              { get; set; }
        public bool                     MultiSelect         { get; set; }
        public ListStyle                ListStyle           { get; set; }
        
        // [Signature]
        public string SignatureValidationRule   { get; set; }
        /// <summary>
        /// The signature rule and error are separate from the general ValidationRule and
        /// ValidationError pair.
        /// </summary>
        public string SignatureValidationError  { get; set; }

        // [Location]
        public bool                     Invert              { get; set; }

        // [DateTimePicker]
        public DateTime                 DefaultDateTimeValue    { get; set; }
        /// <summary>
        /// Picker type and style are enum columns next to the default value, which reads
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTimePickerType       DateTimePickerType      { get; set; }
        public DateTimeStyleType        DateTimeStyle           { get; set; }

        // [NumberDateTimeLook]
        public ComparatorType Comparator1       { get; set; }
        /// <summary>
        /// Two independent comparison slots, each made of a comparator, a target and an offset.
        /// Targets and offsets stay strings, so nothing is parsed here.
        /// </summary>
        public string         CompareTo1        { get; set; }
        public string         CompareOffset1    { get; set; }
        public ComparatorType Comparator2       { get; set; }
        public string         CompareTo2        { get; set; }
        public string         CompareOffset2    { get; set; }
        
        // [Skill] (asks a user to select a skill while on a particular task
        // and step combination).
        public Guid             TaskTypeStepXmlId   { get; set; }
        public bool             AddToResponses      { get; set; }

        // [Feedback (also uses - and needs - GiveFeedback)
        public string           ChainPrefix         { get; set; }
        public string           ChainSuffix         { get; set; }   
        public ChainOperation   ChainOperation      { get; set; }
       
        // [QR Code]
        public string           Format              { get; set; }
        
        // [NFC Code]
        public int              Sequence            { get; set; }

        // [ElementLookUp]
        public int              MinCount            { get; set; }
        /// <summary>
        /// MinCount and MaxCount are independent int columns, with no ordering between them checked
        /// here.
        /// </summary>
        public int              MaxCount            { get; set; }
        public Guid             ChainTaskTypeXmlId  { get; set; }
        public Guid             ChainStepXmlId      { get; set; }
    
        // Some flags that can be used for derived implementation
        public bool Rendered { get; set; }

        // Derived elements on the Client
        public string TextValue { get; set; }
        public string ValuesSource { get; set; }
        public string LookupKey { get; set; }
	// Map
	public double Latitude { get; set; }
	/// <summary>
	/// Latitude and Longitude both read 0.0 when unset, the same as a point at 0,0.
	/// </summary>
	public double Longitude { get; set; }
	public MapMode MapMode { get; set; }
    }
}
