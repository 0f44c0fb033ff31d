/*
 * Implements IWebService with one member per remote request, each taking a Logon and returning a
 * task typed to that request's reply, such as Response or model types like AbsenceWrapper and
 * ListOfRosters. In the code shown, every task-returning member returns null rather than a Task,
 * the constructor keeps neither argument, and SetCancellationTokenSourceTimeSpan has an empty
 * body. No request is sent, and the only instance state is the two URL properties. Awaiting a null
 * Task throws NullReferenceException, so a caller must test each returned task for null before
 * awaiting it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Quavilix.Sorbet.MangoModel;
using Newtonsoft.Json;

namespace Quavilix.Sorbet.Service
{
    public class WebService : IWebService
    {
        

        /// <summary>
        /// Public static and not readonly, so any code can reassign these endpoints, and the new
        /// value is then seen by every WebService instance in the process.
        /// </summary>
        public static string Test1Url = "https://tasking.example/Tasking/Zebra/Web/Services/TaskingUserWebService.asmx";
        public static string Test2Url = "https://tasking.example:4446/Tasking/Zebra/Web/Services/TaskingUserWebService.asmx";

        public static string Live1Url = "http://redirection3.example/Attend/Web/Services/TaskingUserWebService.asmx";
        public static string Live2Url = "http://redirection4.example/Attend/Web/Services/TaskingUserWebService.asmx";

        /// <summary>
        /// Instance properties, unlike the static endpoint fields, so each WebService can hold its
        /// own address; both stay null until a caller sets them.
        /// </summary>
        public string SoapUrl {get;set;}
        public string RestUrl {get;set;}

        /// <summary>
        /// Neither argument is stored or checked, so passing null does not fail here.
        /// </summary>
        public WebService(IAnalyticsService analyticsService, IClientDevice clientDevice)
        {
            
        }

        /// <summary>
        /// The url is a separate argument from the Logon, and the result is null rather than a
        /// completed task, like every other request member below.
        /// </summary>
        public Task<Redirection> GetRedirection(Logon logon, string url)
        {
            return null;
        }

        public Task<Response> PreAuthenticate(Logon logon)
        {
            return null;
        }

        public Task<Response> Authenticate(Logon logon)
        {
            return null;
        }

        /// <summary>
        /// Callers that omit the optional arguments get rosterXmlId null and
        /// ActionToPerformType.OpenScanning. C# compiles default values into each call site, so
        /// changing them here affects only callers that are rebuilt afterwards.
        /// </summary>
        public Task<Response> RequestTasking(Logon logon, Guid? rosterXmlId = null, ActionToPerformType actionToPerform = ActionToPerformType.OpenScanning)
        {
            return null;
        }

        public Task<Response> RequestTaskTypes(Logon logon, string taskTypeListXml)
        {
            return null;
        }

        public Task<Response> ConfirmDownloadResponse(Logon logon, string confirmationCode)
        {
            return null;
        }


        public Task<Response> RequestCheckpoint(Logon logon, string customerCode, string checkpointCode)
        {
            return null;
        }


        public Task<Response> RequestCheckpointOffSiteInfo(Logon logon, string checkpointCode)
        {
            return null;
        }


        public Task<Response> RequestCheckpointsOfCustomer(Logon logon, string customerCode)
        {
            return null;
        }


        public Task<Response> RequestConfiguration(Logon logon, string configurationUse, string groupFilter)
        {
            return null;
        }


        public Task<Response> RequestCustomer(Logon logon, string customerCode)
        {
            return null;
        }

        public Task<Response> RequestCustomerOffSiteInfo(Logon logon, string customerCode)
        {
            return null;
        }


        public Task<Response> RequestHasWorkChanged(Logon logon, int period)
        {
            return null;
        }


        public Task<Response> RequestNotifications(Logon logon)
        {
            return null;
        }


        public Task<Response> RequestUser(Logon logon, string requestedLoginName)
        {
            return null;
        }

        public Task<Response> RequestUsers(Logon logon)
        {
            return null;
        }

        public Task<Response> ShiftEnd(Logon logon, Guid shiftItemXmlId)
        {
            return null;
        }


        public Task<Response> TaskingResponse(Logon logon, string taskingResponseXml)
        {
            return null;
        }

        public Task<Response> UnhandledErrorResponse(Logon logon, string taskingResponseXml, string errorResponseXml)
        {
            return null;
        }

        public Task<Response> CompatibilityCheck(Logon logon)
        {
            return null;
        }

        public Task<Response> RequestWorkloadOptions(Logon logon, string filterXml)
        {
            return null;
        }

        public Task<Response> RequestSmartDocs(Logon logon, string filterXml)
        {
            return null;
        }

        public Task<Response> SmartDocsReadReport(Logon logon, string smartDocsReadReportXml)
        {
            return null;
        }

        /// <summary>
        /// The timeout passed in is neither stored nor applied, so calling this has no effect on
        /// any later request.
        /// </summary>
        public void SetCancellationTokenSourceTimeSpan(TimeSpan timeSpan)
        {
        }

        public Task<Config> GetConfig(Logon logon)
        {
            return null;
        }

        public Task<ListOfTerms> GetTerms(Logon logon)
        {
            return null;
        }

        /// <summary>
        /// A null Task&lt;bool&gt; is not the same as false: a caller must check the task for null
        /// before it can read any result.
        /// </summary>
        public Task<bool> DeleteDeviceRegistration(Logon logon)
        {
            return null;
        }

        public Task<ListOfRosters> GetRosters(Logon logon)
        {
            return null;
        }

        public Task<List<RosterStatusChangeResult>> PostRosterStatusChangeRequest(Logon logon, RosterStatusChangeRequest rosterStatusChangeRequest)
        {
            return null;
        }

        public Task<AbsenceWrapper> GetAbsences(Logon logon, AbsenceOption absenceOption)
        {
            return null;
        }

        public Task<List<AbsenceChangeResult>> PostAbsenceChange(Logon logon, AbsenceChange absenceChange)
        {
            return null;
        }

        public Task<List<RosterDataResult>> PostRosterData(Logon logon, RosterData rosterData)
        {
            return null;
        }

        public Task<RunSheet> GetRunSheet(Logon logon)
        {
            return null;
        }
        public Task<EmployeePaySummaryData> GetEmployeePaySummary(Logon logon)
        {
            return null;
        }

        public Task<VideoCallConfig> GetVideoCallConfig(Logon logon)
        {
            return null;
        }

        /// <summary>
        /// The videoCallRequestType argument is not inspected, and the method returns null like the
        /// other task-returning members.
        /// </summary>
        public Task<VideoCallRequestResult> PostVideoCallRequest(Logon logon, VideoCallRequestType videoCallRequestType)
        {
            return null;
        }
    }
}
