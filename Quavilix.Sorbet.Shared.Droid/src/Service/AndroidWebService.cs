/*
 * Connects the Android app to two back ends, a SOAP service reached through SalsaSoapClient and a
 * REST API whose base address comes from the SOAP URL. Every SOAP method follows the same order:
 * SetUrl rebuilds the client from the current SoapUrl, GetOptionsXml builds a fresh options object
 * with device, GPS, login and compatibility data, then the async call's Result is deserialized
 * into a Response. SoapUrl is kept in the configuration service, so when PreAuthenticate replaces
 * it with a returned service location, or falls back to a secondary address, every later SOAP and
 * REST call follows the change. The REST methods create a new RestClient per call with status
 * codes ignored, so success is judged from the payload and anything else goes to ProcessError.
 * Failures are tagged with the method name and rethrown, except in
 * SetCancellationTokenSourceTimeSpan, which swallows them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

using RestSharp.Portable;
using RestSharp.Portable.HttpClient;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Holds no request state of its own apart from the current SOAP client. The service address
    /// lives in the configuration service and the timeout lives in a static setting.
    /// </summary>
    public class AndroidWebService : IWebService
    {
        /// <summary>
        /// Provides the UniqueIdentifier passed to every SOAP call that carries credentials. It
        /// also feeds the options XML and the REST headers.
        /// </summary>
        private readonly IClientDevice _clientDevice;
        /// <summary>
        /// Read each time options or REST headers are built, so each request carries the position
        /// known at the moment it is sent.
        /// </summary>
        private readonly IExtendedGeoLocationProvider _geoLocationProvider;
        /// <summary>
        /// Used only when building the device data section of the options XML.
        /// </summary>
        private readonly ITaskingResponseService _taskingResponseService;
        /// <summary>
        /// Backing store for SoapUrl and the source of the primary login name added to the options.
        /// </summary>
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Replaced at the start of every SOAP call by SetUrl, so it reflects SoapUrl as read at
        /// that moment. The REST methods never use it.
        /// </summary>
        private SalsaSoapClient _client;
        /// <summary>
        /// Written into every options XML through WithDeviceCompatibilityVersion, including the one
        /// sent by CompatibilityCheck.
        /// </summary>
        private const int DeviceCompatibilityVersion = 2;
        /// <summary>
        /// Header name under which GetAbsences sends the JSON-serialized AbsenceOption. No other
        /// request sets this header.
        /// </summary>
        private const string AbsenceOptionHeaderKey = "AbsenceOption";

        /// <summary>
        /// Only stores the dependencies and does no checks. A null dependency shows up only when a
        /// method first reads it.
        /// </summary>
        public AndroidWebService(
            IClientDevice clientDevice,
            IExtendedGeoLocationProvider geoLocationProvider,
            ITaskingResponseService taskingResponseService,
            IConfigurationService configurationService)
        {
            _clientDevice = clientDevice;
            _geoLocationProvider = geoLocationProvider;
            _taskingResponseService = taskingResponseService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Builds a new client from the current SoapUrl. Because this runs before every SOAP call,
        /// a URL changed by PreAuthenticate, by its fallback or by anything writing the
        /// configuration service takes effect on the very next request.
        /// </summary>
        private void SetUrl()
        {
            if (_client != null)
                _client = null;
            _client = new SalsaSoapClient { Url = SoapUrl };
        }

        /// <summary>
        /// Sends only the account key and options, with no username or password. It may redirect
        /// all later traffic by storing the service location from the response.
        /// </summary>
        public async Task<Response> PreAuthenticate(Logon logon)
        {
            try
            {
                SetUrl();
                var optionXml = GetOptionsXml();
                // The awaited call's Result is deserialized into Response. A failure here, or in
                // the deserialization itself, lands in the catch block and can trigger the address
                // fallback.
                var response = (await _client.PreAuthenticateAsyncTask(logon.AccountKey, optionXml)).Result.Deserialize<Response>();

                // With no Data or no WebServiceLocation, SoapUrl keeps its value. When a location
                // is present, its Url is written through to the configuration service, so it
                // outlives this call.
                if (response.Data?.WebServiceLocation != null)
                    SoapUrl = response.Data.WebServiceLocation.Url;

                return response;
            }
            catch (Exception exception)
            {
                // On any exception while the primary live address is in use, switch to the
                // secondary live address and retry once through recursion. The new address is
                // persisted, so later calls also stay on the secondary.
                if (SoapUrl == WebService.Live1Url)
                {
                    SoapUrl = WebService.Live2Url;
                    // The retry runs with SoapUrl already equal to Live2Url. If that differs from
                    // both primaries, a second failure matches neither branch and falls through to
                    // the tag and rethrow instead of looping.
                    return await PreAuthenticate(logon);
                }

                // Same one-step fallback for the test environment: on failure, the primary test
                // address is replaced by the secondary and the call is repeated.
                if (SoapUrl == WebService.Test1Url)
                {
                    SoapUrl = WebService.Test2Url;
                    return await PreAuthenticate(logon);
                }

                // Reached when no fallback applies. The bare throw keeps the original stack trace
                // after the method name is attached.
                exception.Tag("PreAuthenticate");
                throw;
            }
        }

        /// <summary>
        /// Unlike PreAuthenticate, there is no address fallback here. A failure is tagged and
        /// rethrown on whatever SoapUrl is current.
        /// </summary>
        public async Task<Response> Authenticate(Logon logon)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();
                return (await _client.AuthenticateAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, optionsXml)).Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("Authenticate");

                throw;
            }
        }

        /// <summary>
        /// With both optional arguments omitted, the request has no roster id and uses the
        /// OpenScanning action.
        /// </summary>
        public async Task<Response> RequestTasking(
            Logon logon,
            Guid? rosterXmlId = null,
            ActionToPerformType actionToPerform = ActionToPerformType.OpenScanning)
        {
            try
            {
                SetUrl();
                // Only this call adds the roster id and action to perform to the options. With no
                // roster id given, the default action OpenScanning is still sent.
                var optionsXml = GetOptionsXml()
                    .WithRequestTaskingExtras(rosterXmlId, actionToPerform);

                // Sends the credentials, the device identifier and the extended options. The
                // method name on the client side is RequestTaskingAsyncTask.
                return
                    (await
                        _client.RequestTaskingAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestTasking");
                throw;
            }
        }

        /// <summary>
        /// The task type list is forwarded as an XML string exactly as given. It is not checked or
        /// parsed here.
        /// </summary>
        public async Task<Response> RequestTaskTypes(Logon logon, string taskTypeListXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestTaskTypesAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, taskTypeListXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestTaskTypes");
                throw;
            }
        }

        /// <summary>
        /// The confirmation code is forwarded unchanged between the device identifier and the
        /// options, which is the argument order the client method expects.
        /// </summary>
        public async Task<Response> ConfirmDownloadResponse(Logon logon, string confirmationCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.ConfirmDownloadResponseAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, confirmationCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("ConfirmDownloadResponse");
                throw;
            }
        }

        /// <summary>
        /// Sends both the customer code and the checkpoint code. Note the client method is spelled
        /// RequestCheckPoint with a capital P.
        /// </summary>
        public async Task<Response> RequestCheckpoint(Logon logon, string customerCode, string checkpointCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestCheckPointAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, customerCode, checkpointCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestCheckpoint");
                throw;
            }
        }

        /// <summary>
        /// Needs only the checkpoint code, with no customer code, unlike RequestCheckpoint.
        /// </summary>
        public async Task<Response> RequestCheckpointOffSiteInfo(Logon logon, string checkpointCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestCheckPointOffSiteInfoAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, checkpointCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestCheckpointOffSiteInfo");
                throw;
            }
        }

        /// <summary>
        /// Returns the server's response for every checkpoint under one customer code. The response
        /// is deserialized into the same Response type as the other SOAP calls.
        /// </summary>
        public async Task<Response> RequestCheckpointsOfCustomer(Logon logon, string customerCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestCheckPointsOfCustomerAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, customerCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestCheckpointsOfCustomer");
                throw;
            }
        }

        /// <summary>
        /// Both configurationUse and groupFilter are passed through as strings. Any filtering is
        /// done by the server.
        /// </summary>
        public async Task<Response> RequestConfiguration(Logon logon, string configurationUse, string groupFilter)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestConfigurationAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, configurationUse, groupFilter, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestConfiguration");
                throw;
            }
        }

        /// <summary>
        /// Same argument layout as RequestCustomerOffSiteInfo: the credentials, the device
        /// identifier, the customer code, then the options.
        /// </summary>
        public async Task<Response> RequestCustomer(Logon logon, string customerCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestCustomerAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, customerCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestCustomer");
                throw;
            }
        }

        public async Task<Response> RequestCustomerOffSiteInfo(Logon logon, string customerCode)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestCustomerOffSiteInfoAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, customerCode, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestCustomerOffSiteInfo");
                throw;
            }
        }

        /// <summary>
        /// The period is sent as an int with no range check here. Zero or negative values reach the
        /// server unchanged.
        /// </summary>
        public async Task<Response> RequestHasWorkChanged(Logon logon, int period)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestHasWorkChangedAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, period, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestHasWorkChanged");

                throw;
            }
        }

        /// <summary>
        /// Sends only the credentials, the device identifier and the options. No filter argument is
        /// included.
        /// </summary>
        public async Task<Response> RequestNotifications(Logon logon)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestNotificationsAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestNotifications");
                throw;
            }
        }

        /// <summary>
        /// The requested login name can differ from logon.Username, which is used only for
        /// authentication.
        /// </summary>
        public async Task<Response> RequestUser(Logon logon, string requestedLoginName)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestUserAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, requestedLoginName, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestUser");
                throw;
            }
        }

        public async Task<Response> RequestUsers(Logon logon)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestUsersAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestUsers");
                throw;
            }
        }

        /// <summary>
        /// The Guid is sent in its default ToString form, 32 hex digits in hyphenated groups,
        /// because the client method takes a string.
        /// </summary>
        public async Task<Response> ShiftEnd(Logon logon, Guid shiftItemXmlId)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.ShiftEndAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, shiftItemXmlId.ToString(), optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("ShiftEnd");
                throw;
            }
        }

        /// <summary>
        /// The tasking response XML is forwarded unchanged. How it is built is left to the caller.
        /// </summary>
        public async Task<Response> TaskingResponse(Logon logon, string taskingResponseXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.TaskingResponseAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, taskingResponseXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("TaskingResponse");
                throw;
            }
        }

        /// <summary>
        /// Sends the tasking response XML together with the error response XML, in that order,
        /// before the options.
        /// </summary>
        public async Task<Response> UnhandledErrorResponse(Logon logon, string taskingResponseXml, string errorResponseXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.UnhandledErrorResponseAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, taskingResponseXml, errorResponseXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("UnhandledErrorResponse");
                throw;
            }
        }

        /// <summary>
        /// Like PreAuthenticate, it passes only the account key and options and no user
        /// credentials. The server can still judge compatibility from DeviceCompatibilityVersion in
        /// the options.
        /// </summary>
        public async Task<Response> CompatibilityCheck(Logon logon)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.CompatibilityCheckAsyncTask(logon.AccountKey, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("CompatibilityCheck");
                throw;
            }
        }

        /// <summary>
        /// The filter XML is passed through as given. The options are built the same way as in
        /// every other SOAP call.
        /// </summary>
        public async Task<Response> RequestWorkloadOptions(Logon logon, string filterXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestWorkloadOptionsAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, filterXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestWorkloadOptions");
                throw;
            }
        }

        /// <summary>
        /// Shares its argument shape with RequestWorkloadOptions: a filter XML string after the
        /// device identifier.
        /// </summary>
        public async Task<Response> RequestSmartDocs(Logon logon, string filterXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.RequestSmartDocsAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, filterXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("RequestSmartDocs");
                throw;
            }
        }

        /// <summary>
        /// Sends the read report XML as given. As with the other SOAP calls, a failure is tagged
        /// and rethrown.
        /// </summary>
        public async Task<Response> SmartDocsReadReport(Logon logon, string smartDocsReadReportXml)
        {
            try
            {
                SetUrl();
                var optionsXml = GetOptionsXml();

                return
                    (await
                        _client.SmartDocsReadReportAsyncTask(logon.AccountKey, logon.Username, logon.Password, _clientDevice.UniqueIdentifier, smartDocsReadReportXml, optionsXml))
                        .Result.Deserialize<Response>();
            }
            catch (Exception exception)
            {
                exception.Tag("SmartDocsReadReport");
                throw;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the configuration service, so this instance holds no
        /// copy. A change made here is seen by SetUrl and RestUrl on their next use.
        /// </summary>
        public string SoapUrl
        {
            get => _configurationService.SoapUrl;
            set => _configurationService.SoapUrl = value;
        }

        /// <summary>
        /// Upper-cases the whole SOAP URL and removes every occurrence of the service suffix, so
        /// the match ignores case. For example, a URL ending in /Soap/Salsa.asmx yields the
        /// upper-cased text before that suffix. A URL without the suffix comes back upper-cased but
        /// otherwise unchanged, and a null SoapUrl throws.
        /// </summary>
        public string RestUrl => SoapUrl.ToUpper().Replace("/SOAP/SALSA.ASMX", string.Empty);

        /// <summary>
        /// Builds a new options object on every call, so location and device data are never reused
        /// between requests. Each With step adds one section: device data, GPS, the primary login
        /// name and the compatibility version.
        /// </summary>
        private OptionsXml GetOptionsXml()
        {
            var optionsXml = new OptionsXml()
                .WithDeviceData(_clientDevice, _taskingResponseService)
                .WithGps(_geoLocationProvider)
                .WithPrimaryLoginName(_configurationService)
                .WithDeviceCompatibilityVersion(DeviceCompatibilityVersion);

            return optionsXml;
        }

        /// <summary>
        /// Writes a static setting on Extensions, so it affects every instance, not just this one.
        /// </summary>
        public void SetCancellationTokenSourceTimeSpan(TimeSpan timeSpan)
        {
            try
            {
                Extensions.CancellationTokenSourceTimeSpan = timeSpan;
            }
            catch (Exception exception)
            {
                // Unlike the request methods, the exception is only tagged and not rethrown, so
                // the caller never learns the setting failed.
                exception.Tag("SetCancellationTokenSourceTimeSpan");
            }
        }

        /// <summary>
        /// A non-null CurrentApiVersion is the success marker. Anything else, including a missing
        /// Data, is handed to ProcessError, whose result is returned.
        /// </summary>
        public async Task<Config> GetConfig(Logon logon)
        {
            try
            {
                // The path is appended to RestUrl, which is already upper-cased, giving the
                // upper-cased base followed by /api/config.
                var client = new RestClient($"{RestUrl}{"/api/config"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                // Each REST request gets the same headers, built from the logon, the device and
                // the current location.
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<Config>(request);

                return response.Data?.CurrentApiVersion != null ? response.Data : response.ProcessError<Config>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetConfig");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetConfig");
                throw;
            }
        }

        /// <summary>
        /// Same pattern as GetConfig, but against /api/terms with ListOfTerms as the payload type.
        /// </summary>
        public async Task<ListOfTerms> GetTerms(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/terms"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<ListOfTerms>(request);

                // A response that yields no Data is also routed to ProcessError. A non-null Terms
                // list is the success marker, since status codes are ignored.
                return response.Data?.Terms != null ? response.Data : response.ProcessError<ListOfTerms>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetTerms");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetTerms");
                throw;
            }
        }

        /// <summary>
        /// The device's UniqueIdentifier is appended directly to the path, so the delete targets
        /// this device's registration.
        /// </summary>
        public async Task<bool> DeleteDeviceRegistration(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/deviceregistrations/"}{_clientDevice.UniqueIdentifier}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.DELETE
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                // Uses the non-generic Execute because no body is expected. Success is judged by
                // IsSuccess rather than by a payload.
                var response = await client.Execute(request);

                // On failure, the raw response bytes go to ProcessError. If that returns without
                // throwing, the method returns false.
                if (!response.IsSuccess)
                    response.RawBytes.ProcessError();

                return response.IsSuccess;
            }
            catch (Exception exception)
            {
                exception.Tag("DeleteDeviceRegistration");
                throw;
            }
        }

        /// <summary>
        /// A non-null Rosters list marks success, even an empty one. A missing Data or a null list
        /// goes to ProcessError.
        /// </summary>
        public async Task<ListOfRosters> GetRosters(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/rosters"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<ListOfRosters>(request);

                return response.Data?.Rosters != null ? response.Data : response.ProcessError<ListOfRosters>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetRosters");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetRosters");
                throw;
            }
        }

        /// <summary>
        /// Any non-null Data counts as success, including an empty list. Only a null Data goes to
        /// ProcessError.
        /// </summary>
        public async Task<List<RosterStatusChangeResult>> PostRosterStatusChangeRequest(Logon logon, RosterStatusChangeRequest rosterStatusChangeRequest)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/rosterstatuschange"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.POST
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);
                // The request object is added as the body. How it is serialized is left to the
                // REST client.
                request.AddBody(rosterStatusChangeRequest);

                var response = await client.Execute<List<RosterStatusChangeResult>>(request);

                return response.Data ?? response.ProcessError<List<RosterStatusChangeResult>>();
            }
            catch (Exception exception)
            {
                exception.Tag("PostRosterStatusChangeRequest");
                throw;
            }
        }

        /// <summary>
        /// Sends its filter as a header instead of a body, because the request is a GET.
        /// </summary>
        public async Task<AbsenceWrapper> GetAbsences(Logon logon, AbsenceOption absenceOption)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/absences"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };

                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);
                // The option is serialized with Json.NET into a single header value under
                // AbsenceOptionHeaderKey.
                request.AddHeader(AbsenceOptionHeaderKey, JsonConvert.SerializeObject(absenceOption));

                var response = await client.Execute<AbsenceWrapper>(request);

                // A non-null Absences collection is the success marker. A null Data is also
                // routed to error processing.
                return response.Data?.Absences != null ? response.Data : response.ProcessError<AbsenceWrapper>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetAbsences");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetAbsences");
                throw;
            }
        }

        /// <summary>
        /// Posts the absence change as the body. Like the other POST methods, any non-null result
        /// list, even an empty one, is returned as is.
        /// </summary>
        public async Task<List<AbsenceChangeResult>> PostAbsenceChange(Logon logon, AbsenceChange absenceChange)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/absencechange"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.POST
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);
                request.AddBody(absenceChange);

                var response = await client.Execute<List<AbsenceChangeResult>>(request);

                return response.Data ?? response.ProcessError<List<AbsenceChangeResult>>();
            }
            catch (Exception exception)
            {
                exception.Tag("PostAbsenceChange");
                throw;
            }
        }

        /// <summary>
        /// Same POST pattern as PostAbsenceChange, against /api/rosterdata with RosterDataResult
        /// items.
        /// </summary>
        public async Task<List<RosterDataResult>> PostRosterData(Logon logon, RosterData rosterData)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/rosterdata"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.POST
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);
                request.AddBody(rosterData);

                var response = await client.Execute<List<RosterDataResult>>(request);

                return response.Data ?? response.ProcessError<List<RosterDataResult>>();
            }
            catch (Exception exception)
            {
                exception.Tag("PostRosterData");
                throw;
            }
        }

        /// <summary>
        /// A non-null Jobs collection marks a valid run sheet. Otherwise the response is handed to
        /// ProcessError.
        /// </summary>
        public async Task<RunSheet> GetRunSheet(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/runsheet"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<RunSheet>(request);

                return response.Data?.Jobs != null ? response.Data : response.ProcessError<RunSheet>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetRunSheet");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetRunSheet");
                throw;
            }
        }

        /// <summary>
        /// Same GET pattern as GetRunSheet, against /api/employeepaysummary.
        /// </summary>
        public async Task<EmployeePaySummaryData> GetEmployeePaySummary(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/employeepaysummary"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<EmployeePaySummaryData>(request);

                // A non-null EmployeePaySummaryRecords list marks success. A null Data is also
                // routed to error processing.
                return response.Data?.EmployeePaySummaryRecords != null ? response.Data : response.ProcessError<EmployeePaySummaryData>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetEmployeePaySummary");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetEmployeePaySummary");
                throw;
            }
        }

        /// <summary>
        /// Unlike the other GET methods, no inner property is checked: any non-null Data is
        /// returned as the config.
        /// </summary>
        public async Task<VideoCallConfig> GetVideoCallConfig(Logon logon)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/videocallconfig"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.GET
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);

                var response = await client.Execute<VideoCallConfig>(request);

                return response.Data != null ? response.Data : response.ProcessError<VideoCallConfig>();
            }
            catch (ErrorException errorException)
            {
                errorException.Tag("GetVideoCallConfig");
                throw;
            }
            catch (Exception exception)
            {
                exception.Tag("GetVideoCallConfig");
                throw;
            }
        }

        /// <summary>
        /// The request type value is sent as the POST body. A null Data goes to ProcessError.
        /// </summary>
        public async Task<VideoCallRequestResult> PostVideoCallRequest(Logon logon, VideoCallRequestType videoCallRequestType)
        {
            try
            {
                var client = new RestClient($"{RestUrl}{"/api/videocallrequest"}")
                {
                    IgnoreResponseStatusCode = true
                };
                var request = new RestRequest(string.Empty)
                {
                    Method = Method.POST
                };
                request.AddHeaders(logon, _clientDevice, _geoLocationProvider);
                request.AddBody(videoCallRequestType);

                var response = await client.Execute<VideoCallRequestResult>(request);

                // Unlike the GET methods, this POST has only the general catch, so an
                // ErrorException is tagged there with the method name.
                return response.Data ?? response.ProcessError<VideoCallRequestResult>();
            }
            catch (Exception exception)
            {
                exception.Tag("PostVideoCallRequest");
                throw;
            }
        }
    }

}
