using System;
using System.Collections.Generic;
using System.Linq;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Quavilix.Tests
{
    /// <summary>
    /// The jobs, each through the app as the host starts it, against the stand-in server. They
    /// share one app, so they run in name order: each starts where the one before left it.
    /// </summary>
    [Collection("App")]
    [TestCaseOrderer("Quavilix.Tests.ByNameOrderer", "Quavilix.Tests")]
    public partial class AppJobTests
    {
        private readonly AppFixture _app;

        public AppJobTests(AppFixture app)
        {
            _app = app;
        }

        private static IAggregateService Services => ViewModelLocator.Current.AggregateService;

        private readonly List<string> _started = new List<string>();

        /// <summary>
        /// What "show" prints; it keeps the lines that tell of the apps started since the last one.
        /// </summary>
        private string Screen
        {
            get
            {
                var screen = _app.Host.Execute("show");
                _started.AddRange(screen.Split('\n').Where(line => line.StartsWith("started: ")));
                return screen;
            }
        }

        /// <summary>
        /// How many apps "show" has told this test were started with data that starts so.
        /// </summary>
        private int Started(string data)
        {
            _ = Screen;
            return _started.Count(line => line.Contains(" " + data));
        }

        private string Tap(string numberNameOrText) => _app.Host.Execute("tap " + numberNameOrText);

        /// <summary>
        /// Waits until the condition, read on the main thread, holds; fails showing the screen.
        /// </summary>
        private void Until(Func<bool> condition, int seconds = 30) => Assert.True(_app.Host.WaitFor(condition, seconds), Screen);

        /// <summary>
        /// An address on this machine where nothing listens.
        /// </summary>
        private static string DeadUrl()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        private int ServerLines(string start) => _app.Server.Log.Count(line => line != null && line.StartsWith(start));

        /// <summary>
        /// How many of the user's tasking responses that hold this element the server kept.
        /// </summary>
        private int Sent(string user, string element) => _app.Server.Log.Count(line => line != null && line.StartsWith("kept: TaskingResponse " + user) && line.Contains("<" + element));

        /// <summary>
        /// The number that "show" gives the first shown element whose line holds the text, looking
        /// from the line that holds "after" on.
        /// </summary>
        private string Numbered(string text, string after = "")
        {
            var screen = Screen;
            var line = screen.Split('\n').SkipWhile(l => !l.Contains(after)).FirstOrDefault(l => l.Contains(text) && !l.EndsWith("(hidden)"));
            Assert.True(line != null, $"no \"{text}\" after \"{after}\" in{Environment.NewLine}{screen}");
            return System.Text.RegularExpressions.Regex.Match(line, @"\[(\d+)\]").Groups[1].Value;
        }

        private static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element element)
        {
            return new[] { element }.Concat(((Xamarin.Forms.IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        private void LogOn(string username, string password, string accountKey = "DEMO")
        {
            _app.Host.Execute("type AccountKeyClearableEntry " + accountKey);
            _app.Host.Execute("type UsernameClearableEntry " + username);
            _app.Host.Execute("type PasswordClearableEntry " + password);
            Tap("Logon");
        }

        /// <summary>
        /// Waits until the page showing is a T or lies in one (a tabbed page shows its tab).
        /// </summary>
        private bool On<T>() where T : Xamarin.Forms.Page
        {
            return _app.Host.WaitFor(() =>
            {
                for (Xamarin.Forms.Element element = _app.Host.CurrentPage; element != null; element = element.Parent)
                {
                    if (element is T)
                    {
                        return true;
                    }
                }
                return false;
            }, 30);
        }

        /// <summary>
        /// The view model of the page showing (or of the tabbed page it lies in).
        /// </summary>
        private T CurrentViewModel<T>() where T : class
        {
            return _app.Host.Run(() => (_app.Host.CurrentPage.BindingContext ?? _app.Host.CurrentPage.Parent?.BindingContext) as T);
        }

        /// <summary>
        /// The back button (or the line given, such as a tap of Home), and a wait for Home.
        /// </summary>
        private void BackToHome(string line = "back")
        {
            _app.Host.Execute(line);
            Until(() => _app.Host.CurrentPage is HomeView);
        }

        /// <summary>
        /// Answers the alert showing with the given button text, once it shows.
        /// </summary>
        private void Answer(string alertText, string button)
        {
            Until(() => _app.Host.LastAlert.Contains(alertText));
            Assert.StartsWith("answered", Tap(button));
        }

        /// <summary>
        /// Logs off through Home's tile, confirmed, and waits for the logon page.
        /// </summary>
        private void LogOffFromHome()
        {
            Tap(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.OkText);
            Until(() => _app.Host.CurrentPage is LogonView);
        }

        [Fact]
        public void Job01_TheAppStartsOnTheLogonPageAndRefusesAWrongPassword()
        {
            Assert.Equal(string.Empty, _app.StartErrors);
            Assert.IsType<LogonView>(_app.Host.CurrentPage);
            Assert.NotNull(CurrentViewModel<LogonViewModel>());

            Tap("Logon");
            Until(() => _app.Host.LastAlert.Contains(TermValue.AccountKeyNotProvidedMessage));

            LogOn("alex", "wrong");
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.InvalidLogonTitle)));
            Assert.IsType<LogonView>(_app.Host.CurrentPage);
        }

        [Fact]
        public void Job02_ALogonReachesHomeWithTheServersData()
        {
            LogOn("alex", "alex123");

            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), Screen);
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.Tasking != null, 30));
            _app.Host.Run(() =>
            {
                Assert.Equal("alex", Services.ModelService.Logon.Username);
                Assert.True(Services.ModelService.Logon.Current);
            });
            Assert.Contains(_app.Server.Log, line => line.StartsWith("SOAP Authenticate alex: Success=true"));
            Assert.Contains(_app.Server.Log, line => line.StartsWith("SOAP RequestTasking alex"));
        }

        // The app started again on a copy of its files reopens as alex with the message received
        // and sends the response left queued when its network returns; the app sends its own
        // copy once, though two uploads start.
        [Fact]
        public void Job03_WhatIsSavedAndQueuedSurvivesARestartAndIsSentOnce()
        {
            _app.Host.Execute("network off");
            Push(PushNotificationType.Message, "Shift", "Tomorrow starts at 07:00");
            Answer("Tomorrow starts at 07:00", "Ok");
            // (Its notification takes over the pending intent of NFC's dispatch until a resume.)
            SleepAndResume();
            _app.Host.Run(() => Services.TaskingResponseService.RaiseCheckCallResponse(new ShiftItemBase { XmlId = Guid.NewGuid(), CallType = CallType.CheckCall }, "2468"));

            var restarted = StartAgain(false, "--server " + _app.Server.Url, "<CheckCallShiftItem", "network off", "network on");
            Assert.Contains("My Messages 1", restarted);
            Assert.Equal(1, Sent("alex", "CheckCallShiftItem"));

            // The network returns twice over (as Wi-Fi and mobile data do): two uploads at once.
            _app.Host.Execute("network on");
            _app.Host.Execute("network on");
            Until(() => Sent("alex", "CheckCallShiftItem") >= 2 && !Services.UploadService.UploadInProgress && Services.TaskingResponseService.GetTaskingResponseCount(response => response.TaskXmlId == Guid.Empty) == 0);
            Assert.Equal(2, Sent("alex", "CheckCallShiftItem"));
        }

        [Fact]
        public void Job05_TheTaskListOrdersItsRowsAndActsOnTaps()
        {
            var now = DateTime.Now;
            Guid patrol1 = Guid.NewGuid(), patrol2 = Guid.NewGuid(), gate = Guid.NewGuid(), lobby = Guid.NewGuid(), roof = Guid.NewGuid();
            CheckpointShiftItem Checkpoint(Guid patrol, int identifier, int sequence, Guid checkpoint, int minutes) => new CheckpointShiftItem
            {
                XmlId = Guid.NewGuid(), CallType = "Checkpoint", CallSequence = sequence, CallTimeExpectedAsString = now.AddMinutes(minutes).ToString("s"),
                PatrolXmlId = patrol, PatrolIdentifier = identifier, CheckPointXmlId = checkpoint,
            };
            var tasking = new Tasking
            {
                Patrols = new List<Patrol> { new Patrol { XmlId = patrol1, Type = Constants.PatrolTypePatrol }, new Patrol { XmlId = patrol2, Type = Constants.PatrolTypePatrol } },
                CheckPoints = new List<CheckPoint>
                {
                    new CheckPoint { XmlId = gate, CheckPointCode = "HP-GATE", Name = "Main gate" },
                    new CheckPoint { XmlId = lobby, CheckPointCode = "HP-LOBBY", Name = "Lobby" },
                    new CheckPoint { XmlId = roof, CheckPointCode = "HP-ROOF", Name = "Roof" },
                },
                Customers = new List<Customer>(),
                ShiftItems = new List<ShiftItem>
                {
                    Checkpoint(patrol1, 1, 1, gate, -5),
                    Checkpoint(patrol1, 1, 2, lobby, 10),
                    Checkpoint(patrol2, 2, 3, roof, 120),
                    new CheckCallShiftItem { XmlId = Guid.NewGuid(), CallType = "CheckCall", CallSequence = 11, CallTimeExpectedAsString = now.AddMinutes(-2).ToString("s") },
                    new ShiftEndShiftItem { XmlId = Guid.NewGuid(), CallType = "ShiftEnd", CallSequence = 99, CallTimeExpectedAsString = now.AddHours(8).ToString("s") },
                },
                UnplannedTaskTypeLists = new List<UnplannedTaskTypeList> { new UnplannedTaskTypeList() },
            };

            var taskList = ViewModelLocator.Current.TaskListViewModel;
            _app.Host.Run(() =>
            {
                Services.ModelService.Tasking = tasking;
                Services.ConfigurationService.CurrentRosterXmlId = Guid.NewGuid();
                taskList.SendActionMessage<TaskListViewModel>(ActionMessageType.PostLogon);
            });
            Assert.True(_app.Host.WaitFor(() => taskList.ShiftItems.Count(row => !row.IsChild && row.IsCheckpointShiftItem) == 2));

            _app.Host.Run(() =>
            {
                var rows = taskList.ShiftItems;
                Assert.True(rows.First().IsCheckCallShiftItem);
                Assert.True(rows.Last().IsShiftEndShiftItem);
                Assert.Equal("Main gate", taskList.NextShiftItem.CheckpointName);
                Assert.False(rows.Any(row => row.IsChild), "a patrol's checkpoints show only once it is opened");

                var firstPatrol = rows.Single(row => !row.IsChild && row.IsCheckpointShiftItem && row.CheckpointName == "Main gate");
                var secondPatrol = rows.Single(row => !row.IsChild && row.IsCheckpointShiftItem && row.CheckpointName == "Roof");

                secondPatrol.PerformParentShiftItemItemTapped.Execute(null);
                Assert.False(secondPatrol.IsChecked, "a patrol that does not hold the next item can't be selected");

                firstPatrol.PerformParentShiftItemItemTapped.Execute(null);
                Assert.True(firstPatrol.IsChecked);
                Assert.Same(firstPatrol, taskList.CheckedShiftItem);
                Assert.Contains(taskList.ShiftItems, row => row.IsChild && row.Parent == firstPatrol);
                Assert.True(firstPatrol.Children.First().CanProcess(taskList.NextShiftItem.ShiftItem.XmlId));
                Assert.False(firstPatrol.Children.Last().CanProcess(taskList.NextShiftItem.ShiftItem.XmlId));
            });
        }
    }

    /// <summary>
    /// Runs a class's tests in the order of their names.
    /// </summary>
    public class ByNameOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(testCase => testCase.TestMethod.Method.Name);
        }
    }
}
