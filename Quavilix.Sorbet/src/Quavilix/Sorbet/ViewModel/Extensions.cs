/*
 * Static extension helpers for the view-model layer. GetTimeSpan turns a signed duration string
 * into a CompareOffsetTimeSpan through the private regex, GetElement and GetNumber. IsValid
 * filters single typed characters by a visual element's text restriction, and ResolveBinding swaps
 * a "{Binding DateTime.Now}" placeholder for the formatted current time. Download wraps a
 * screen-specific download with a connectivity check, a re-entry flag and alert messages chosen
 * per screen. The rest are small converters, view-model factories and SimpleIoc helpers. Shared
 * state comes only from SimpleIoc.Default (LookupService) and ViewModelLocator.Current (Wi-Fi
 * state), and several helpers report caught exceptions through Tag.
 */
using GalaSoft.MvvmLight.Ioc;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.ViewModel
{
    public static class Extensions
    {
        #region Fields

        /// <summary>
        /// Matches an ISO 8601 style duration such as "-P1W2DT3H30M": an optional leading minus,
        /// "P", then optional weeks, days, hours, minutes and seconds. There are no year or month
        /// groups. "T" is optional, so "P5M" is read as 5 minutes. The pattern has no end anchor,
        /// so trailing text is ignored. The group names must equal the CompareOffsetElement member
        /// names.
        /// </summary>
        private static string _compareOffsetRegex =
            @"^(?<Minus>-?)P((?<Weeks>\d+)W)?((?<Days>\d+)D)?T?((?<Hours>\d+)H)?((?<Minutes>\d+)M)?((?<Seconds>\d+)S)?.*?";

        #endregion Fields

        #region Properties

        /// <summary>
        /// Resolves from the default container on every access rather than caching the instance;
        /// IsAddTaskType uses it only as a null check.
        /// </summary>
        public static ILookupService LookupService
        {
            get { return SimpleIoc.Default.GetInstance<ILookupService>(); }
        }

        #endregion Properties

        #region CompareOffset

        /// <summary>
        /// Parses the first regex match into its parts. Weeks, Days, Hours, Minutes and Seconds
        /// keep the raw values, while TimeSpan folds the weeks into days. Example: "-P1W2DT3H"
        /// gives Weeks 1, Days 2, Hours 3, TimeSpan 9.03:00:00 and Subtract. Null input, or text
        /// with no match (matches[0] throws), ends in the empty catch and returns a
        /// default-constructed object.
        /// </summary>
        public static CompareOffsetTimeSpan GetTimeSpan(this string compareOffset)
        {
            var compareOffsetTimeSpan = new CompareOffsetTimeSpan();

            try
            {
                var matches = Regex.Matches(compareOffset, _compareOffsetRegex);

                // The Minus group takes part in every match, so this is "" or "-", never null.
                string minus = GetElement(matches, CompareOffsetElement.Minus);
                int weeks = GetNumber(matches, CompareOffsetElement.Weeks);
                int days = GetNumber(matches, CompareOffsetElement.Days);
                int hours = GetNumber(matches, CompareOffsetElement.Hours);
                int minutes = GetNumber(matches, CompareOffsetElement.Minutes);
                int seconds = GetNumber(matches, CompareOffsetElement.Seconds);

                compareOffsetTimeSpan.Weeks = weeks;
                compareOffsetTimeSpan.Days = days;
                compareOffsetTimeSpan.Hours = hours;
                compareOffsetTimeSpan.Minutes = minutes;
                compareOffsetTimeSpan.Seconds = seconds;

                // Happens after the raw Days value is stored, so only the combined TimeSpan
                // includes the weeks.
                days += weeks * 7;

                // An empty minus group means Add; only a literal "-" selects Subtract.
                compareOffsetTimeSpan.CompareOffsetOperation = minus.Equals("-") ? CompareOffsetOperation.Subtract : CompareOffsetOperation.Add;

                compareOffsetTimeSpan.TimeSpan = new TimeSpan(days, hours, minutes, seconds);
            }
            catch (Exception)
            {
            }

            return compareOffsetTimeSpan;
        }

        #endregion CompareOffset

        #region GetNumber

        /// <summary>
        /// An absent optional group yields "", and a value too large for int fails TryParse, so
        /// either case returns 0 rather than throwing.
        /// </summary>
        private static int GetNumber(MatchCollection matches, CompareOffsetElement compareOffsetElement)
        {
            int number;
            var element = GetElement(matches, compareOffsetElement);
            int.TryParse(element, out number);

            return number;
        }

        #endregion GetNumber

        #region GetElement

        /// <summary>
        /// Reads only the first match and looks the group up by the enum member's name. Renaming a
        /// member without renaming the regex group makes this return "" silently.
        /// </summary>
        private static string GetElement(MatchCollection matches, CompareOffsetElement compareOffsetElement)
        {
            return matches[0].Groups[compareOffsetElement.ToString()].Value;
        }

        #endregion GetElement

        #region CompareOffsetElement

        /// <summary>
        /// Member names double as regex group names through ToString(); they are not used as
        /// numeric values.
        /// </summary>
        private enum CompareOffsetElement
        {
            Minus,
            Weeks,
            Days,
            Hours,
            Minutes,
            Seconds
        }

        #endregion CompareOffsetElement

        #region IsValid

        /// <summary>
        /// Builds a list of accepted-character tests for the element's Restriction and accepts the
        /// character if any test passes. A restriction with no case here leaves the list empty, and
        /// then every character is accepted. Each character is checked on its own, so under Decimal
        /// "1.2.3" passes character by character.
        /// </summary>
        public static bool IsValid(this char character, VisualElementViewModel visualElementViewModel)
        {
            var expressions = new List<Func<char, bool>>();

            switch (visualElementViewModel.Restriction)
            {
                case TextRestriction.Alpha:
                    expressions.Add(c => char.IsLetter(c));
                    expressions.Add(c => char.ToString(c).Equals(" "));

                    break;

                case TextRestriction.Alphanumeric:
                // The scanned-alphanumeric variant gets the same character set as plain
                // Alphanumeric.
                case TextRestriction.IntegerOrScannedAlphanumeric:
                    expressions.Add(c => char.IsLetterOrDigit(c));
                    expressions.Add(c => char.ToString(c).Equals(" "));

                    break;

                case TextRestriction.Decimal:
                    expressions.Add(c => char.IsDigit(c));
                    expressions.Add(c => char.ToString(c).Equals("."));
                    // Decimal also admits this one specific character besides digits and '.'.
                    expressions.Add(c => c == '\u00BE');

                    break;

                case TextRestriction.ExtendedAlphanumeric:
                    // The multi-line variant differs only by also accepting '\n'.
                    if (visualElementViewModel.MultiLine)
                    {
                        expressions.Add(c => char.IsLetterOrDigit(c));
                        expressions.Add(c => char.ToString(c).Equals("."));
                        expressions.Add(c => c == '\u00BE');
                        expressions.Add(c => char.ToString(c).Equals(" "));
                        expressions.Add(c => c == '\n');
                    }
                    else
                    {
                        expressions.Add(c => char.IsLetterOrDigit(c));
                        expressions.Add(c => char.ToString(c).Equals("."));
                        expressions.Add(c => c == '\u00BE');
                        expressions.Add(c => char.ToString(c).Equals(" "));
                    }

                    break;

                case TextRestriction.Integer:
                    expressions.Add(c => char.IsDigit(c));

                    break;
            }

            if (expressions.Count == 0)
                return true;
            else
                return expressions.Any(func => func(character));
        }

        #endregion IsValid

        #region DistinctBy (Linq Extension)

        /// <summary>
        /// Lazily yields the first element seen for each key, in source order. Keys are compared
        /// with the default equality comparer. Each enumeration starts a fresh HashSet, so the key
        /// selector runs again on every pass.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();

            foreach (TSource element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        #endregion DistinctBy (Linq Extension)

        #region ResolveBinding

        private const string BindingStart = "{BINDING";
        private const string BindingEnd = "}";
        private const string DateTimeNow = "DATETIME.NOW";

        /// <summary>
        /// Case-insensitive check: both "{Binding X}" and "{BINDING X}" qualify. Null or empty
        /// input returns false without calling ToUpper.
        /// </summary>
        public static bool IsBinding(this string value)
        {
            try
            {
                if (!String.IsNullOrEmpty(value))
                {
                    return value.ToUpper().StartsWith(BindingStart) && value.ToUpper().EndsWith(BindingEnd);
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }

            return false;
        }

        /// <summary>
        /// Returns null or non-binding input unchanged. A binding is upper-cased, and every
        /// "{BINDING" and "}" is removed before trimming. Only DATETIME.NOW is resolved: "{Binding
        /// DateTime.Now}" becomes DateTime.Now formatted with the element's Format. Any other
        /// binding returns its upper-cased inner text, so "{Binding Foo}" gives "FOO".
        /// </summary>
        public static string ResolveBinding(this string value, VisualElementViewModel visualElementViewModel)
        {
            try
            {
                if (value.IsBinding())
                {
                    value = value.ToUpper().Replace(BindingStart, String.Empty).Replace(BindingEnd, String.Empty).Trim();

                    switch (value)
                    {
                        case DateTimeNow:
                            DateTime date = DateTime.Now;
                            return date.ToString(visualElementViewModel.Format);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }

            return value;
        }

        #endregion ResolveBinding

        #region TagEvent

        /// <summary>
        /// [CallerMemberName] fills eventName with the calling member's name when it is omitted.
        /// With checkWifi true, the event is sent only while the client device reports Wi-Fi and is
        /// dropped otherwise, with no queueing. Passing false sends it regardless.
        /// </summary>
        public static void TagEvent(this IAnalyticsService analyticsService, [CallerMemberName]string eventName = "", Dictionary<string, string> attributes = null, bool checkWifi = true)
        {
            if (checkWifi)
            {
                if (ViewModelLocator.Current.AggregateService.ClientDevice.IsWifi)
                {
                    analyticsService.TagEvent(eventName, attributes);
                }
            }
            else
            {
                analyticsService.TagEvent(eventName, attributes);
            }
        }

        /// <summary>
        /// Same Wi-Fi gating as the overload above, always with null attributes.
        /// </summary>
        public static void TagEvent(this IAnalyticsService analyticsService, [CallerMemberName]string eventName = "", bool checkWifi = true)
        {
            if (checkWifi)
            {
                if (ViewModelLocator.Current.AggregateService.ClientDevice.IsWifi)
                {
                    analyticsService.TagEvent(eventName, null);
                }
            }
            else
            {
                analyticsService.TagEvent(eventName, null);
            }
        }

        #endregion TagEvent

        #region GetPartDayOptionInfoText

        /// <summary>
        /// Any value other than the three handled cases yields an empty string.
        /// </summary>
        public static string GetPartDayOptionInfoText(this AbsencePartDayInfo absencePartDayInfo)
        {
            var partDayOptionInfoText = String.Empty;

            switch (absencePartDayInfo)
            {
                case AbsencePartDayInfo.AllDay:
                    partDayOptionInfoText = TermValue.PartDayOptionInfoAllDayText;
                    break;

                case AbsencePartDayInfo.MorningOnly:
                    partDayOptionInfoText = TermValue.PartDayOptionInfoMorningOnlyText;
                    break;

                case AbsencePartDayInfo.AfternoonOnly:
                    partDayOptionInfoText = TermValue.PartDayOptionInfoAfternoonOnlyText;
                    break;
            }

            return partDayOptionInfoText;
        }

        #endregion GetPartDayOptionInfoText

        #region ToTagAttributes

        /// <summary>
        /// Builds two entries in which the device values serve as keys. The first key is the
        /// manufacturer passed through ToSentence, mapped to the model; the second is the
        /// application version, mapped to the unique identifier. Collection-initializer Add throws
        /// if both keys are equal or if either key is null.
        /// </summary>
        public static Dictionary<string, string> ToTagAttributes(this IClientDevice clientDevice)
        {
            return new Dictionary<string, string>
                       {
                           { clientDevice.Manufacturer.ToSentence(), clientDevice.Model },
                           { clientDevice.ApplicationVersion, clientDevice.UniqueIdentifier }
                       };
        }

        #endregion ToTagAttributes

        #region Download

        /// <summary>
        /// Runs specificDownload only when viewModel implements IDownloader, the device is
        /// connected and no download is already flagged as running. Returns true only when
        /// specificDownload returns true. Being offline, already busy, a false result or an
        /// exception all return false. Offline and failure cases send an alert whose text
        /// GetTermValues picks from the downloader's NavigationMessageType.
        /// </summary>
        public static async Task<bool> Download(this ExtendedViewModelBase viewModel, Func<PushNotificationType, Task<bool>> specificDownload)
        {
            if (viewModel is IDownloader downloader)
            {
                var downloaderTermValue = GetTermValues(downloader);

                // The busy wrapper receives the view model only when the downloader opts in
                // through UseIsBusy; otherwise it receives null.
                using (new IsBusyWrapper(downloader.UseIsBusy ? viewModel : null))
                {
                    try
                    {
                        if (viewModel.ClientDevice.IsConnected)
                        {
                            if (!downloader.DownloadInProgress)
                            {
                                // Set before awaiting, so a second call arriving during the await
                                // sees the flag and skips the download.
                                downloader.DownloadInProgress = true;
                                if (await specificDownload(downloader.PushNotificationType))
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            viewModel.SendAlertMessage(downloader.NavigationMessageType, downloaderTermValue.NoConnectivityTitle, downloaderTermValue.NoConnectivityMessage, NotificationType.NotSet);
                        }
                    }
                    catch (JsonSerializationException ex)
                    {
                        ex.Tag();
                        viewModel.SendAlertMessage(downloader.NavigationMessageType, downloaderTermValue.ErrorTitle, downloaderTermValue.ErrorMessage, NotificationType.NotSet);
                    }
                    catch (Exception ex)
                    {
                        ex.Tag();
                        viewModel.SendAlertMessage(downloader.NavigationMessageType, downloaderTermValue.NoConnectivityTitle, ex.Message, NotificationType.NotSet);
                    }
                    finally
                    {
                        // Clears the flag on every exit path, including returns and caught
                        // exceptions.
                        downloader.DownloadInProgress = false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps each supported screen to its four alert strings. A NavigationMessageType not listed
        /// leaves the DownloaderTermValue properties unset.
        /// </summary>
        private static DownloaderTermValue GetTermValues(IDownloader downloader)
        {
            var downloaderTermValue = new DownloaderTermValue();
            switch (downloader.NavigationMessageType)
            {
                case NavigationMessageType.Home:
                    downloaderTermValue.NoConnectivityTitle = TermValue.HomeNoConnectivityTitle;
                    downloaderTermValue.NoConnectivityMessage = TermValue.HomeNoConnectivityMessage;
                    downloaderTermValue.ErrorTitle = TermValue.HomeErrorTitle;
                    downloaderTermValue.ErrorMessage = TermValue.HomeErrorMessage;
                    break;

                case NavigationMessageType.Rosters:
                    downloaderTermValue.NoConnectivityTitle = TermValue.RostersNoConnectivityTitle;
                    downloaderTermValue.NoConnectivityMessage = TermValue.RostersNoConnectivityMessage;
                    downloaderTermValue.ErrorTitle = TermValue.RostersErrorTitle;
                    downloaderTermValue.ErrorMessage = TermValue.RostersErrorMessage;
                    break;

                case NavigationMessageType.Roster:
                    downloaderTermValue.NoConnectivityTitle = TermValue.RosterNoConnectivityTitle;
                    downloaderTermValue.NoConnectivityMessage = TermValue.RosterNoConnectivityMessage;
                    downloaderTermValue.ErrorTitle = TermValue.RosterErrorTitle;
                    downloaderTermValue.ErrorMessage = TermValue.RosterErrorMessage;
                    break;

                case NavigationMessageType.Absences:
                    downloaderTermValue.NoConnectivityTitle = TermValue.AbsencesNoConnectivityTitle;
                    downloaderTermValue.NoConnectivityMessage = TermValue.AbsencesNoConnectivityMessage;
                    downloaderTermValue.ErrorTitle = TermValue.AbsencesErrorTitle;
                    downloaderTermValue.ErrorMessage = TermValue.AbsencesErrorMessage;
                    break;

                case NavigationMessageType.TaskList:
                    downloaderTermValue.NoConnectivityTitle = TermValue.TaskListNoConnectivityTitle;
                    downloaderTermValue.NoConnectivityMessage = TermValue.TaskListNoConnectivityMessage;
                    downloaderTermValue.ErrorTitle = TermValue.TaskListErrorTitle;
                    downloaderTermValue.ErrorMessage = TermValue.TaskListErrorMessage;
                    break;
            }

            return downloaderTermValue;
        }

        #endregion Download

        #region IsAddTaskType

        /// <summary>
        /// True only when the LookupService resolves to a non-null instance and xmlId equals the
        /// add-task constant. The lookup service itself is never used beyond that null check.
        /// </summary>
        public static bool IsAddTaskType(this Guid xmlId)
        {
            if (LookupService != null && xmlId == Model.Constants.AddTaskTypeXmlId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion IsAddTaskType

        #region ToFriendlyTime

        /// <summary>
        /// Skips leading zero units, takes the next two, then drops a zero among them. So the
        /// result is the largest non-zero unit plus the next unit only if it is non-zero. Examples:
        /// 1 day 0 h 5 m gives "1 days "; 2 h 30 m 15 s gives "2 hrs 30 mins ". Results keep a
        /// trailing space, and days is the largest unit.
        /// </summary>
        public static string ToFriendlyTime(this TimeSpan span)
        {
            var formattedTimeSpanText = String.Concat(new[] {
                                        new Tuple<string,int>("days", span.Days),
                                        new Tuple<string,int>("hrs", span.Hours),
                                        new Tuple<string,int>("mins", span.Minutes),
                                        new Tuple<string,int>("secs", span.Seconds)
                                     }.SkipWhile(t => t.Item2 == 0)
                                         .Take(2)
                                         .Where(t => t.Item2 != 0)
                                         .Select(t => String.Format("{0} {1} ", t.Item2, t.Item1)));

            // A zero span filters out every unit, so the result is "0 secs" (without the trailing
            // space).
            if (String.IsNullOrEmpty(formattedTimeSpanText))
            {
                formattedTimeSpanText = "0 secs";
            }

            return formattedTimeSpanText;
        }

        #endregion ToFriendlyTime

        #region RemoveReminders

        /// <summary>
        /// Removes every stored reminder whose Option contains all bits of the given option. Each
        /// reminder is removed from both the model service and the reminder handler. Nothing
        /// happens when the reminder collection is null.
        /// </summary>
        public static void RemoveReminders(this ShiftItemReminderOption option, IAggregateService aggregateService)
        {
            if (aggregateService.ModelService.ShiftItemReminders != null)
            {
                foreach (var reminder in aggregateService.ModelService.ShiftItemReminders)
                {
                    if (reminder.Option.HasFlag(option))
                    {
                        aggregateService.ModelService.Remove(reminder);
                        aggregateService.ShiftItemReminderHandler.Remove(reminder);
                    }
                }
            }
        }

        #endregion RemoveReminders

        #region CreateViewModel

        public static TaskTypeViewModel CreateViewModel(this TaskType taskType, IAggregateService aggregateService, IBusyHandler busyHandler)
        {
            return new TaskTypeViewModel(taskType, aggregateService, busyHandler);
        }

        public static TaskTypeEditViewModel CreateViewModelForEdit(this TaskType taskType, IAggregateService aggregateService, IBusyHandler busyHandler)
        {
            return new TaskTypeEditViewModel(taskType, aggregateService, busyHandler);
        }

        /// <summary>
        /// Sequence is assigned by the object initializer after the constructor has run, so the
        /// constructor cannot see it.
        /// </summary>
        public static TaskTypeStepViewModel CreateViewModel(this TaskTypeStep taskTypeStep, int sequence, IAggregateService aggregateService, TaskTypeViewModel taskTypeViewModel)
        {
            return new TaskTypeStepViewModel(taskTypeStep, aggregateService, taskTypeViewModel) { Sequence = sequence };
        }

        public static TaskTypeStepEditViewModel CreateViewModelForEdit(this TaskTypeStep taskTypeStep, int sequence, IAggregateService aggregateService, TaskTypeEditViewModel taskTypeEditViewModel)
        {
            return new TaskTypeStepEditViewModel(taskTypeStep, aggregateService, taskTypeEditViewModel) { Sequence = sequence };
        }

        public static RecentListEntryViewModel CreateViewModel(this RecentListEntry recentListEntry, IAggregateService aggregateService)
        {
            return new RecentListEntryViewModel(recentListEntry, aggregateService);
        }

        public static ValuePairViewModel CreateViewModel(this ValuePair valuePair, VisualElementViewModel visualElementViewModel, IAggregateService aggregateService)
        {
            return new ValuePairViewModel(valuePair, visualElementViewModel, aggregateService);
        }

        public static ValuePairEditViewModel CreateViewModelForEdit(this ValuePair valuePair, VisualElementEditViewModel visualElementEditViewModel, IAggregateService aggregateService)
        {
            return new ValuePairEditViewModel(valuePair, visualElementEditViewModel, aggregateService);
        }

        public static VisualElementBindViewModel CreateViewModel(this VisualElementBind visualElementBind, VisualElementViewModel visualElementViewModel, IAggregateService aggregateService)
        {
            return new VisualElementBindViewModel(visualElementBind, visualElementViewModel, aggregateService);
        }

        public static VisualElementBindEditViewModel CreateViewModelForEdit(this VisualElementBind visualElementBind, VisualElementEditViewModel visualElementEditViewModel, IAggregateService aggregateService)
        {
            return new VisualElementBindEditViewModel(visualElementBind, visualElementEditViewModel, aggregateService);
        }

        public static TaskTypeStepNavigationChoiceViewModel CreateViewModel(this TaskTypeStepNavigationChoice taskTypeStepNavigationChoice, TaskTypeStepViewModel taskTypeStepViewModel, IAggregateService aggregateService)
        {
            return new TaskTypeStepNavigationChoiceViewModel(taskTypeStepNavigationChoice, taskTypeStepViewModel, aggregateService);
        }

        public static TaskTypeStepNavigationChoiceEditViewModel CreateViewModelForEdit(this TaskTypeStepNavigationChoice taskTypeStepNavigationChoice, TaskTypeStepEditViewModel taskTypeStepEditViewModel, IAggregateService aggregateService)
        {
            return new TaskTypeStepNavigationChoiceEditViewModel(taskTypeStepNavigationChoice, taskTypeStepEditViewModel, aggregateService);
        }

        #endregion CreateViewModel

        #region Flags

        /// <summary>
        /// Parses both strings as longs and treats them as bit flags. Returns true when every bit
        /// of the first is also set in the second. Example: "4" and "6" gives 4|6 = 6, so true; "1"
        /// and "6" gives 7 ≠ 6, so false. "0" is a member of any number. Non-numeric or
        /// out-of-range text gives false.
        /// </summary>
        public static bool IsMemberOf(this string firstKey, string secondKey)
        {
            long firstValue;
            long secondValue;
            if (long.TryParse(firstKey, out firstValue) && long.TryParse(secondKey, out secondValue))
            {
                long or_value = firstValue | secondValue;
                return or_value == secondValue;
            }

            return false;
        }

        #endregion Flags

        #region DueTotalMinutes

        /// <summary>
        /// Minutes from now until dateTime, negative when it is already past. Math.Round uses
        /// banker's rounding, so 90.5 becomes 90 and 91.5 becomes 92. Returns 0 if the subtraction
        /// throws.
        /// </summary>
        public static double DueTotalMinutes(this DateTime dateTime)
        {
            double totalMinutes = 0.0;

            try
            {
                totalMinutes = Math.Round(dateTime.Subtract(DateTime.Now).TotalMinutes);
            }
            catch (Exception ex)
            {
                ex.Tag();
            }

            return totalMinutes;
        }

        #endregion DueTotalMinutes

        #region ToDisplayText

        /// <summary>
        /// Every type other than AlarmInstruction falls back to the standard text.
        /// </summary>
        public static string ToDisplayText(this RunSheetJobActivityType runSheetJobActivityType)
        {
            switch (runSheetJobActivityType)
            {
                case RunSheetJobActivityType.AlarmInstruction:
                    return TermValue.RunSheetJobActivityTypeAlarmInstructionText;
                default:
                    return TermValue.RunSheetJobActivityTypeStandardText;
            }
        }

        #endregion ToDisplayText

        #region ToAnalyticFriendly

        /// <summary>
        /// Strings pass through unchanged, any other object becomes its runtime type's short name
        /// (42 gives "Int32"), and null stays null.
        /// </summary>
        public static string ToAnalyticFriendly(this object parameter)
        {
            if (parameter != null)
            {
                if (parameter is String)
                {
                    return parameter.ToString();
                }
                else
                {
                    return parameter.GetType().Name;
                }
            }

            return null;
        }

        #endregion ToAnalyticFriendly

        #region RegisterWithCheck

        /// <summary>
        /// Registers only when the interface is not yet registered, so the first registration wins
        /// and later calls do nothing.
        /// </summary>
        public static void RegisterWithCheck<TInterface, TClass>(this SimpleIoc simpleIoc) where TInterface : class where TClass : class, TInterface
        {
            if (!simpleIoc.IsRegistered<TInterface>())
            {
                simpleIoc.Register<TInterface, TClass>();
            }
        }

        /// <summary>
        /// The factory is registered only if TClass is not yet registered; otherwise it is ignored.
        /// </summary>
        public static void RegisterWithCheck<TClass>(this SimpleIoc simpleIoc, Func<TClass> factory) where TClass : class
        {
            if (!simpleIoc.IsRegistered<TClass>())
            {
                simpleIoc.Register<TClass>(factory);
            }
        }

        public static void RegisterWithCheck<TClass>(this SimpleIoc simpleIoc) where TClass : class
        {
            if (!simpleIoc.IsRegistered<TClass>())
            {
                simpleIoc.Register<TClass>();
            }
        }

        #endregion RegisterWithCheck

        /// <summary>
        /// Logs the resolution failure through Tag and rethrows with "throw;", which keeps the
        /// original stack trace; it does not swallow the error.
        /// </summary>
        public static T GetInstanceWithErrorHandling<T>(this SimpleIoc simpleIoc)
        {
            try
            {
                return simpleIoc.GetInstance<T>();
            }
            catch (Exception ex)
            {
                ex.Tag();
                throw;
            }
        }
    }
}
