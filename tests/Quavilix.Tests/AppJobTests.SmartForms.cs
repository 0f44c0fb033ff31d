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
        private TaskTypeViewModel Form => _app.Host.Run(() => (TaskTypeViewModel)_app.Host.CurrentPage.BindingContext);

        private string Screen => _app.Host.Execute("show");

        private void Until(Func<bool> condition, int seconds = 30) => Assert.True(_app.Host.WaitFor(condition, seconds), Screen);

        private string Answers(string user, int before) => string.Join("\n", _app.Server.Log.Where(line => line != null && line.StartsWith("answer: " + user)).Skip(before));

        /// <summary>
        /// Opens a form from Home's Smart forms tile and its list, once the forms have arrived,
        /// and waits until its first step shows.
        /// </summary>
        private TaskTypeViewModel OpenForm(string title, string firstField)
        {
            Until(() => !ViewModelLocator.Current.HomeViewModel.IsSaving && Services.ModelService.VisibleTaskTypes.Any(t => t.Title == title), 60);
            TapTile("SmartForms");
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            Shown();
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + title));
            Assert.True(PatrolOn<TaskTypeView>(), Screen);
            Shown();
            Until(() => Screen.Contains(firstField));
            return Form;
        }

        /// <summary>
        /// The view showing the field of this title on the form's page.
        /// </summary>
        private T FieldView<T>(string title) where T : Element
        {
            return _app.Host.Run(() => Descendants(_app.Host.CurrentPage).OfType<T>().First(view => (view.BindingContext as VisualElementViewModel)?.Title == title));
        }

        private VisualElementViewModel Field(string title) => FieldView<View>(title).BindingContext as VisualElementViewModel;

        private void Type(string title, string text)
        {
            _app.Host.Run(() => Descendants(FieldView<TextBoxVisualElementView>(title)).OfType<Entry>().First().Text = text);
        }

        /// <summary>
        /// Clicks the form's toolbar item reading so (Next, Previous, Quit, Pause).
        /// </summary>
        private void FormCommand(string text)
        {
            _app.Host.Run(() =>
            {
                var page = (Page)_app.Host.CurrentPage.Parent;
                ((IMenuItemController)page.ToolbarItems.First(item => item.Text == text)).Activate();
            });
        }

        private static string MediaFile(string name, System.Drawing.Image image)
        {
            var path = Path.Combine(Path.GetTempPath(), "smartforms-" + name);
            image.Save(path, name.EndsWith(".png") ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
            image.Dispose();
            return path;
        }

        [Fact]
        public void Job70_ASiteInspectionIsFilledInAndUploaded()
        {
            var form = OpenForm("Site inspection", "Inspector");

            // A required field left empty stops the form with the form's own message.
            FormCommand(TermValue.NextCommandText);
            Answer("Enter the inspector's name", TermValue.OkText);
            Assert.Equal("Visit", _app.Host.Run(() => form.CurrentTaskTypeStep.Title));

            Type("Inspector", "Alex Carter");
            Type("Hours", "8");
            Assert.Equal("100.00", _app.Host.Run(() => Field("Cost").StringValue));

            // The asset tag's barcode is read by the camera scanner.
            var assetTag = Field("Asset tag");
            _app.Host.Run(() => assetTag.PerformFunctionScan.Execute(assetTag.StringValueFunctionScan));
            Until(() => ZXing.Mobile.MobileBarcodeScanner.Active != null);
            Assert.Equal("barcode read", _app.Host.Execute("barcode AST-0042"));
            Until(() => assetTag.StringValue == "AST-0042");

            _app.Host.Run(() =>
            {
                FieldView<BindablePicker>("Outcome").SelectedIndex = 0;
                Field("Areas").ValuePairs.Single(pair => pair.Value == "Lobby").PerformItemTapped.Execute(null);
                Descendants(FieldView<CheckBoxVisualElementView>("Area tidy")).OfType<Switch>().First().IsToggled = true;
                Descendants(FieldView<DateTimeVisualElementView>("Visited at")).OfType<DatePicker>().First().Date = DateTime.Today;
            });
            FormCommand(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Sign-off");
            Until(() => Screen.Contains("Take Photo"));

            // The camera takes a photo and a video; the signature is drawn in two strokes.
            var media = (Plugin.Media.MediaImplementation)Plugin.Media.CrossMedia.Current;
            media.IsCameraAvailable = true;
            media.PhotoSource = MediaFile("photo.jpg", new System.Drawing.Bitmap(64, 48));
            media.VideoSource = media.PhotoSource;
            Assert.StartsWith("tapped", _app.Host.Execute("tap Take Photo"));
            Until(() => !string.IsNullOrEmpty(Field("Photo").PhotoAsBase64String));
            Assert.StartsWith("tapped", _app.Host.Execute("tap Take Video"));
            Until(() => !string.IsNullOrEmpty(Field("Video").VideoAsBase64String));
            _app.Host.Run(() =>
            {
                Descendants(FieldView<SignatureVisualElementView>("Signature")).OfType<Entry>().First().Text = "Alex Carter";
                var pad = new Quavilix.Sorbet.Shared.Droid.Controls.SignatureViewRenderer(Descendants(FieldView<SignatureVisualElementView>("Signature")).OfType<SignatureView>().First());
                pad.Draw(new[] { new Point { X = 10, Y = 10 }, new Point { X = 40, Y = 30 } });
                pad.Draw(new[] { new Point { X = 50, Y = 10 }, new Point { X = 80, Y = 30 } });
            });

            Assert.Equal(2, _app.Host.Run(() => Field("Signature").GetXmlSignature().Segments.Count));

            // The last step has no way on: Next finishes the form, and its answers go up.
            var answersBefore = ServerLines("answer: alex");
            FormCommand(TermValue.NextCommandText);
            Until(() => ServerLines("answer: alex") >= answersBefore + 11);
            var answers = Answers("alex", answersBefore);
            foreach (var answer in new[] { "Value=Alex Carter", "Value=100.00", "Value=AST-0042", "Value=Pass", "Value=Lobby", "Value=true", "Value=" + DateTime.Today.ToString("yyyy-MM-dd"), "MimeType=image/jpeg Content=", "MimeType=video/mp4 Content=", "Signatory=Alex Carter" })
            {
                Assert.Contains(answer, answers);
            }
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            _app.Host.Execute("back");
            Until(() => _app.Host.CurrentPage is HomeView);
        }

        // Job 19: a paused form's answers wait in the queue; they are reviewed and one corrected
        // there, the form is resumed and then quit, and the corrected answers go up.
        [Fact]
        public void Job71_APausedFormIsReviewedCorrectedResumedAndQuit()
        {
            var form = OpenForm("Site inspection", "Inspector");
            Type("Inspector", "Alex Carter");
            Type("Asset tag", "AST-0041");
            FormCommand(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Sign-off");
            var taskXmlId = _app.Host.Run(() => form.TaskXmlId);

            // Pause keeps the task: its answers stay queued, not sent, and the list offers a review.
            var answersBefore = ServerLines("answer: alex");
            FormCommand(TermValue.PauseCommandText);
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            Shown();
            _app.Host.Run(() =>
            {
                var row = ViewModelLocator.Current.SmartFormsViewModel.MainTaskTypes.Single(item => item.Title == "Site inspection");
                Assert.Equal(taskXmlId, row.TaskXmlId);
                Assert.True(row.CanExecuteReviewTaskType);
                var cells = ((ITemplatedItemsView<Cell>)Descendants(_app.Host.CurrentPage).OfType<Xamarin.Forms.ListView>().Single()).TemplatedItems;
                var review = cells.OfType<ViewCell>().SelectMany(cell => Descendants(cell.View)).OfType<Image>()
                    .Single(image => image.BindingContext == row && image.GestureRecognizers.Count > 0 && ((View)image.Parent).IsVisible);
                var tap = (TapGestureRecognizer)review.GestureRecognizers[0];
                tap.Command.Execute(tap.CommandParameter);
            });
            Assert.True(PatrolOn<TaskTypeReviewView>(), Screen);
            Shown();
            var shown = Screen;
            Assert.Contains("Alex Carter", shown);
            Assert.Contains("AST-0041", shown);

            // The asset tag's answer is edited and saved in the queued response.
            _app.Host.Run(() =>
            {
                var reviewModel = (TaskTypeReviewViewModel)_app.Host.CurrentPage.BindingContext;
                var assetTag = reviewModel.ValuePairs.Single(pair => pair.Value == "AST-0041");
                assetTag.PerformEdit.Execute(null);
                Assert.Same(assetTag, reviewModel.SelectedValuePair);
                assetTag.SourceVisualElementViewModel.StringValue = "AST-0043";
                assetTag.PerformCancel.Execute(null);
                Assert.Null(reviewModel.SelectedValuePair);
                Assert.Contains(reviewModel.ValuePairs, pair => pair.Value == "AST-0043");
                Assert.Contains(reviewModel.ValuePairs, pair => pair.Value == "Alex Carter");
            });
            Assert.Equal(answersBefore, ServerLines("answer: alex"));
            _app.Host.Execute("back");
            Assert.True(PatrolOn<SmartFormsView>(), Screen);

            // Resumed, the form goes on as the same task; quit, the task ends and all is sent.
            Assert.StartsWith("tapped", _app.Host.Execute("tap Site inspection"));
            Assert.True(PatrolOn<TaskTypeView>(), Screen);
            form = Form;
            Until(() => form.CurrentTaskTypeStep != null);
            Assert.Equal(taskXmlId, _app.Host.Run(() => form.TaskXmlId));
            FormCommand(TermValue.QuitCommandText);
            Answer(TermValue.QuitTaskTypeMessage, TermValue.ConfirmOkText);
            Until(() => ServerLines("answer: alex") > answersBefore);
            var answers = Answers("alex", answersBefore);
            Assert.Contains("Value=AST-0043", answers);
            Assert.Contains("Value=Alex Carter", answers);
            Assert.DoesNotContain("Value=AST-0041", answers);
            Assert.Equal(Guid.Empty, _app.Host.Run(() => form.TaskXmlId));

            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            _app.Host.Execute("back");
            Until(() => _app.Host.CurrentPage is HomeView);
        }

        // The answer picks the next step; the step's own buttons lead on, one of them into
        // another form, which goes on as the same task; both forms' answers go up at its end.
        [Fact]
        public void Job72_AFailedInspectionLeadsToItsDefectStepAndIntoAnIncidentReport()
        {
            var form = OpenForm("Site inspection", "Inspector");
            Type("Inspector", "Alex Carter");
            _app.Host.Run(() => FieldView<BindablePicker>("Outcome").SelectedIndex = 1);
            FormCommand(TermValue.NextCommandText);
            Until(() => form.CurrentTaskTypeStep?.Title == "Defect");
            var taskXmlId = _app.Host.Run(() => form.TaskXmlId);
            Until(() => Screen.Contains("Report incident"));
            Assert.Contains("Sign off", Screen);
            Type("Defect", "Fire door does not close");

            Assert.StartsWith("tapped", _app.Host.Execute("tap Report incident"));
            Until(() => form.CurrentTaskTypeStep?.Title == "What happened");
            Assert.Equal("Incident report", _app.Host.Run(() => form.Title));
            Assert.Equal(taskXmlId, _app.Host.Run(() => form.TaskXmlId));
            Until(() => Screen.Contains("Describe the incident"));
            Type("Where", "East stairs");

            // The incident report's first step names its own Next button.
            var answersBefore = ServerLines("answer: alex");
            Assert.StartsWith("tapped", _app.Host.Execute("tap Next"));
            Until(() => form.CurrentTaskTypeStep?.Title == "Evidence and sign-off");
            FormCommand(TermValue.NextCommandText);
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            Until(() => _app.Server.Log.Skip(answersBefore).Any(line => line != null && line.Contains("Value=East stairs")));
            var answers = Answers("alex", answersBefore);
            Assert.Contains("Value=Fire door does not close", answers);
            Assert.Contains("Value=Fail", answers);

            _app.Host.Execute("back");
            Until(() => _app.Host.CurrentPage is HomeView);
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
            ClickButtonReading(TermValue.LogOffCommandText);
            PatrolAnswer(TermValue.AreYouSureLogoutMessage, TermValue.OkText);
            Until(() => _app.Host.CurrentPage is LogonView);
            PatrolLogOn("sam", "sam123");
            Assert.True(PatrolOn<WorkloadOptionsView>(), Screen);
            _app.Host.Execute("tap Reception (SO)");
            PatrolAnswer(TermValue.StartShiftConfirmationMessage, TermValue.OkText);
            Assert.True(PatrolOn<TaskListView>(), Screen);

            // The list's forms command waits while the forms downloaded after logon are saved.
            var tapped = DateTime.MinValue;
            Assert.True(_app.Host.WaitFor(() =>
            {
                if (_app.Host.CurrentPage.Parent is SmartFormsView)
                {
                    return true;
                }
                if (TaskList.CanExecuteSmartForms && DateTime.Now > tapped.AddSeconds(3))
                {
                    tapped = DateTime.Now;
                    TaskList.PerformSmartForms.Execute(null);
                }
                return false;
            }, 60), Screen);
            Shown();
            Assert.StartsWith("tapped", _app.Host.Execute("tap Vehicle check"));
            Assert.True(PatrolOn<TaskTypeView>(), Screen);
            Shown();
            Until(() => Screen.Contains("Mileage"));
            var form = Form;
            Type("Mileage", "12345");

            // A pass/fail answer must be given.
            FormCommand(TermValue.NextCommandText);
            Answer(TermValue.PassFailCheckBoxValueError, TermValue.OkText);
            _app.Host.Run(() => Field("Tyres and lights").BooleanValue = true);
            var answersBefore = ServerLines("answer: sam");
            FormCommand(TermValue.NextCommandText);
            Until(() => _app.Server.Log.Skip(answersBefore).Any(line => line != null && line.StartsWith("answer: sam") && line.Contains("Value=12345")));
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            _app.Host.Execute("back");
            Assert.True(PatrolOn<TaskListView>(), Screen);

            // (The shift may have ended at the server already: sam logs off without ending it.)
            _app.Host.Run(() => TaskList.PerformLogOff.Execute(null));
            PatrolAnswer(TermValue.AreYouSureLogoutWithoutEndShiftMessage, TermValue.ConfirmOkText);
            Until(() => _app.Host.CurrentPage is LogonView);
            PatrolLogOn("alex", "alex123");
            Until(() => _app.Host.CurrentPage is HomeView);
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

        private VisualElementViewModel On(TaskTypeViewModel form, string title) => form.CurrentTaskTypeStep.VisualElements.Single(field => field.Title == title);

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
                On(form, "Outcome").ValuePairIndex = 0;
                form.PerformNext.Execute(null);
                Assert.Equal("Passed", form.CurrentTaskTypeStep.Title);
                form.PerformPrevious.Execute(null);
                Assert.Equal("First", form.CurrentTaskTypeStep.Title);

                // The matching answer wins over the choice without a match.
                On(form, "Outcome").ValuePairIndex = 1;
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
                On(form, "Hours").StringValue = "4";
                Assert.Equal("18.0", On(form, "Total").StringValue);
                Assert.True(On(form, "Total").IsValidWithoutWarning);
                On(form, "Hours").StringValue = ")";
                Assert.True(On(form, "Total").ChainError);
                Assert.False(On(form, "Total").IsValidWithoutWarning);
                On(form, "Hours").StringValue = "1.5";
                Assert.Equal("10.5", On(form, "Total").StringValue);

                // Time ranges are summed rather than evaluated.
                var ranges = new VisualElementViewModel(total, null, Services, form.CurrentTaskTypeStep) { ChainPrefix = "08:00TO12:00PLUS13:00TO17:30" };
                Assert.StartsWith("8 hrs 30 mins", ranges.CalculateValue());

                // An answer chained forward shows in the later step's field.
                On(form, "Name").StringValue = "Alex Carter";
                form.PerformNext.Execute(null);
                Assert.Equal("Second", form.CurrentTaskTypeStep.Title);
                Assert.Equal("Alex Carter", On(form, "Echo").StringValue);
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

            _app.Host.Run(() => { On(form, "Reference").StringValue = "ab-12"; On(form, "Note").StringValue = "Too long"; });
            Refused("Enter a reference such as AB-12", () => On(form, "Reference").StringValue = "AB-12");
            Refused(string.Format(TermValue.MaxLengthError, 5), () => On(form, "Note").StringValue = "Short");
            Refused(TermValue.PassFailCheckBoxValueError, () => On(form, "Lights").BooleanValue = false);
            Refused(string.Format(TermValue.MinCountError, 1), () => On(form, "Areas").ValuePairs.First().PerformItemTapped.Execute(null));
            _app.Host.Run(() => form.PerformNext.Execute(null));
            Assert.Equal("Second", _app.Host.Run(() => form.CurrentTaskTypeStep.Title));
        }

        // A form is refused while the upload queue is over its threshold, and a form that needs a
        // checkpoint opens only once a checkpoint's tag has been read.
        [Fact]
        public void Job78_AFormWaitsForTheUploadQueueAndForACheckpointTag()
        {
            TapTile("SmartForms");
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            Shown();
            var forms = ViewModelLocator.Current.SmartFormsViewModel;
            var lobby = _app.Host.Run(() => Services.ModelService.TaskTypes.Single(t => t.Title == "Lobby check").CreateViewModel(Services, forms));

            _app.Host.Run(() => Services.Messenger.Send(51));
            Assert.True(_app.Host.Run(() => forms.UploaderThresholdReached));
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Answer(TermValue.UploaderThresholdReachedMessage, TermValue.OkText);
            _app.Host.Run(() => Services.Messenger.Send(0));

            _app.Host.Run(() => Services.ModelService.LastCheckpointTag = null);
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Answer(TermValue.CheckpointRequiredMessage, TermValue.OkText);
            Assert.True(PatrolOn<SmartFormsView>(), Screen);

            // (The tag as a checkpoint scan records it.)
            _app.Host.Run(() => Services.ModelService.LastCheckpointTag = new CheckpointTag { Code = "HP-LOBBY", Name = "Lobby", CreatedDateTime = DateTime.Now });
            _app.Host.Run(() => lobby.PerformItemTapped.Execute(null));
            Assert.True(PatrolOn<TaskTypeView>(), Screen);
            Until(() => Screen.Contains("Doors secure"));
            FormCommand(TermValue.QuitCommandText);
            Answer(TermValue.QuitTaskTypeMessage, TermValue.ConfirmOkText);
            Assert.True(PatrolOn<SmartFormsView>(), Screen);
            _app.Host.Run(() => Services.ModelService.LastCheckpointTag = null);
            _app.Host.Execute("back");
            Until(() => _app.Host.CurrentPage is HomeView);
        }
    }
}
