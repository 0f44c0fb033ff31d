using System;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Job 23: logon tags and erasing through the tag writer's screens, with the tag that the host
    /// hands in ("nfc" with no payload is a blank tag, "nfc again" the last tag again, "tag" shows
    /// what it holds). Each test leaves alex logged on, on Home.
    /// </summary>
    public partial class AppJobTests
    {
        /// <summary>
        /// From Home through Advanced (the workload options) and its Tag Writer toolbar item, then
        /// the tag writer's toolbar item named so; ends on the write tag page, shown.
        /// </summary>
        private WriteTagViewModel OpenTagWriter(string command)
        {
            Assert.True(_app.Host.WaitFor(() => _app.Host.Run(() => ViewModelLocator.Current.HomeViewModel.CanExecuteAdvanced), 30));
            Tap(TermValue.AdvancedCommandText);
            Assert.True(On<WorkloadOptionsView>(), Screen);
            Until(() => Screen.Contains(TermValue.TagWriterCommandText));
            Assert.Equal("tapped \"" + TermValue.TagWriterCommandText + "\"", Tap(TermValue.TagWriterCommandText));
            Assert.True(On<TagWriterView>(), Screen);
            Assert.Equal("tapped \"" + command + "\"", Tap(command));
            Assert.True(On<WriteTagView>(), Screen);
            return CurrentViewModel<WriteTagViewModel>();
        }

        // A logon tag written protected onto a blank tag, read on another phone and on the tag writer
        // page, then used to log on.
        [Fact]
        public void Job43_ALogonTagWrittenByTheAppLogsOn()
        {
            var writeTag = OpenTagWriter(TermValue.CreateLogonTagCommandText);
            _app.Host.Execute("type AccountKeyClearableEntry DEMO");
            _app.Host.Execute("type UsernameClearableEntry alex");
            _app.Host.Execute("type PasswordClearableEntry alex123");
            Assert.Equal("switched to True", Tap(Numbered("Switch")));
            Assert.Equal("tapped \"" + TermValue.DoneCommandText + "\"", _app.Host.Execute("tap " + TermValue.DoneCommandText));
            Assert.True(writeTag.ReadyToWriteTag);
            Assert.Contains(TermValue.WriteTagInstructionsText, Screen);

            Assert.Equal("tag read", _app.Host.Execute("nfc"));
            Answer(TermValue.TagWriteSuccessMessage, TermValue.OkText);
            var written = _app.Host.Execute("tag");
            Assert.StartsWith("tid=enc|", written);
            Assert.DoesNotContain("alex", written);

            // Another phone, on which no one has logged on yet, reads it.
            const string ReadAlex = "Entry #TextBoxEntry \"alex\"";
            Assert.Contains(ReadAlex, StartAgain(true, "--server " + _app.Server.Url, ReadAlex, "nfc " + written));

            // Back on the tag writer page, the tag is read and shown.
            _app.Host.Execute("back");
            Assert.True(On<TagWriterView>(), Screen);
            _app.Host.Execute("nfc again");
            Assert.True(_app.Host.WaitFor(() => Screen.Contains("Username : alex")), Screen);
            _app.Host.Execute("back");
            BackToHome("tap " + TermValue.HomeCommandText);

            LogOffFromHome();
            Assert.Equal("tag read", _app.Host.Execute("nfc again"));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), Screen);
            _app.Host.Run(() => Assert.Equal("alex", Services.ModelService.Logon.Username));
            Assert.True(_app.Host.WaitFor(() => _app.Host.Run(() => ViewModelLocator.Current.HomeViewModel.CanExecuteAdvanced), 30), "the logon's saving ends");
        }

        [Fact]
        public void Job44_ATagIsErasedThroughTheTagWriterScreens()
        {
            var writeTag = OpenTagWriter(TermValue.EraseTagCommandText);
            _app.Host.Run(() => Assert.Equal(NfcMode.Erase, writeTag.NfcProvider.NfcMode));
            Assert.Contains(TermValue.EraseTagInstructionsText, Screen);

            // The logon tag of Job43 was written protected.
            Assert.Equal("tag read", _app.Host.Execute("nfc again"));
            Answer(TermValue.TagWriterModeEraseReadOnlyTagDiscoveredMessage, TermValue.OkText);

            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-GATE"));
            Answer(TermValue.TagEraseSuccessMessage, TermValue.OkText);
            Assert.Equal("blank", _app.Host.Execute("tag"));
            _app.Host.Execute("back");
            Assert.True(On<TagWriterView>(), Screen);
            _app.Host.Execute("back");
            BackToHome("tap " + TermValue.HomeCommandText);
            _app.Host.Run(() => Assert.Equal(NfcMode.Read, Services.NfcProvider.NfcMode));
        }
    }
}
