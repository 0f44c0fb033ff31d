using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Nfc;
using GalaSoft.MvvmLight.Ioc;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Shared.Droid.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Job 23: writing NFC tags. Alex stays logged on, on Home, throughout.
    /// </summary>
    public partial class AppJobTests
    {
        [Fact]
        public void Job40_ACheckpointTagWrittenByTheAppReadsBackAsThatCheckpoint()
        {
            var nfcService = new AndroidNfcService();
            var blankTag = new Tag(Guid.NewGuid().ToByteArray());
            _app.Host.Run(() =>
            {
                // WriteTagView in checkpoint mode, after the server has validated the checkpoint.
                var writeTag = SimpleIoc.Default.GetInstance<WriteTagViewModel>();
                writeTag.TagWriterMode = TagWriterMode.Checkpoint;
                writeTag.CurrentCheckpoint = new CheckPoint { CheckPointCode = "HP-GATE", CustomerCode = "HP", OnSiteInfoText = "Main gate" };
                writeTag.NfcProvider.NfcMode = NfcMode.Write;
                writeTag.ExecuteDone();
                Assert.True(writeTag.ReadyToWriteTag);
                Assert.True(NfcAdapter.DeviceAdapter.Discover(blankTag));
            });
            Assert.True(_app.Host.WaitFor(() => blankTag.Messages.Count == 1, 30));

            CheckpointTag readBack = null;
            _app.Host.Run(() =>
            {
                var writeTag = SimpleIoc.Default.GetInstance<WriteTagViewModel>();
                writeTag.Reset();
                writeTag.NfcProvider.NfcMode = NfcMode.Read;

                // Read back as SharedMainActivity.ProcessNfcRead reads a tag's intent.
                Assert.True(NfcAdapter.DeviceAdapter.Discover(blankTag));
                var intent = ActivityManager.FromContext(Application.Context).StartedActivities.Last(i => nfcService.GetTag(i) == blankTag);
                var text = Encoding.UTF8.GetString(nfcService.GetNdefMessages(intent).Single().GetRecords()[0].GetPayload());
                readBack = writeTag.PayloadService.GetCheckpointTag(text);
            });

            Assert.NotNull(readBack);
            Assert.Equal("HP-GATE", readBack.Code);
            Assert.Equal("Main gate", readBack.Text);
            Assert.IsType<HomeViewModel>(_app.Host.CurrentPage.BindingContext);
        }

        // The tag writer is offered only when the server grants the "Tag writer" feature: alex
        // (like sam) has it in the sample; a user without it is refused.
        [Fact]
        public void Job41_TheTagWriterIsOfferedOnlyWithTheTagWriterFeature()
        {
            _app.Host.Run(() =>
            {
                var modelService = SimpleIoc.Default.GetInstance<IModelService>();
                Assert.True(SimpleIoc.Default.GetInstance<IConfigurationService>().AllowTagWriter);
                Assert.True(TaskList.CanExecuteTagWriter);

                var granted = modelService.Features;
                try
                {
                    modelService.Features = new Features();
                    Assert.False(new ConfigurationService(modelService).AllowTagWriter);
                    modelService.Features = new Features { Feature = new Feature { XmlId = "00000000-0000-4000-8000-000000000000" } };
                    Assert.False(new ConfigurationService(modelService).AllowTagWriter);
                }
                finally
                {
                    modelService.Features = granted;
                }
                Assert.True(new ConfigurationService(modelService).AllowTagWriter);
            });
        }

        // The full path: the task list's tag-writer toolbar command, TagWriterView, "create
        // checkpoint tag", WriteTagView validating the codes at the server, a blank tag written,
        // then back to Home.
        [Fact]
        public void Job42_ACheckpointTagIsWrittenThroughTheTagWriterScreens()
        {
            _app.Host.Run(() => TaskList.PerformTagWriter.Execute(null));
            Assert.True(PatrolOn<TagWriterView>(), _app.Host.Execute("show"));
            _app.Host.Run(() => ((TagWriterViewModel)_app.Host.CurrentPage.BindingContext).PerformCreateCheckpointTag.Execute(null));
            Assert.True(PatrolOn<WriteTagView>(), _app.Host.Execute("show"));

            WriteTagViewModel writeTag = null;
            _app.Host.Run(() =>
            {
                writeTag = (WriteTagViewModel)_app.Host.CurrentPage.BindingContext;
                writeTag.CustomerCode = "HP";
                writeTag.CheckpointCode = "HP-GATE";
                writeTag.PerformValidate.Execute(null);
            });
            Assert.True(_app.Host.WaitFor(() => writeTag.ReadyToWriteTag, 30), _app.Host.LastAlert);

            var blankTag = new Tag(Guid.NewGuid().ToByteArray());
            _app.Host.Run(() => Assert.True(NfcAdapter.DeviceAdapter.Discover(blankTag)));
            Assert.True(_app.Host.WaitFor(() => blankTag.Messages.Count == 1, 30));
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains("Success"), 30), _app.Host.LastAlert);
            var answer = _app.Host.Execute("tap Ok");
            if (!answer.StartsWith("answered"))
            {
                answer = _app.Host.Execute("tap OK");
            }
            Assert.StartsWith("answered", answer);
            var text = Encoding.UTF8.GetString(blankTag.Messages[0].GetRecords()[0].GetPayload());
            _app.Host.Run(() => Assert.Equal("HP-GATE", writeTag.PayloadService.GetCheckpointTag(text).Code));

            _app.Host.Execute("back");
            Assert.True(PatrolOn<TagWriterView>(), _app.Host.Execute("show"));
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
            _app.Host.Run(() => Assert.Equal(NfcMode.Read, writeTag.NfcProvider.NfcMode));
        }
    }
}
