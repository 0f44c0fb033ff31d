/*
 * Declares the remote calls the app makes. Each call takes the Logon it acts for, and most return
 * Task<Response>. A later group returns typed results instead, such as Config, ListOfTerms,
 * ListOfRosters, RunSheet or lists of change results. Request details are passed as codes, periods
 * or XML strings, and one call sets the TimeSpan used for the cancellation token source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IWebService
    {
        /// <summary>
        /// SoapUrl has a setter while RestUrl is get-only, so only the SOAP address can be changed
        /// through this contract.
        /// </summary>
        string SoapUrl { get; set; }
        string RestUrl { get; }

        Task<Response> PreAuthenticate(Logon logon);
        Task<Response> Authenticate(Logon logon);

        /// <summary>
        /// rosterXmlId defaults to null and actionToPerform defaults to OpenScanning, so a call
        /// with only a logon sends those two values.
        /// </summary>
        Task<Response> RequestTasking(Logon logon, Guid? rosterXmlId = null, 
            MangoModel.ActionToPerformType actionToPerform = MangoModel.ActionToPerformType.OpenScanning);

        Task<Response> RequestTaskTypes(Logon logon, string taskTypeListXml);
        Task<Response> ConfirmDownloadResponse(Logon logon, string confirmationCode);
        Task<Response> RequestCheckpoint(Logon logon, string customerCode, string checkpointCode);
        Task<Response> RequestCheckpointOffSiteInfo(Logon logon, string checkpointCode);
        Task<Response> RequestCheckpointsOfCustomer(Logon logon, string customerCode);
        Task<Response> RequestConfiguration(Logon logon, string configurationUse, string groupFilter);
        Task<Response> RequestCustomer(Logon logon, string customerCode);
        Task<Response> RequestCustomerOffSiteInfo(Logon logon, string customerCode);
        Task<Response> RequestHasWorkChanged(Logon logon, int period);
        Task<Response> RequestNotifications(Logon logon);
        Task<Response> RequestUser(Logon logon, string requestedLoginName);
        Task<Response> RequestUsers(Logon logon);
        Task<Response> ShiftEnd(Logon logon, Guid shiftItemXmlId);
        Task<Response> TaskingResponse(Logon logon, string taskingResponseXml);
        Task<Response> UnhandledErrorResponse(Logon logon, string taskingResponseXml, string errorResponseXml);
        Task<Response> CompatibilityCheck(Logon logon);
        Task<Response> RequestWorkloadOptions(Logon logon, string filterXml);
        Task<Response> RequestSmartDocs(Logon logon, string filterXml);
        Task<Response> SmartDocsReadReport(Logon logon, string smartDocsReadReportXml);

        /// <summary>
        /// Takes the TimeSpan used to configure the cancellation token source behind these calls.
        /// </summary>
        void SetCancellationTokenSourceTimeSpan(TimeSpan timeSpan);

        Task<Config> GetConfig(Logon logon);
        Task<ListOfTerms> GetTerms(Logon logon);

        /// <summary>
        /// Returns a bool rather than a Response, unlike the request calls above.
        /// </summary>
        Task<bool> DeleteDeviceRegistration(Logon logon);

        Task<ListOfRosters> GetRosters(Logon logon);
        Task<List<RosterStatusChangeResult>> PostRosterStatusChangeRequest(Logon logon, RosterStatusChangeRequest rosterStatusChangeRequest);

        Task<AbsenceWrapper> GetAbsences(Logon logon, AbsenceOption absenceOption);
        Task<List<AbsenceChangeResult>> PostAbsenceChange(Logon logon, AbsenceChange absenceChange);

        Task<List<RosterDataResult>> PostRosterData(Logon logon, RosterData rosterData);

        Task<RunSheet> GetRunSheet(Logon logon);

        Task<EmployeePaySummaryData> GetEmployeePaySummary(Logon logon);

        Task<VideoCallConfig> GetVideoCallConfig(Logon logon);

        Task<VideoCallRequestResult> PostVideoCallRequest(Logon logon, VideoCallRequestType videoCallRequestType);
    }
}
