/*
 * Shared values for the mobile app: call and patrol type names, upper-case keys, GUIDs for visual
 * elements and their step variants, control sizes and audit score keys. It also holds a lazily
 * built table that gives each GUID field whose name ends in VisualElementStepXmlId its own
 * power-of-two key. The ToKey extension on Guid reads that table. The GUID fields are static and
 * parsed once when the type initialises, and the table reads their values on first use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Constants for use within the mobile app.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A one-character string holding the NUL character.
        /// </summary>
        public const string NullTerminate = "\0";

        /// <summary>
        /// CallTypeJob and PatrolTypeJob hold the same value, "Job", so the string alone does not
        /// tell a call type from a patrol type.
        /// </summary>
        public const string CallTypeShiftEnd = "ShiftEnd";
        public const string CallTypeCheckCall = "CheckCall";
        public const string CallTypeCheckpoint = "Checkpoint";
        public const string CallTypeJob = "Job";
        public const string CallTypeTaskType = "TaskType";
        public const string CallTypeSmartForm = "SmartForm";
        public const string CallTypeSmartDoc = "SmartDoc";
        public const string CallTypePatrolStart = "PatrolStart";
        public const string CallTypePatrolEnd = "PatrolEnd";

        public const string PatrolTypePatrol = "Patrol";
        public const string PatrolTypeJob = "Job";

        public const string ChainOperationValuePairs = "CHAINOPERATIONVALUEPAIRS";
        public const string ChainForwardValuePairs = "CHAINFORWARDVALUEPAIRS";
        public const string DateTimePickerTypes = "DATETIMEPICKERTYPES";
        public const string CheckBoxStyles = "CHECKBOXSTYLES";
        public const string ListStyles = "LISTSTYLES";
        public const string ValuePairs = "VALUEPAIRS";
        public const string StepValuePairs = "STEPVALUEPAIRS";
        public const string VisualElements = "VISUALELEMENTS";
        public const string ChainTaskTypeValuePairs = "CHAINTASKTYPEVALUEPAIRS";
        public const string ChainStepValuePairs = "CHAINSTEPVALUEPAIRS";
        public const string TextRestrictions = "TEXTRESTRICTIONS";
        public const string EmailImmediateOptions = "EMAILIMMEDIATEOPTIONS";

        public static Guid AddTaskTypeXmlId = Guid.Parse("ae92f106-f048-452e-a5e6-86a2f02b526a");

        /// <summary>
        /// Every field from here to MapWithDynamicMapModeVisualElementStepXmlId ends in
        /// VisualElementStepXmlId and gets a key in the lookup below, and so does
        /// VisualElementGroupVisualElementStepXmlId. Renaming any of them adds it to that table or
        /// drops it.
        /// </summary>
        public static Guid TextBoxDefaultVisualElementStepXmlId = Guid.Parse("d62f39fd-4e59-4eeb-b5c2-940da79724b4");
        public static Guid TextBoxWithValidationRuleVisualElementStepXmlId = Guid.Parse("b0467199-9848-4a65-84b4-59333cfd7965");
        public static Guid TextBoxWithMultiLineVisualElementStepXmlId = Guid.Parse("998d4e41-5d2b-4509-bd16-de3b842d716d");
        public static Guid TextBoxWithValidationRuleAndMultiLineVisualElementStepXmlId = Guid.Parse("ca5cc1c7-2c47-47eb-b567-7f02d4e51c3f");
        public static Guid ListDefaultVisualElementStepXmlId = Guid.Parse("6af23436-e322-4185-89ac-d4688ffe08a6");
        public static Guid ListWithMultiSelectVisualElementStepXmlId = Guid.Parse("7bea8703-778b-4386-b3a4-65c593e6c15e");
        public static Guid ListWithComboBoxListStyleVisualElementStepXmlId = Guid.Parse("fad9b2ec-3bb3-4f9a-96b3-2c79bee5e12e");
        public static Guid ListWithAutoCompleteListStyleAndLocationPopulationVisualElementStepXmlId = Guid.Parse("548ff331-0c23-4dd7-946b-39781a17e92a");
        public static Guid ListWithColorToggleListStyleVisualElementStepXmlId = Guid.Parse("60c772bf-98b8-4d33-8c15-120f9907389e");
        public static Guid CheckBoxDefaultVisualElementStepXmlId = Guid.Parse("79a6e216-e58f-4029-9a88-a68ca4589c3f");
        public static Guid CheckBoxWithPassFailNotApplicableStyleVisualElementStepXmlId = Guid.Parse("f3085372-9479-48ac-a3f2-1b4157ad6f27");
        public static Guid SignatureDefaultVisualElementStepXmlId = Guid.Parse("521f8878-eaa1-4619-8dc4-24b2335f82de");
        public static Guid ImageCaptureDefaultVisualElementStepXmlId = Guid.Parse("ede9e354-05b3-4a06-af46-0746523b4ad7");
        public static Guid DateTimeDefaultVisualElementStepXmlId = Guid.Parse("fda12700-37f4-4d31-baa0-88d28a586193");
        public static Guid DateTimeWithDateDateTimePickerTypeVisualElementStepXmlId = Guid.Parse("ac0050fd-9528-43a9-9a8e-c1b2ec305f24");
        public static Guid DateTimeWithTimeDateTimePickerTypeVisualElementStepXmlId = Guid.Parse("66ba7965-8112-4c85-8dba-7510a2ddfd71");
        public static Guid LabelDefaultVisualElementStepXmlId = Guid.Parse("5c9c516f-a1be-444b-a55c-f8bf60b9852c");
        public static Guid AuditElementDefaultVisualElementStepXmlId = Guid.Parse("c9b1a152-354a-4aa6-807c-cd0e91a85816");
        public static Guid MapDefaultVisualElementStepXmlId = Guid.Parse("1aa2c56e-05bb-4fce-9a8f-e2644c2d6ba8");
        public static Guid MapWithDynamicMapModeVisualElementStepXmlId = Guid.Parse("c0647f20-e5d0-4c73-bf39-c5cd5f6dedca");
        /// <summary>
        /// Ends in VisualElementXmlId rather than VisualElementStepXmlId, so it has no key and
        /// ToKey throws for it. The same holds for the three list GUIDs below, but not for the
        /// group step GUID after them.
        /// </summary>
        public static Guid QuantityVisualElementXmlId = Guid.Parse("0738695c-0eac-4560-911c-ccc70fd47548");

        public static Guid VisualElementMainListVisualElementXmlId = Guid.Parse("4fa2df02-6f57-409f-b38c-94f6d608cf59");
        public static Guid VisualElementSubListVisualElementXmlId = Guid.Parse("0336ca18-48ea-441b-a9ca-634936c52ac0");
        public static Guid VisualElementGroupListVisualElementXmlId = Guid.Parse("76e82fbc-16f0-42ae-9d8e-a547016d3ca3");
        public static Guid VisualElementGroupVisualElementStepXmlId = Guid.Parse("44980083-adde-4966-b96f-6d880b17183c");

        /// <summary>
        /// Used to populate lookup between xml ids and integer keys...
        ///
        /// Should never be used.
        /// </summary>
        public static Guid XmlIdForActionTypeLookup = Guid.Parse("f2a2040e-b95e-49a5-8af6-c2a0a4ab48e9");

        public const int TextBoxHeight = 38;
        public const int ComboBoxHeight = 40;

        public const string DragDropFormatId = "DRAGDROPFORMATID";

        /// <summary>
        /// String constants grouped in a nested class and read as Constants.ChainPrefix.To and so
        /// on; Default differs in case from the other two.
        /// </summary>
        public class ChainPrefix
        {
            public const string To = "TO";
            public const string Plus = "PLUS";
            public const string Default = "Default";
        }

        /// <summary>
        /// Stays null until the first ToKey call builds it; after that the same dictionary is
        /// reused for the life of the process.
        /// </summary>
        private static Dictionary<Guid, int> _visualElementStepXmlIdKeyLookup;

        private static Dictionary<Guid, int> VisualElementStepXmlIdKeyLookup
        {
            get
            {
                if (_visualElementStepXmlIdKeyLookup == null)
                {
                    _visualElementStepXmlIdKeyLookup = new Dictionary<Guid, int>();

                    // GetFields returns all public fields, constants included. The name and type
                    // checks below keep only the Guid step fields, 21 of them as declared.
                    foreach (var fieldInfo in typeof(Constants).GetFields())
                    {
                        if (fieldInfo.Name.EndsWith("VisualElementStepXmlId"))
                        {
                            object value = fieldInfo.GetValue(null);

                            // Guards the cast, so a non-Guid field with a matching name is skipped
                            // rather than throwing.
                            if (value is Guid)
                            {
                                Guid xmlId = (Guid)value;
                                // Keys are powers of two in the order GetFields returns the
                                // fields: the first gets 1 << 0 = 1, the second 2, the third 4.
                                // The 21 current fields end at 1 << 20 = 1048576, and no two keys
                                // share a bit. Two fields with the same GUID would make Add throw.
                                // A 32nd field would get a negative key, and from the 33rd the
                                // shift count wraps to 0 and keys repeat.
                                _visualElementStepXmlIdKeyLookup.Add(xmlId, 1 << _visualElementStepXmlIdKeyLookup.Count);
                            }
                        }
                    }
                }

                return _visualElementStepXmlIdKeyLookup;
            }
        }

        /// <summary>
        /// Looks the GUID up in the table, building the table first if needed. A GUID that is not
        /// one of the step fields, such as QuantityVisualElementXmlId, throws KeyNotFoundException.
        /// </summary>
        public static int ToKey(this Guid guid)
        {
            return VisualElementStepXmlIdKeyLookup[guid];
        }

        public const string QualityAuditMaxScoreKey = "QUALITY.AUDIT.MAX.SCORE";
        public const string QualityAuditScoreKey = "QUALITY.AUDIT.SCORE";

        public const double CommandTextFontSize = 18;
    }
}
