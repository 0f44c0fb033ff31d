/*
 * Pairs a comparison operation with an offset, kept both as a TimeSpan and as separate week, day,
 * hour, minute and second counts, and turns those counts into readable text for validation
 * messages.
 */
using System;
using System.Text;

namespace Quavilix.Sorbet.Model
{
    public class CompareOffsetTimeSpan
    {
        public CompareOffsetOperation CompareOffsetOperation { get; set; }

        public TimeSpan TimeSpan { get; set; }

        public int Weeks { get; set; }

        public int Days { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }

        public int Seconds { get; set; }

        /// <summary>
        /// Built only from the five counts, never from TimeSpan. Each unit is singular when exactly
        /// 1 and plural otherwise, and only counts above zero are added. For example Weeks 0, Days
        /// 1, Hours 2, Minutes 0 and Seconds 30 give "1 day, 2 hours, 30 seconds". If all counts
        /// are zero or negative, the result is an empty string.
        /// </summary>
        public string TimeSpanAsValidationErrorMessageElement
        {
            get
            {
                var sb = new StringBuilder();

                try
                {
                    var weeks = string.Format(Weeks == 1 ? "{0} week" : "{0} weeks", Weeks);
                    var days = string.Format(Days == 1 ? "{0} day" : "{0} days", Days);
                    var hours = string.Format(Hours == 1 ? "{0} hour" : "{0} hours", Hours);
                    var minutes = string.Format(Minutes == 1 ? "{0} minute" : "{0} minutes", Minutes);
                    var seconds = string.Format(Seconds == 1 ? "{0} second" : "{0} seconds", Seconds);

                    if (Weeks > 0)
                        sb.Append(weeks);

                    if (Days > 0)
                    {
                        // A separator goes in only after earlier text, so the result never starts
                        // with a comma; each later unit repeats this check.
                        if (sb.Length > 0)
                            sb.Append(", ");

                        sb.Append(days);
                    }

                    if (Hours > 0)
                    {
                        if (sb.Length > 0)
                            sb.Append(", ");

                        sb.Append(hours);
                    }

                    if (Minutes > 0)
                    {
                        if (sb.Length > 0)
                            sb.Append(", ");

                        sb.Append(minutes);
                    }

                    if (Seconds > 0)
                    {
                        if (sb.Length > 0)
                            sb.Append(", ");

                        sb.Append(seconds);
                    }
                }
                catch (Exception)
                {

                }

                return sb.ToString();
            }
        }
    }
}
