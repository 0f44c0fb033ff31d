using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;
using Point = Quavilix.Sorbet.Model.Point;
using VisualElement = Mango.Domain.Xml.VisualElement;

namespace Quavilix.Tests
{
    /// <summary>
    /// Smart forms as alex fills them in from Home: the forms downloaded after logon, a form's
    /// steps, its chains and checks, pause, quit, review and the designer. Each starts and ends on
    /// Home, logged on as alex.
    /// </summary>
    public partial class AppJobTests
    {
        private string Answers(string user, int before) => string.Join("\n", _app.Server.Log.Where(line => line != null && line.StartsWith("answer: " + user)).Skip(before));

        /// <summary>
        /// Opens a form from Home's Smart forms tile and its list, once the forms have arrived,
        /// and waits until its first step shows.
        /// </summary>
        private TaskTypeViewModel OpenForm(string title, string firstField)
        {
            Until(() => !ViewModelLocator.Current.HomeViewModel.IsSaving && Services.ModelService.VisibleTaskTypes.Any(t => t.Title == title), 60);
            Tap("SmartForms");
            Assert.True(On<SmartFormsView>(), Screen);
            Assert.StartsWith("tapped", Tap(title));
            Assert.True(On<TaskTypeView>(), Screen);
            Until(() => Screen.Contains(firstField));
            return CurrentViewModel<TaskTypeViewModel>();
        }

        /// <summary>
        /// The field of this title in the form's current step.
        /// </summary>
        private static VisualElementViewModel Field(TaskTypeViewModel form, string title) => form.CurrentTaskTypeStep.VisualElements.Single(field => field.Title == title);

        /// <summary>
        /// Types into the entry of the field of this title.
        /// </summary>
        private void Type(string title, string text)
        {
            _app.Host.Execute($"type {Numbered("Entry", "\"" + title + "\"")} {text}");
        }

