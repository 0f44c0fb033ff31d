using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Builds daily occurrence log records from the answers of a finished DOL form. A field takes
    /// the answer of the element titled like it (Location, Category, Subject, Title, Comment; case
    /// ignored, a trailing colon allowed), the first such answer in the order the steps were
    /// visited; the cancel step is left out. The record is stamped with the logged-on user and the
    /// current time.
    /// </summary>
    public class DOLService : IDOLService
    {
        private static readonly string[] EntryFieldTitles = { "Location", "Category", "Subject", "Title" };
        private static readonly string[] CommentTitles = { "Comment", "Comments" };

        private readonly IModelService _modelService;
        private readonly IDateTimeProvider _dateTimeProvider;

        public DOLService(IModelService modelService, IDateTimeProvider dateTimeProvider)
        {
            _modelService = modelService;
            _dateTimeProvider = dateTimeProvider;
        }

        public DOLEntry CreateEntry(Guid xmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps)
        {
            var answers = GetAnswers(cancelStepXmlId, steps);

            return new DOLEntry
            {
                XmlId = xmlId,
                CreatedBy = _modelService.Logon?.Username,
                CreatedAt = _dateTimeProvider.DateTime,
                Location = GetAnswer(answers, "Location"),
                Category = GetAnswer(answers, "Category"),
                Subject = GetAnswer(answers, "Subject"),
                Title = GetAnswer(answers, "Title")
            };
        }

        /// <summary>
        /// The comment that the entry form itself carries; the entry's own fields are not taken
        /// as its text.
        /// </summary>
        public DOLEntryComment CreateEntryComment(Guid xmlId, Guid entryXmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps)
        {
            return CreateComment(xmlId, entryXmlId, cancelStepXmlId, steps);
        }

        /// <summary>
        /// The text is the Comment answer or, without one, the first text box answer that fills no
        /// entry field; the image is the first photo taken.
        /// </summary>
        public DOLEntryComment CreateComment(Guid xmlId, Guid entryXmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps)
        {
            var answers = GetAnswers(cancelStepXmlId, steps);

            return new DOLEntryComment
            {
                XmlId = xmlId,
                DOLEntryXmlId = entryXmlId,
                CreatedBy = _modelService.Logon?.Username,
                CreatedAt = _dateTimeProvider.DateTime,
                Comment = GetAnswer(answers, CommentTitles)
                    ?? answers.Where(ve => ve.IsTextBox && !HasTitle(ve, EntryFieldTitles)).Select(GetText).FirstOrDefault(text => !string.IsNullOrEmpty(text)),
                ImageBase64 = answers.Where(ve => ve.IsImageCapture).Select(ve => ve.PhotoAsBase64String).FirstOrDefault(photo => !string.IsNullOrEmpty(photo))
            };
        }

        /// <summary>
        /// The answered elements of the visited steps, in visiting order (the stack holds the last
        /// step on top).
        /// </summary>
        private static List<VisualElementViewModel> GetAnswers(Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps)
        {
            return (steps ?? new Stack<TaskTypeStepViewModel>())
                .Reverse()
                .Where(step => step.XmlId != cancelStepXmlId)
                .SelectMany(step => step.VisualElements)
                .Where(ve => ve.ShouldCreateResponse)
                .ToList();
        }

        private static string GetAnswer(List<VisualElementViewModel> answers, params string[] titles)
        {
            return answers.Where(ve => HasTitle(ve, titles)).Select(GetText).FirstOrDefault(text => !string.IsNullOrEmpty(text));
        }

        private static bool HasTitle(VisualElementViewModel visualElement, string[] titles)
        {
            var title = visualElement.Title?.Trim().TrimEnd(':').Trim();
            return titles.Any(t => string.Equals(t, title, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A text box gives its text, a list its chosen value or values; other elements give none.
        /// </summary>
        private static string GetText(VisualElementViewModel visualElement)
        {
            if (visualElement.IsTextBox)
            {
                return visualElement.StringValue;
            }

            if (visualElement.ValuePair != null)
            {
                return visualElement.ValuePair.Value;
            }

            if (visualElement.SelectedValuePairs.Count > 0)
            {
                return string.Join(", ", visualElement.SelectedValuePairs.Select(vp => vp.Value));
            }

            return null;
        }
    }
}
