/*
 * Tests push handling and the Home tiles by feeding JSON messages through the host's push command,
 * then checking the screen, the posted notifications and the fake server's log. Push builds and
 * sends the message, and PostedNotifications reads back what the notification manager holds.
 * Before acting, each test counts the matching server log lines or launched URIs, so that only a
 * rise afterwards passes.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.View;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Push notifications: a message handed in as Firebase would hand it in, shown as a
    /// notification and acted on by its type. Each test starts and ends logged on as alex on Home.
    /// </summary>
    public partial class AppJobTests
    {
        private string Push(PushNotificationType type, string title, string message)
        {
            // The type is sent as its numeric value inside a quoted string, and the title and
            // message are inserted as given. For example, Push(Message, "Hello", "Test message")
            // sends {"Title":"Hello","Message":"Test message","Type":"…"}.
            return _app.Host.Execute("push {\"Title\":\"" + title + "\",\"Message\":\"" + message + "\",\"Type\":\"" + (int)type + "\"}");
        }

        private string PostedNotifications()
        {
            // Each entry reads Title:Text and entries are joined by |, so a roster push titled
            // Roster with text changed shows up as Roster:changed.
            return _app.Host.Run(() => string.Join("|", ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Posted.Values.Select(n => n.Title + ":" + n.Text)));
        }

        [Fact]
        public void Job50_ARosterChangePushIsNotifiedAndOpensTheRosters()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            // Counted before the push, so the later comparison proves that this push triggered a
            // fresh rosters download.
            var rostersRequests = _app.Server.Log.Count(line => line.StartsWith("REST GET /api/rosters"));

            Push(PushNotificationType.RosterChange, "Roster", "changed");

            Assert.Contains("Roster:changed", PostedNotifications());
            Answer("changed", "OK");
            Assert.True(On<RostersView>(), Screen);
            Assert.True(_app.Server.Log.Count(line => line.StartsWith("REST GET /api/rosters")) > rostersRequests);

            BackToHome();
        }

        [Fact]
        public void Job51_AMessagePushIsShownAsAnAlertAndLeavesHome()
        {
            Push(PushNotificationType.Message, "Hello", "Test message");

            Answer("Test message", "Ok");
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
        }

        [Fact]
        public void Job52_TheHomeTilesCallAndEmailTheControlRoom()
        {
            var calls = Started("tel:");
            var emails = Started("mailto:");

            _app.Host.Execute("tap Call Control Room");
            Assert.True(_app.Host.WaitFor(() => Started("tel:") > calls), Screen);
            _app.Host.Execute("tap Email Control Room");
            Assert.True(_app.Host.WaitFor(() => Started("mailto:") > emails), Screen);
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
        }

        [Fact]
        public void Job53_TheSosTileSendsAVideoCallRequestAfterItsCountdown()
        {
            int Requests() => _app.Server.Log.Count(line => line.StartsWith("REST POST /api/videocallrequest"));
            var requests = Requests();

            _app.Host.Execute("tap SOS");

            Assert.True(_app.Host.WaitFor(() => Requests() > requests), Screen);
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
        }

        [Fact]
        public void Job59_AnAcknowledgedMessageIsNotShownAgain()
        {
            Push(PushNotificationType.Message, "Ack", "Once only");
            Answer("Once only", "Ok");

            _app.Host.Execute("sleep");
            _app.Host.Execute("resume");
            _app.Host.Execute("notification 0");

            // WaitFor with a 3-second limit must return false: once acknowledged, the message's
            // alert must not come back after the sleep, resume and notification tap.
            Assert.False(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains("Once only"), 3), Screen);
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
        }
    }
}
