/*
 * Checks three core rules, each through a string extension method compared with fixed
 * expectations. GetTimeSpan parses a signed duration offset, Deserialize reads the server's
 * Response XML into the model, and GetRedirectionUrl picks a web service address from an account
 * key. The tests share no state and can run in any order.
 */
using System;
using System.Linq;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel;
using Xunit;

namespace Quavilix.Tests
{
    public class CoreRulesTests
    {
        [Fact]
        public void CompareOffsetWithMinusSubtractsWeeksFoldedIntoDays()
        {
            // The leading minus marks the offset as one to subtract; the rest reads as 1 week, 2
            // days, then after T 3 hours.
            var offset = "-P1W2DT3H".GetTimeSpan();

            Assert.Equal(CompareOffsetOperation.Subtract, offset.CompareOffsetOperation);
            // Weeks are folded into days: 1 week × 7 + 2 days = 9 days, plus the 3 hours.
            Assert.Equal(new TimeSpan(9, 3, 0, 0), offset.TimeSpan);
            // Unlike the TimeSpan, the message text keeps the week as its own unit rather than
            // showing 9 days.
            Assert.Equal("1 week, 2 days, 3 hours", offset.TimeSpanAsValidationErrorMessageElement);
            // With no minus sign the operation is Add.
            Assert.Equal(CompareOffsetOperation.Add, "PT5M".GetTimeSpan().CompareOffsetOperation);
        }

        [Fact]
        public void ResponseIsReadFromTheXmlTheServerSends()
        {
            // Response and Data sit in one namespace while ShiftItems and Patrols declare another,
            // so the model has to read both namespaces from one document.
            const string xml =
                "<Response Success=\"true\" Message=\"OK\" xmlns=\"http://www.vendor.example/Tasking\">" +
                "<Data>" +
                "<WebServiceLocation Url=\"http://127.0.0.1:5080/Soap/Salsa.asmx\" />" +
                "<User Name=\"Alex Guard\" AccountKey=\"DEMO\" LoginName=\"alex\"><Features><Feature XmlId=\"F1\" Name=\"CheckCalls\" /></Features></User>" +
                "<Tasking>" +
                "<ShiftItems xmlns=\"http://www.quavilix.co.uk/Tasking\">" +
                "<CheckpointShiftItem XmlId=\"11111111-1111-1111-1111-111111111111\" CallType=\"Checkpoint\" CallSequence=\"2\" PatrolXmlId=\"22222222-2222-2222-2222-222222222222\" PatrolIdentifier=\"1\" CheckPointXmlId=\"33333333-3333-3333-3333-333333333333\" />" +
                "<ShiftEndShiftItem XmlId=\"44444444-4444-4444-4444-444444444444\" CallType=\"ShiftEnd\" AllowPrematureShiftEnd=\"true\" />" +
                "</ShiftItems>" +
                "<Patrols xmlns=\"http://www.quavilix.co.uk/Tasking\"><Patrol XmlId=\"22222222-2222-2222-2222-222222222222\" Type=\"Job\" /></Patrols>" +
                "</Tasking>" +
                "<CompatibilityCheck AppAction=\"RecommendUpdate\" />" +
                "</Data>" +
                "</Response>";

            var response = xml.Deserialize<Response>();

            Assert.True(response.Success);
            Assert.Equal("http://127.0.0.1:5080/Soap/Salsa.asmx", response.Data.WebServiceLocation.Url);
            Assert.Equal("Alex Guard", response.Data.User.Name);
            Assert.Equal("CheckCalls", response.Data.User.Features.Feature.Name);
            Assert.Equal(AppAction.RecommendUpdate, response.Data.CompatibilityCheck.AppAction);
            // Each ShiftItems child comes back as the subclass that its element name selects, kept
            // in document order.
            var checkpoint = Assert.IsType<CheckpointShiftItem>(response.Data.Tasking.ShiftItems[0]);
            Assert.Equal(Guid.Parse("22222222-2222-2222-2222-222222222222"), checkpoint.PatrolXmlId);
            Assert.Equal(Guid.Parse("33333333-3333-3333-3333-333333333333"), checkpoint.CheckPointXmlId);
            Assert.True(Assert.IsType<ShiftEndShiftItem>(response.Data.Tasking.ShiftItems[1]).AllowPrematureShiftEnd);
            // The Patrol's Type attribute "Job" is expected to equal the Constants.PatrolTypeJob
            // value.
            Assert.Equal(Constants.PatrolTypeJob, response.Data.Tasking.Patrols.Single().Type);
            // A document whose root element is not Response yields null rather than an exception.
            Assert.Null("<Results />".Deserialize<Response>());
        }

        [Fact]
        public void TestAccountKeysAreServedByTheTestServersAndOthersByLive()
        {
            // The "test" prefix sends a key to the first test server; the same key without it goes
            // to the first live server.
            Assert.Equal(WebService.Test1Url, "testDEMO".GetRedirectionUrl());
            Assert.Equal(WebService.Live1Url, "DEMO".GetRedirectionUrl());
        }
    }
}
