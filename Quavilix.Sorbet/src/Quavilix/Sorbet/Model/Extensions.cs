/*
 * Extension helpers over domain types: status checks on absences, a cast between notification type
 * enums, a test for values that repeat a step title, a JSON round-trip copy, and text builders for
 * visual elements and addresses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.Model
{
    public static class Extensions
    {
        /// <summary>
        /// Casts through int, so the two enums are matched by number, not name. A number with no
        /// PushNotificationType member still converts without error.
        /// </summary>
        public static PushNotificationType GetPushNotificationType(this PushNotification pushNotification)
        {
            return ((PushNotificationType)(int)pushNotification.Type);
        }

        /// <summary>
        /// Planned, InProgress and Requested count as pending, and IsCompleted below counts
        /// Completed, Deleted and Rejected. Any other status is neither.
        /// </summary>
        public static bool IsPending(this Absence absence)
        {
            switch (absence.AbsenceStatus)
            {
                case AbsenceStatus.Planned:
                case AbsenceStatus.InProgress:
                case AbsenceStatus.Requested:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsCompleted(this Absence absence)
        {
            switch (absence.AbsenceStatus)
            {
                case AbsenceStatus.Completed:
                case AbsenceStatus.Deleted:
                case AbsenceStatus.Rejected:
                    return true;

                default:
                    return false;
            }
        }

        public static bool MatchesAbsenceType(this Absence absence, AbsenceType absenceType)
        {
            return absence.AbsenceType == absenceType;
        }

        /// <summary>
        /// Removes every occurrence of stepTitle and reports a duplicate when nothing is left or
        /// the trimmed rest starts with "(". For title "Door", "Door (2)" leaves "(2)" and gives
        /// true, while "Door open" leaves "open" and gives false. A null or empty stepTitle makes
        /// Replace throw.
        /// </summary>
        public static bool DuplicateValueFound(this global::Mango.Domain.Xml.ValuePair valuePair, string stepTitle)
        {
            var noLabelValues = valuePair.Value.Replace(stepTitle, string.Empty) == string.Empty;

            var prefixedWithOpenParenthesis = valuePair.Value.Replace(stepTitle, string.Empty).Trim().IndexOf("(") == 0;

            return noLabelValues || prefixedWithOpenParenthesis;
        }

        public static bool DuplicateValueFound(this string existingValue, string initialValue)
        {
            var noLabelValues = existingValue.Replace(initialValue, string.Empty) == string.Empty;

            var prefixedWithOpenParenthesis = existingValue.Replace(initialValue, string.Empty).Trim().IndexOf("(") == 0;

            return noLabelValues || prefixedWithOpenParenthesis;
        }

        /// <summary>
        /// Makes a deep copy by serialising to JSON and back with default Json.NET settings. Only
        /// members Json.NET writes are copied, so private state is lost, and a null instance comes
        /// back as null.
        /// </summary>
        public static T Clone<T>(this T instance)
        {
            var serialisedInstance = JsonConvert.SerializeObject(instance);

            var cloneInstance = JsonConvert.DeserializeObject<T>(serialisedInstance);

            return cloneInstance;
        }

        /// <summary>
        /// Title wins over Prompt, and the result is never null.
        /// </summary>
        public static string GetReviewText(this VisualElementBase visualElementBase)
        {
            if (!string.IsNullOrEmpty(visualElementBase.Title))
            {
                return visualElementBase.Title;
            }

            if (!string.IsNullOrEmpty(visualElementBase.Prompt))
            {
                return visualElementBase.Prompt;
            }

            return string.Empty;
        }

        /// <summary>
        /// Joins Line1, Line2, Town and Postcode with ", " in that order, skipping null or empty
        /// parts. Line1 "1 Main St", an empty Line2, Town "Springfield" and a null Postcode give "1
        /// Main St, Springfield".
        /// </summary>
        public static string ToCommaSeparatedString(this Address address)
        {
            var addressElements = new List<string>();

            addressElements.AddPopulatedElement(address.Line1);
            addressElements.AddPopulatedElement(address.Line2);
            addressElements.AddPopulatedElement(address.Town);
            addressElements.AddPopulatedElement(address.Postcode);

            return string.Join(", ", addressElements);
        }

        static void AddPopulatedElement(this List<string> addressElements, string addressElement)
        {
            if (!string.IsNullOrEmpty(addressElement))
                addressElements.Add(addressElement);
        }
    }
}
