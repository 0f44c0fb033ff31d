using System.Linq;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// A video call from the control room, a notification tapped, a work change and my messages.
    /// Each test starts and ends logged on as alex on Home.
    /// </summary>
    public partial class AppJobTests
    {
        [Fact]
        public void Job55_AVideoCallPushOpensTheCallWithTheServersConfig()
        {
            var configRequests = ServerLines("REST GET /api/videocallconfig");

            Push(PushNotificationType.VideoCallRequest, "Video call", "The control room is calling");

            Assert.True(On<VideoCallView>(), Screen);
            Assert.True(ServerLines("REST GET /api/videocallconfig") > configRequests);
            Assert.Equal("session-1", _app.Host.Run(() => Services.ModelService.VideoCallConfig.SessionId));

            // The buttons raise events for the platform's video surface and keep the mute state.
            var call = CurrentViewModel<VideoCallViewModel>();
            var switched = 0;
            _app.Host.Run(() => call.SwitchCameraAction += () => switched++);
            _app.Host.Execute("tap " + TermValue.MuteVideoCommandText);
            _app.Host.Execute("tap " + TermValue.MuteAudioCommandText);
            _app.Host.Execute("tap " + TermValue.SwitchCameraCommandText);
            _app.Host.Run(() =>
            {
                Assert.True(call.VideoMuted && call.AudioMuted);
                Assert.Equal(TermValue.UnmuteVideoCommandText, call.MuteVideoCommandText);
                Assert.Equal(1, switched);
            });

            // Asleep, the muted camera and microphone stay off, and so they are after the resume.
            foreach (var line in new[] { "sleep", "resume" })
            {
                _app.Host.Execute(line);
                var screen = Screen;
                Assert.Contains(TermValue.UnmuteVideoCommandText, screen);
                Assert.Contains(TermValue.UnmuteAudioCommandText, screen);
            }

            // Back ends the call.
            BackToHome();
            Assert.True(_app.Host.Run(() => call.BackActionInvoked));
        }

        [Fact]
        public void Job56_ANotificationTappedAfterAnAlertOpensWhatItsTypeSays()
        {
            var runSheetRequests = ServerLines("REST GET /api/runsheet");

            // A push that arrives while an alert shows is only notified; its tap acts on it.
            Push(PushNotificationType.Message, "Busy", "Hold on");
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains("Hold on")), Screen);
            Push(PushNotificationType.RunSheetChange, "Runsheet", "Jobs changed");
            Answer("Hold on", "Ok");
            Assert.Contains("Runsheet:Jobs changed", PostedNotifications());
            Assert.IsType<HomeView>(_app.Host.CurrentPage);

            _app.Host.Execute("notification 0");

            Answer("Jobs changed", "OK");
            Assert.True(On<RunSheet_JobCentricView>(), Screen);
            Assert.True(ServerLines("REST GET /api/runsheet") > runSheetRequests);
            Assert.Equal(string.Empty, PostedNotifications());

            BackToHome();
        }

        [Fact]
        public void Job57_MyMessagesOpensDismissesAndDeletesAGroup()
        {
            Push(PushNotificationType.Message, "Gate", "Gate code changed");
            Answer("Gate code changed", "Ok");
            Tap("My Messages");
            Until(() => _app.Host.CurrentPage is PushNotificationsView);
            Assert.Contains(Rows(), r => r.Message == "Gate code changed");
            var messages = CurrentViewModel<PushNotificationsViewModel>();

            // The row's tap is bound, but the code opens nothing for it: the list stays.
            Assert.StartsWith("tapped", Tap("Gate code changed"));
            Assert.IsType<PushNotificationsView>(_app.Host.CurrentPage);

            // Nothing in the view enters group mode; the view's Cancel and Delete buttons leave it.
            _app.Host.Run(() => messages.PerformEnterGroupMode.Execute(Rows().First(r => r.Message == "Gate code changed")));
            Assert.True(_app.Host.Run(() => messages.GroupModeOn));
            Tap(TermValue.CancelCommandText);
            Assert.False(_app.Host.Run(() => messages.GroupModeOn || Rows().Any(r => r.Grouped)));

            _app.Host.Run(() => messages.PerformEnterGroupMode.Execute(Rows().First(r => r.Message == "Gate code changed")));
            Tap(TermValue.RemoveSelectedItemsCommandText);
            Assert.True(_app.Host.WaitFor(() => !Rows().Any(r => r.Message == "Gate code changed")), Screen);
            Assert.DoesNotContain(_app.Host.Run(() => Services.ModelService.PushNotifications.ToList()), n => n.Message == "Gate code changed");

            BackToHome();
        }

        /// <summary>
        /// The rows the messages list shows.
        /// </summary>
        private System.Collections.Generic.List<PushNotificationViewModel> Rows()
        {
            return _app.Host.Run(() => Descendants(_app.Host.CurrentPage).OfType<ListView>().SelectMany(list => list.ItemsSource?.Cast<PushNotificationViewModel>() ?? Enumerable.Empty<PushNotificationViewModel>()).ToList());
        }

        [Fact]
        public void Job95_AWorkChangeOnHomeOnlyMarksTheTaskListForRefresh()
        {
            Push(PushNotificationType.WorkChange, "Work", "Tasks changed");

            Assert.True(_app.Host.WaitFor(() => Services.ConfigurationService.TaskListChangePending), Screen);
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            Assert.Equal(string.Empty, PostedNotifications());
            _app.Host.Run(() => Services.ConfigurationService.TaskListChangePending = false);
        }
    }
}
