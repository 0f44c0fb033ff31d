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

        // The full path from Home: Advanced, the tag writer, "create checkpoint tag", WriteTagView
        // validating the codes at the server, a blank tag written and read back, then Home.
        [Fact]
        public void Job42_ACheckpointTagIsWrittenThroughTheTagWriterScreens()
        {
            var writeTag = OpenTagWriter(TermValue.CreateCheckpointTagCommandText);
            _app.Host.Execute($"type {Numbered("Entry", "icon_customercode.png")} HP");
            _app.Host.Execute("type CheckpointCodeClearableEntry HP-CAR");
            Tap(TermValue.ValidateCommandText);
            Until(() => writeTag.ReadyToWriteTag);

            Assert.Equal("tag read", _app.Host.Execute("nfc"));
            Answer(TermValue.TagWriteSuccessMessage, TermValue.OkText);

            // The tag holds the checkpoint's text and link from the server.
            _app.Host.Execute("back");
            Assert.True(On<TagWriterView>(), Screen);
            _app.Host.Execute("nfc again");
            Until(() => Screen.Contains("Checkpoint Code : HP-CAR  Text : Call the duty manager if the barrier is up.  URI : tel:02079460001"));
            _app.Host.Execute("back");
            BackToHome("tap " + TermValue.HomeCommandText);
        }
    }
}