        [Fact]
        public void Job70_ASiteInspectionIsFilledInAndUploaded()
        {
            var form = OpenForm("Site inspection", "Inspector");

            // A required field left empty stops the form with the form's own message.
            Tap(TermValue.NextCommandText);
            Answer("Enter the inspector's name", TermValue.OkText);
            Assert.Equal("Visit", _app.Host.Run(() => form.CurrentTaskTypeStep.Title));

            Type("Inspector", "Alex Carter");
            Type("Hours", "8");
            Assert.Equal("100.00", _app.Host.Run(() => Field(form, "Cost").StringValue));

            // The asset tag's barcode is read by the camera scanner that its icon opens.
            Tap(Numbered("TextBoxImage", "\"Asset tag\""));
            Until(() => ZXing.Mobile.MobileBarcodeScanner.Active != null);
            Assert.Equal("barcode read", _app.Host.Execute("barcode AST-0042"));
            Until(() => Field(form, "Asset tag").StringValue == "AST-0042");

            _app.Host.Execute($"type {Numbered("Picker", "\"Outcome\"")} Pass");
            Tap(Numbered("Image", "\"Lobby\""));
            Tap(Numbered("Switch", "\"Area tidy\""));
            _app.Host.Execute($"type {Numbered("DatePicker", "\"Visited at\"")} {DateTime.Today:yyyy-MM-dd}");
            Tap(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Sign-off");
            Until(() => Screen.Contains("Take Photo"));

            // The camera takes a photo and a video; the signature is drawn in two strokes.
            _app.Host.Execute("photo " + Picture("photo.jpg", System.Drawing.Color.SteelBlue));
            Assert.StartsWith("tapped", Tap("Take Photo"));
            Until(() => !string.IsNullOrEmpty(Field(form, "Photo").PhotoAsBase64String));
            Assert.StartsWith("tapped", Tap("Take Video"));
            Until(() => !string.IsNullOrEmpty(Field(form, "Video").VideoAsBase64String));
            Type("Signature", "Alex Carter");
            Assert.Equal("signed", _app.Host.Execute("sign 10,10 40,30"));
            Assert.Equal("signed", _app.Host.Execute("sign 50,10 80,30"));
            Assert.Equal(2, _app.Host.Run(() => Field(form, "Signature").GetXmlSignature().Segments.Count));

            // The last step has no way on: Next finishes the form, and its answers go up.
            var answersBefore = ServerLines("answer: alex");
            Tap(TermValue.NextCommandText);
            Until(() => ServerLines("answer: alex") >= answersBefore + 11);
            var answers = Answers("alex", answersBefore);
            foreach (var answer in new[] { "Value=Alex Carter", "Value=100.00", "Value=AST-0042", "Value=Pass", "Value=Lobby", "Value=true", "Value=" + DateTime.Today.ToString("yyyy-MM-dd"), "MimeType=image/jpeg Content=", "MimeType=video/mp4 Content=", "Signatory=Alex Carter" })
            {
                Assert.Contains(answer, answers);
            }
            Assert.True(On<SmartFormsView>(), Screen);
            BackToHome();
        }

        // Job 19: a paused form's answers wait in the queue; they are reviewed and one corrected
        // there, the form is resumed and then quit, and the corrected answers go up.
        [Fact]
        public void Job71_APausedFormIsReviewedCorrectedResumedAndQuit()
        {
            var form = OpenForm("Site inspection", "Inspector");
            Type("Inspector", "Alex Carter");
            Type("Asset tag", "AST-0041");
            Tap(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Sign-off");
            var taskXmlId = _app.Host.Run(() => form.TaskXmlId);

            // Pause keeps the task: its answers stay queued, not sent, and the list offers a review.
            var answersBefore = ServerLines("answer: alex");
            Tap(TermValue.PauseCommandText);
            Assert.True(On<SmartFormsView>(), Screen);
            _app.Host.Run(() => Assert.Equal(taskXmlId, ViewModelLocator.Current.SmartFormsViewModel.MainTaskTypes.Single(item => item.Title == "Site inspection").TaskXmlId));
            Assert.StartsWith("tapped", Tap(Numbered("Image \"commandimage_reviewtasktype.png", "\"Site inspection\"")));
            Assert.True(On<TaskTypeReviewView>(), Screen);
            var shown = Screen;
            Assert.Contains("Alex Carter", shown);
            Assert.Contains("AST-0041", shown);

            // The asset tag's answer is edited in the queued response.
            Tap(Numbered("Image \"commandimage_edit.png", "\"Asset tag\""));
            Type("Asset tag", "AST-0043");
            Tap("commandimage_cancel.png");
            Until(() => Screen.Contains("Label \"AST-0043\""));
            Assert.Contains("Label \"Alex Carter\"", Screen);
            Assert.Equal(answersBefore, ServerLines("answer: alex"));
            _app.Host.Execute("back");
            Assert.True(On<SmartFormsView>(), Screen);

            // Resumed, the form goes on as the same task; quit, the task ends and all is sent.
            Assert.StartsWith("tapped", Tap("Site inspection"));
            Assert.True(On<TaskTypeView>(), Screen);
            form = CurrentViewModel<TaskTypeViewModel>();
            Until(() => form.CurrentTaskTypeStep != null);
            Assert.Equal(taskXmlId, _app.Host.Run(() => form.TaskXmlId));
            Tap(TermValue.QuitCommandText);
            Answer(TermValue.QuitTaskTypeMessage, TermValue.ConfirmOkText);
            Until(() => ServerLines("answer: alex") > answersBefore);
            var answers = Answers("alex", answersBefore);
            Assert.Contains("Value=AST-0043", answers);
            Assert.Contains("Value=Alex Carter", answers);
            Assert.DoesNotContain("Value=AST-0041", answers);
            Assert.Equal(Guid.Empty, _app.Host.Run(() => form.TaskXmlId));

            Assert.True(On<SmartFormsView>(), Screen);
            BackToHome();
        }

        // The answer picks the next step; the step's own buttons lead on, one of them into
        // another form, which goes on as the same task; both forms' answers go up at its end.
        [Fact]
        public void Job72_AFailedInspectionLeadsToItsDefectStepAndIntoAnIncidentReport()
        {
            var form = OpenForm("Site inspection", "Inspector");
            Type("Inspector", "Alex Carter");
            _app.Host.Execute($"type {Numbered("Picker", "\"Outcome\"")} Fail");
            Tap(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Defect");
            var taskXmlId = _app.Host.Run(() => form.TaskXmlId);
            Until(() => Screen.Contains("Report incident"));
            Assert.Contains("Sign off", Screen);
            Type("Defect", "Fire door does not close");

            Assert.StartsWith("tapped", Tap("Report incident"));
            Until(() => form.CurrentTaskTypeStep?.Title == "What happened");
            Assert.Equal("Incident report", _app.Host.Run(() => form.Title));
            Assert.Equal(taskXmlId, _app.Host.Run(() => form.TaskXmlId));
            Until(() => Screen.Contains("Describe the incident"));
            Type("Where", "East stairs");

            // The incident report's first step names its own Next button.
            var answersBefore = ServerLines("answer: alex");
            Assert.StartsWith("tapped", Tap(Numbered("Button \"Next\"")));
            Until(() => form.CurrentTaskTypeStep?.Title == "Evidence and sign-off");
            Tap(TermValue.NextCommandText);
            Assert.True(On<SmartFormsView>(), Screen);
            Until(() => _app.Server.Log.Skip(answersBefore).Any(line => line != null && line.Contains("Value=East stairs")));
            var answers = Answers("alex", answersBefore);
            Assert.Contains("Value=Fire door does not close", answers);
            Assert.Contains("Value=Fail", answers);

            BackToHome();
        }

        // Job 20: the designer's pages are routed on Windows only (TaskTypeEdit goes to the form
        // page elsewhere), so its view models are driven here as its pages drive them. A new form
        // waits for Feature.SmartFormDesigner, which alex lacks; a form added from another one is
        // the designer's own: it is renamed, a step cloned, exported and removed.
        [Fact]
        public void Job73_TheDesignerAddsClonesExportsAndRemovesAForm()
        {
            var designer = ViewModelLocator.Current.SmartFormsEditViewModel;
            var vehicleCheck = _app.Host.Run(() => Services.ModelService.VisibleTaskTypes.Single(t => t.Title == "Vehicle check").XmlId);
            _app.Host.Run(() =>
            {
                Assert.False(designer.CanExecuteAdd);
                var downloaded = Services.ModelService.GetTaskType(vehicleCheck).CreateViewModelForEdit(Services, designer);
                Assert.False(downloaded.CanExecuteExport);
                downloaded.PerformAdd.Execute(null);
            });
            Until(() => Services.ModelService.TaskTypes.Any(t => t.Origin == OriginType.Designer && !t.Exported));
            var copy = _app.Host.Run(() => Services.ModelService.TaskTypes.Single(t => t.Origin == OriginType.Designer && !t.Exported).CreateViewModelForEdit(Services, designer));
            _app.Host.Run(() =>
            {
                Assert.NotEqual(vehicleCheck, copy.TaskType.XmlId);
                Assert.Equal("Vehicle check", copy.Title);
                copy.Title = "Gate log";
                Assert.Equal("Gate log", Services.ModelService.GetTaskType(copy.TaskType.XmlId).Title);
                Assert.Equal("Vehicle check", Services.ModelService.GetTaskType(vehicleCheck).Title);
                Assert.True(copy.CanExecuteExport);

                // A step marked cloneable is cloned into a new step after it.
                copy.PerformNext.Execute(null);
                ((TaskTypeStepEditViewModel)copy.CurrentTaskTypeStep).Cloneable = true;
                copy.PerformClone.Execute(null);
            });
            Answer(TermValue.CloningCompletedMessage, TermValue.OkText);
            Until(() => copy.TaskType.Steps.Count == 2 && copy.TaskType.Steps[1].Title.StartsWith(TermValue.ClonedFromText));

            // A field moved up takes the place of the one before it.
            _app.Host.Run(() =>
            {
                var fields = copy.CurrentTaskTypeStep.VisualElements.OrderBy(field => field.Sequence).Cast<VisualElementEditViewModel>().ToList();
                Assert.True(fields.Count > 1 && fields[1].CanExecuteMoveUp);
                fields[1].PerformMoveUp.Execute(null);
                Assert.Same(fields[1], copy.CurrentTaskTypeStep.VisualElements.OrderBy(field => field.Sequence).First());
            });

            var keptBefore = ServerLines("kept: TaskingResponse alex");
            _app.Host.Run(() => copy.PerformExport.Execute(null));
            Answer("Gate log Exported Successfully", TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => _app.Server.Log.Where(line => line != null && line.StartsWith("kept: TaskingResponse alex")).Skip(keptBefore)
                .Any(line => line.Contains("<TaskTypes>") && line.Contains("Title=\"Gate log\"")), 30));

            _app.Host.Run(() => copy.PerformRemoveTaskType.Execute(null));
            Answer(TermValue.RemoveAreYouSureMessage, TermValue.OkText);
            Until(() => !Services.ModelService.TaskTypes.Any(t => t.Title == "Gate log"));
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
        }

        // From the task list: sam starts a shift, fills in the vehicle check and logs off; alex is
        // then logged on again, on Home.
        [Fact]
        public void Job74_AFormFromTheTaskListGoesUpAndReturnsToTheList()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            SamStartsTheShiftOf("Reception (SO)");
            Assert.True(On<TaskListView>(), Screen);

            // The list's forms command waits while the forms downloaded after logon are saved.
            Until(() => TaskList.CanExecuteSmartForms, 60);
            Tap("Incidents");
            Assert.True(On<SmartFormsView>(), Screen);
            Assert.StartsWith("tapped", Tap("Vehicle check"));
            Assert.True(On<TaskTypeView>(), Screen);
            Until(() => Screen.Contains("Mileage"));
            Type("Mileage", "12345");

            // A pass/fail answer must be given.
            Tap(TermValue.NextCommandText);
            Answer(TermValue.PassFailCheckBoxValueError, TermValue.OkText);
            Tap(Numbered("Image", "\"Tyres and lights\""));
            var answersBefore = ServerLines("answer: sam");
            Tap(TermValue.NextCommandText);
            Until(() => _app.Server.Log.Skip(answersBefore).Any(line => line != null && line.StartsWith("answer: sam") && line.Contains("Value=12345")));
            Assert.True(On<SmartFormsView>(), Screen);
            _app.Host.Execute("back");
            Assert.True(On<TaskListView>(), Screen);

            // (The shift may have ended at the server already: sam logs off without ending it.)
            SamLogsOffAndAlexOn();
        }

        private static readonly Guid First = Guid.NewGuid(), Passed = Guid.NewGuid(), Failed = Guid.NewGuid(), Outcome = Guid.NewGuid();

        private static TaskTypeStep Step(Guid xmlId, string title, VisualElement[] elements, params TaskTypeStepNavigationChoice[] choices)
        {
            return new TaskTypeStep { XmlId = xmlId, Name = title, Title = title, VisualElements = elements.ToList(), Navigation = choices.ToList() };
        }

        private static TaskTypeViewModel FormOf(params TaskTypeStep[] steps)
        {
            var form = new TaskTypeViewModel(new TaskType { XmlId = Guid.NewGuid(), Title = "Rules", StartStepXmlId = steps[0].XmlId, Steps = steps.ToList() }, Services, null);
            form.PerformNext.Execute(null);
            return form;
        }

        private static TextBoxVisualElement TextBox(string title) => new TextBoxVisualElement { XmlId = Guid.NewGuid(), Title = title, Restriction = TextRestriction.None };

        [Fact]
        public void Job75_TheAnswerChoosesTheNextStepAndALoopBackAddsAFreshCopy()
        {
            _app.Host.Run(() =>
            {
                var outcome = new ListVisualElement { XmlId = Outcome, Title = "Outcome", Style = ListStyle.ComboBox,
                    Values = new List<ValuePair> { new ValuePair { Key = "P", Value = "Pass" }, new ValuePair { Key = "F", Value = "Fail" } } };
                var form = FormOf(
                    Step(First, "First", new VisualElement[] { outcome },
                        new TaskTypeStepNavigationChoice { SourceVisualElementXmlId = Outcome.ToString(), Match = "Fail", StepXmlId = Failed },
                        new TaskTypeStepNavigationChoice { StepXmlId = Passed }),
                    Step(Passed, "Passed", new VisualElement[] { TextBox("Note") }),
                    Step(Failed, "Failed", new VisualElement[] { TextBox("Defect") }, new TaskTypeStepNavigationChoice { StepXmlId = First }));
                Assert.Equal("First", form.CurrentTaskTypeStep.Title);

                // No answer matches: the choice without a match leads on.
                Field(form, "Outcome").ValuePairIndex = 0;
                form.PerformNext.Execute(null);
                Assert.Equal("Passed", form.CurrentTaskTypeStep.Title);
                form.PerformPrevious.Execute(null);
                Assert.Equal("First", form.CurrentTaskTypeStep.Title);

                // The matching answer wins over the choice without a match.
                Field(form, "Outcome").ValuePairIndex = 1;
                form.PerformNext.Execute(null);
                Assert.Equal("Failed", form.CurrentTaskTypeStep.Title);
                Assert.Equal("2 of 3", form.NavigationOverview);

                // Back to a step already answered: a fresh copy, the first answers kept in the stack.
                var firstVisit = form.NavigationStack.Last();
                form.PerformNext.Execute(null);
                Assert.Equal("First", form.CurrentTaskTypeStep.Title);
                Assert.NotSame(firstVisit, form.CurrentTaskTypeStep);
                Assert.Equal(4, form.TaskTypeSteps.Count);
                Assert.Equal("Fail", firstVisit.VisualElements.Single().ValuePair.Value);
            });
        }

        [Fact]
        public void Job76_ChainsCalculateCarryAndFlagABadExpression()
        {
            _app.Host.Run(() =>
            {
                Guid hoursChain = Guid.NewGuid(), nameChain = Guid.NewGuid();
                var hours = TextBox("Hours");
                hours.ChainForwardXmlId = hoursChain;
                hours.ChainPrefix = "(";
                hours.ChainSuffix = "+2)*3";
                var total = TextBox("Total");
                total.ChainXmlId = hoursChain;
                total.ChainOperation = ChainOperation.Calculate;
                total.Format = "0.0";
                var name = TextBox("Name");
                name.ChainForwardXmlId = nameChain;
                var echo = TextBox("Echo");
                echo.ChainXmlId = nameChain;
                var form = FormOf(
                    Step(First, "First", new VisualElement[] { hours, total, name }, new TaskTypeStepNavigationChoice { StepXmlId = Passed }),
                    Step(Passed, "Second", new VisualElement[] { echo }));

                // The expression is prefix + answer + suffix, evaluated by NCalc in the target's format.
                Field(form, "Hours").StringValue = "4";
                Assert.Equal("18.0", Field(form, "Total").StringValue);
                Assert.True(Field(form, "Total").IsValidWithoutWarning);
                Field(form, "Hours").StringValue = ")";
                Assert.True(Field(form, "Total").ChainError);
                Assert.False(Field(form, "Total").IsValidWithoutWarning);
                Field(form, "Hours").StringValue = "1.5";
                Assert.Equal("10.5", Field(form, "Total").StringValue);

                // Time ranges are summed rather than evaluated.
                var ranges = new VisualElementViewModel(total, null, Services, form.CurrentTaskTypeStep) { ChainPrefix = "08:00TO12:00PLUS13:00TO17:30" };
                Assert.StartsWith("8 hrs 30 mins", ranges.CalculateValue());

                // An answer chained forward shows in the later step's field.
                Field(form, "Name").StringValue = "Alex Carter";
                form.PerformNext.Execute(null);
                Assert.Equal("Second", form.CurrentTaskTypeStep.Title);
                Assert.Equal("Alex Carter", Field(form, "Echo").StringValue);
            });
        }

        [Fact]
        public void Job77_ANextIsRefusedWithTheCodesMessageUntilEachFieldIsValid()
        {
            var required = TextBox("Reference");
            required.ValidationRule = "^[A-Z]{2}-\\d+$";
            required.ValidationError = "Enter a reference such as AB-12";
            var limited = TextBox("Note");
            limited.MaxLength = 5;
            var check = new CheckBoxVisualElement { XmlId = Guid.NewGuid(), Title = "Lights", Style = CheckBoxStyle.PassFail };
            var areas = new ListVisualElement { XmlId = Guid.NewGuid(), Title = "Areas", Style = ListStyle.ListBox, MultiSelect = true, MinCount = 1,
                Values = new List<ValuePair> { new ValuePair { Key = "1", Value = "Lobby" }, new ValuePair { Key = "2", Value = "Roof" } } };
            var form = _app.Host.Run(() => FormOf(
                Step(First, "First", new VisualElement[] { required, limited, check, areas }, new TaskTypeStepNavigationChoice { StepXmlId = Passed }),
                Step(Passed, "Second", new VisualElement[] { TextBox("Done") })));

            void Refused(string message, Action mend)
            {
                _app.Host.Run(() => form.PerformNext.Execute(null));
                Answer(message, TermValue.OkText);
                Assert.Equal("First", _app.Host.Run(() => form.CurrentTaskTypeStep.Title));
                _app.Host.Run(mend);
            }

            _app.Host.Run(() => { Field(form, "Reference").StringValue = "ab-12"; Field(form, "Note").StringValue = "Too long"; });
            Refused("Enter a reference such as AB-12", () => Field(form, "Reference").StringValue = "AB-12");
            Refused(string.Format(TermValue.MaxLengthError, 5), () => Field(form, "Note").StringValue = "Short");
            Refused(TermValue.PassFailCheckBoxValueError, () => Field(form, "Lights").BooleanValue = false);
            Refused(string.Format(TermValue.MinCountError, 1), () => Field(form, "Areas").ValuePairs.First().PerformItemTapped.Execute(null));
            _app.Host.Run(() => form.PerformNext.Execute(null));
            Assert.Equal("Second", _app.Host.Run(() => form.CurrentTaskTypeStep.Title));
        }

        // A form is refused while the upload queue is over its threshold, and a form that needs a
        // checkpoint opens only once a checkpoint's tag has been read; ends on Home.
        [Fact]
        public void Job78_AFormWaitsForTheUploadQueueAndForACheckpointTag()
        {
            Tap("SmartForms");
            Assert.True(On<SmartFormsView>(), Screen);
            var forms = ViewModelLocator.Current.SmartFormsViewModel;
            var lobby = _app.Host.Run(() => Services.ModelService.TaskTypes.Single(t => t.Title == "Lobby check").CreateViewModel(Services, forms));

            _app.Host.Run(() => Services.Messenger.Send(51));
            Assert.True(_app.Host.Run(() => forms.UploaderThresholdReached));
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Answer(TermValue.UploaderThresholdReachedMessage, TermValue.OkText);
            _app.Host.Run(() => Services.Messenger.Send(0));

            // The last tag is held in memory only: none, as after a start.
            _app.Host.Run(() => Services.ModelService.LastCheckpointTag = null);
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Answer(TermValue.CheckpointRequiredMessage, TermValue.OkText);
            BackToHome();

            // The lobby's tag read in open scanning.
            Tap(TermValue.AdvancedCommandText);
            Assert.True(On<WorkloadOptionsView>(), Screen);
            Tap(TermValue.OpenScanningCommandText);
            Assert.True(On<TaskListView>(), Screen);
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-LOBBY"));
            Assert.StartsWith("tapped", Tap(TermValue.CloseCommandText));
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Assert.True(On<TaskTypeView>(), Screen);
            Until(() => Screen.Contains("Doors secure"));
            Tap(TermValue.QuitCommandText);
            Answer(TermValue.QuitTaskTypeMessage, TermValue.ConfirmOkText);
            Assert.True(On<SmartFormsView>(), Screen);
            BackToHome();
        }
    }
}
