// The SOAP proxy of the tasking back end (the "Salsa" ASMX service), written in the style of a
// wsdl.exe client on System.Web.Services.Protocols.SoapHttpClientProtocol. Strings in, one string out.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Quavilix.Sorbet.Shared.Droid.SalsaWebService
{
    /// <summary>
    /// Document/literal SOAP 1.1 client: each operation is sent as an element named after it, with
    /// one child element per parameter, and answers with {Op}Result holding the response document.
    /// Url has no default: the caller sets it before every call.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "SalsaSoap", Namespace = Ns)]
    public class Salsa : SoapHttpClientProtocol
    {
        /// <summary>
        /// Namespace of every request and response element and the prefix of every SOAPAction. The
        /// wrapped response element is read in this namespace, so a service answering in any other
        /// one gives a reply the serializer cannot match to the expected result element, and the
        /// call fails instead of returning.
        /// </summary>
        public const string Ns = "http://www.tasking.example/Tasking";
        /// <summary>
        /// Each SOAPAction is this prefix plus the operation name, so PreAuthenticate is sent with
        /// Ns followed by "/PreAuthenticate". The slash belongs to the prefix and not to the names.
        /// </summary>
        private const string Action = Ns + "/";

        /// <summary>
        /// One event per operation, shared by every asynchronous call of that operation. Two
        /// RequestTaskingAsync calls in flight both raise RequestTaskingCompleted, and only the
        /// UserState in the args tells them apart.
        /// </summary>
        public event EventHandler<PreAuthenticateCompletedEventArgs> PreAuthenticateCompleted;
        public event EventHandler<AuthenticateCompletedEventArgs> AuthenticateCompleted;
        public event EventHandler<CompatibilityCheckCompletedEventArgs> CompatibilityCheckCompleted;
        public event EventHandler<RequestTaskingCompletedEventArgs> RequestTaskingCompleted;
        public event EventHandler<RequestTaskTypesCompletedEventArgs> RequestTaskTypesCompleted;
        public event EventHandler<ConfirmDownloadResponseCompletedEventArgs> ConfirmDownloadResponseCompleted;
        public event EventHandler<RequestCheckPointCompletedEventArgs> RequestCheckPointCompleted;
        public event EventHandler<RequestCheckPointOffSiteInfoCompletedEventArgs> RequestCheckPointOffSiteInfoCompleted;
        public event EventHandler<RequestCheckPointsOfCustomerCompletedEventArgs> RequestCheckPointsOfCustomerCompleted;
        /// <summary>
        /// Like every event here, it fires for failed and cancelled calls too, so a handler checks
        /// Error and Cancelled, or is ready for Result to throw.
        /// </summary>
        public event EventHandler<RequestConfigurationCompletedEventArgs> RequestConfigurationCompleted;
        public event EventHandler<RequestCustomerCompletedEventArgs> RequestCustomerCompleted;
        public event EventHandler<RequestCustomerOffSiteInfoCompletedEventArgs> RequestCustomerOffSiteInfoCompleted;
        public event EventHandler<RequestHasWorkChangedCompletedEventArgs> RequestHasWorkChangedCompleted;
        public event EventHandler<RequestNotificationsCompletedEventArgs> RequestNotificationsCompleted;
        public event EventHandler<RequestUserCompletedEventArgs> RequestUserCompleted;
        public event EventHandler<RequestUsersCompletedEventArgs> RequestUsersCompleted;
        public event EventHandler<ShiftEndCompletedEventArgs> ShiftEndCompleted;
        public event EventHandler<TaskingResponseCompletedEventArgs> TaskingResponseCompleted;
        public event EventHandler<UnhandledErrorResponseCompletedEventArgs> UnhandledErrorResponseCompleted;
        public event EventHandler<RequestWorkloadOptionsCompletedEventArgs> RequestWorkloadOptionsCompleted;
        public event EventHandler<RequestSmartDocsCompletedEventArgs> RequestSmartDocsCompleted;
        /// <summary>
        /// The 22nd event; each one has a matching args type declared after this class.
        /// </summary>
        public event EventHandler<SmartDocsReadReportCompletedEventArgs> SmartDocsReadReportCompleted;

        /// <summary>
        /// Starts the named operation; when it ends, the matching Completed event is raised on the
        /// caller's synchronisation context, carrying the result or the error.
        /// </summary>
        private void Start<T>(string operation, object[] parameters, Func<InvokeCompletedEventArgs, T> createArgs, Func<EventHandler<T>> handler, object userState)
        {
            // The handler is fetched through the Func when the call completes, not when it starts.
            // So a subscriber added while the request is in flight is still notified, and with no
            // subscriber the ?. skips the raise and the outcome, error included, is dropped.
            // InvokeAsync hands its callback an InvokeCompletedEventArgs, which is why the cast
            // holds, and createArgs wraps it in the operation's own args type.
            InvokeAsync(operation, parameters, arg => handler()?.Invoke(this, createArgs((InvokeCompletedEventArgs)arg)), userState);
        }

        /// <summary>
        /// The attribute sits on the synchronous method only. Invoke and InvokeAsync both find the
        /// operation by the name string they are given, so that string must equal this method's
        /// name. Literal use writes plain elements without SOAP-encoding type attributes.
        /// </summary>
        [SoapDocumentMethod(Action + "PreAuthenticate", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        /// <summary>
        /// Hides WebClientProtocol.PreAuthenticate (the HTTP pre-authentication switch), whose name
        /// the operation shares; that switch is not used here.
        /// </summary>
        public new string PreAuthenticate(string accountKey, string optionsXml)
        {
            // Because this hides a property, code holding the proxy as SoapHttpClientProtocol or
            // WebClientProtocol reaches the bool switch, not this operation. Invoke blocks until
            // the reply arrives or Timeout runs out (100 seconds unless changed), and throws
            // SoapException when the service answers with a SOAP fault. It returns the out values
            // with the return value at index 0.
            return (string)Invoke("PreAuthenticate", new object[] { accountKey, optionsXml })[0];
        }

        /// <summary>
        /// Returns as soon as the request is queued. userState comes back untouched as UserState in
        /// the event args, and it is the key CancelAsync takes to cancel this call; it defaults to
        /// null.
        /// </summary>
        public void PreAuthenticateAsync(string accountKey, string optionsXml, object userState = null)
        {
            Start("PreAuthenticate", new object[] { accountKey, optionsXml }, e => new PreAuthenticateCompletedEventArgs(e), () => PreAuthenticateCompleted, userState);
        }

        /// <summary>
        /// Every operation after CompatibilityCheck starts with these same four values (accountKey,
        /// userName, password, device) and adds its own before optionsXml. optionsXml ends every
        /// parameter list in this class.
        /// </summary>
        [SoapDocumentMethod(Action + "Authenticate", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Authenticate(string accountKey, string userName, string password, string device, string optionsXml)
        {
            // Invoke serialises the array by position against this method's parameters and takes
            // the element names from them. The values must therefore follow the signature's order
            // exactly, since the array is not matched by name.
            return (string)Invoke("Authenticate", new object[] { accountKey, userName, password, device, optionsXml })[0];
        }

        /// <summary>
        /// Nothing is returned here; the string arrives later as Result on AuthenticateCompleted,
        /// or the failure as Error.
        /// </summary>
        public void AuthenticateAsync(string accountKey, string userName, string password, string device, string optionsXml, object userState = null)
        {
            Start("Authenticate", new object[] { accountKey, userName, password, device, optionsXml }, e => new AuthenticateCompletedEventArgs(e), () => AuthenticateCompleted, userState);
        }

        /// <summary>
        /// Like PreAuthenticate, only the account key and the options document are sent, with no
        /// user or device values.
        /// </summary>
        [SoapDocumentMethod(Action + "CompatibilityCheck", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CompatibilityCheck(string accountKey, string optionsXml)
        {
            // The cast does not check the value, so an absent or nil CompatibilityCheckResult
            // element comes back as null rather than as an error.
            return (string)Invoke("CompatibilityCheck", new object[] { accountKey, optionsXml })[0];
        }

        public void CompatibilityCheckAsync(string accountKey, string optionsXml, object userState = null)
        {
            Start("CompatibilityCheck", new object[] { accountKey, optionsXml }, e => new CompatibilityCheckCompletedEventArgs(e), () => CompatibilityCheckCompleted, userState);
        }

        /// <summary>
        /// Same five parameters as Authenticate, in the same order; only the element name, and so
        /// the SOAPAction, differ.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestTasking", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestTasking(string accountKey, string userName, string password, string device, string optionsXml)
        {
            return (string)Invoke("RequestTasking", new object[] { accountKey, userName, password, device, optionsXml })[0];
        }

        /// <summary>
        /// Like each Async method, it only builds the same array as its synchronous twin and names
        /// the event to raise. The two arrays have to be kept in step whenever a parameter is
        /// added.
        /// </summary>
        public void RequestTaskingAsync(string accountKey, string userName, string password, string device, string optionsXml, object userState = null)
        {
            Start("RequestTasking", new object[] { accountKey, userName, password, device, optionsXml }, e => new RequestTaskingCompletedEventArgs(e), () => RequestTaskingCompleted, userState);
        }

        /// <summary>
        /// taskTypeListXml is a plain string, so any XML in it is written as escaped text inside
        /// its element. For example, "&lt;a/&gt;" travels as "&amp;lt;a/&amp;gt;" and arrives as a
        /// string, not as child nodes; the same holds for every *Xml parameter here.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestTaskTypes", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestTaskTypes(string accountKey, string userName, string password, string device, string taskTypeListXml, string optionsXml)
        {
            return (string)Invoke("RequestTaskTypes", new object[] { accountKey, userName, password, device, taskTypeListXml, optionsXml })[0];
        }

        public void RequestTaskTypesAsync(string accountKey, string userName, string password, string device, string taskTypeListXml, string optionsXml, object userState = null)
        {
            Start("RequestTaskTypes", new object[] { accountKey, userName, password, device, taskTypeListXml, optionsXml }, e => new RequestTaskTypesCompletedEventArgs(e), () => RequestTaskTypesCompleted, userState);
        }

        /// <summary>
        /// confirmationCode is the fifth value, between device and optionsXml.
        /// </summary>
        [SoapDocumentMethod(Action + "ConfirmDownloadResponse", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ConfirmDownloadResponse(string accountKey, string userName, string password, string device, string confirmationCode, string optionsXml)
        {
            return (string)Invoke("ConfirmDownloadResponse", new object[] { accountKey, userName, password, device, confirmationCode, optionsXml })[0];
        }

        public void ConfirmDownloadResponseAsync(string accountKey, string userName, string password, string device, string confirmationCode, string optionsXml, object userState = null)
        {
            Start("ConfirmDownloadResponse", new object[] { accountKey, userName, password, device, confirmationCode, optionsXml }, e => new ConfirmDownloadResponseCompletedEventArgs(e), () => ConfirmDownloadResponseCompleted, userState);
        }

        /// <summary>
        /// Seven values, with customerCode before checkpointCode. Both are strings, so swapping
        /// them in the array would send each under the other's element name with no error raised
        /// here.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestCheckPoint", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestCheckPoint(string accountKey, string userName, string password, string device, string customerCode, string checkpointCode, string optionsXml)
        {
            return (string)Invoke("RequestCheckPoint", new object[] { accountKey, userName, password, device, customerCode, checkpointCode, optionsXml })[0];
        }

        public void RequestCheckPointAsync(string accountKey, string userName, string password, string device, string customerCode, string checkpointCode, string optionsXml, object userState = null)
        {
            Start("RequestCheckPoint", new object[] { accountKey, userName, password, device, customerCode, checkpointCode, optionsXml }, e => new RequestCheckPointCompletedEventArgs(e), () => RequestCheckPointCompleted, userState);
        }

        /// <summary>
        /// Unlike RequestCheckPoint, only the checkpoint code is sent, with no customer code.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestCheckPointOffSiteInfo", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestCheckPointOffSiteInfo(string accountKey, string userName, string password, string device, string checkpointCode, string optionsXml)
        {
            return (string)Invoke("RequestCheckPointOffSiteInfo", new object[] { accountKey, userName, password, device, checkpointCode, optionsXml })[0];
        }

        public void RequestCheckPointOffSiteInfoAsync(string accountKey, string userName, string password, string device, string checkpointCode, string optionsXml, object userState = null)
        {
            Start("RequestCheckPointOffSiteInfo", new object[] { accountKey, userName, password, device, checkpointCode, optionsXml }, e => new RequestCheckPointOffSiteInfoCompletedEventArgs(e), () => RequestCheckPointOffSiteInfoCompleted, userState);
        }

        /// <summary>
        /// Same parameter list as RequestCustomer and RequestCustomerOffSiteInfo; only the
        /// operation name decides which of the three is sent.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestCheckPointsOfCustomer", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestCheckPointsOfCustomer(string accountKey, string userName, string password, string device, string customerCode, string optionsXml)
        {
            return (string)Invoke("RequestCheckPointsOfCustomer", new object[] { accountKey, userName, password, device, customerCode, optionsXml })[0];
        }

        public void RequestCheckPointsOfCustomerAsync(string accountKey, string userName, string password, string device, string customerCode, string optionsXml, object userState = null)
        {
            Start("RequestCheckPointsOfCustomer", new object[] { accountKey, userName, password, device, customerCode, optionsXml }, e => new RequestCheckPointsOfCustomerCompletedEventArgs(e), () => RequestCheckPointsOfCustomerCompleted, userState);
        }

        /// <summary>
        /// configurationUse and groupFilter are separate string elements in that order; an empty
        /// string is sent as an empty element.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestConfiguration", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestConfiguration(string accountKey, string userName, string password, string device, string configurationUse, string groupFilter, string optionsXml)
        {
            return (string)Invoke("RequestConfiguration", new object[] { accountKey, userName, password, device, configurationUse, groupFilter, optionsXml })[0];
        }

        public void RequestConfigurationAsync(string accountKey, string userName, string password, string device, string configurationUse, string groupFilter, string optionsXml, object userState = null)
        {
            // The operation name here must match the event passed beside it, or the result of one
            // operation would be raised on another's event.
            Start("RequestConfiguration", new object[] { accountKey, userName, password, device, configurationUse, groupFilter, optionsXml }, e => new RequestConfigurationCompletedEventArgs(e), () => RequestConfigurationCompleted, userState);
        }

        /// <summary>
        /// customerCode is the only value added to the four shared ones.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestCustomer", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestCustomer(string accountKey, string userName, string password, string device, string customerCode, string optionsXml)
        {
            return (string)Invoke("RequestCustomer", new object[] { accountKey, userName, password, device, customerCode, optionsXml })[0];
        }

        public void RequestCustomerAsync(string accountKey, string userName, string password, string device, string customerCode, string optionsXml, object userState = null)
        {
            Start("RequestCustomer", new object[] { accountKey, userName, password, device, customerCode, optionsXml }, e => new RequestCustomerCompletedEventArgs(e), () => RequestCustomerCompleted, userState);
        }

        /// <summary>
        /// Shares its parameter list with RequestCustomer; keep the operation string exact, since
        /// the names differ only by their suffix.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestCustomerOffSiteInfo", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestCustomerOffSiteInfo(string accountKey, string userName, string password, string device, string customerCode, string optionsXml)
        {
            return (string)Invoke("RequestCustomerOffSiteInfo", new object[] { accountKey, userName, password, device, customerCode, optionsXml })[0];
        }

        public void RequestCustomerOffSiteInfoAsync(string accountKey, string userName, string password, string device, string customerCode, string optionsXml, object userState = null)
        {
            Start("RequestCustomerOffSiteInfo", new object[] { accountKey, userName, password, device, customerCode, optionsXml }, e => new RequestCustomerOffSiteInfoCompletedEventArgs(e), () => RequestCustomerOffSiteInfoCompleted, userState);
        }

        /// <summary>
        /// period is the only non-string parameter in the class. Being an int, it is always written
        /// as an xs:int element, 0 included, while the result is still read back as a string.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestHasWorkChanged", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestHasWorkChanged(string accountKey, string userName, string password, string device, int period, string optionsXml)
        {
            return (string)Invoke("RequestHasWorkChanged", new object[] { accountKey, userName, password, device, period, optionsXml })[0];
        }

        public void RequestHasWorkChangedAsync(string accountKey, string userName, string password, string device, int period, string optionsXml, object userState = null)
        {
            // The int is boxed into the object array, and Invoke serialises it by the declared int
            // type of the synchronous method's parameter.
            Start("RequestHasWorkChanged", new object[] { accountKey, userName, password, device, period, optionsXml }, e => new RequestHasWorkChangedCompletedEventArgs(e), () => RequestHasWorkChangedCompleted, userState);
        }

        /// <summary>
        /// Only the four shared values and optionsXml are sent, like RequestTasking and
        /// RequestUsers.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestNotifications", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestNotifications(string accountKey, string userName, string password, string device, string optionsXml)
        {
            return (string)Invoke("RequestNotifications", new object[] { accountKey, userName, password, device, optionsXml })[0];
        }

        public void RequestNotificationsAsync(string accountKey, string userName, string password, string device, string optionsXml, object userState = null)
        {
            Start("RequestNotifications", new object[] { accountKey, userName, password, device, optionsXml }, e => new RequestNotificationsCompletedEventArgs(e), () => RequestNotificationsCompleted, userState);
        }

        /// <summary>
        /// requestedLoginName is sent as its own element, separate from userName, which is sent
        /// too.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestUser(string accountKey, string userName, string password, string device, string requestedLoginName, string optionsXml)
        {
            return (string)Invoke("RequestUser", new object[] { accountKey, userName, password, device, requestedLoginName, optionsXml })[0];
        }

        public void RequestUserAsync(string accountKey, string userName, string password, string device, string requestedLoginName, string optionsXml, object userState = null)
        {
            Start("RequestUser", new object[] { accountKey, userName, password, device, requestedLoginName, optionsXml }, e => new RequestUserCompletedEventArgs(e), () => RequestUserCompleted, userState);
        }

        /// <summary>
        /// The names RequestUser and RequestUsers are one letter apart, and Invoke picks the
        /// operation by that string alone, so it must be copied exactly.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestUsers", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestUsers(string accountKey, string userName, string password, string device, string optionsXml)
        {
            return (string)Invoke("RequestUsers", new object[] { accountKey, userName, password, device, optionsXml })[0];
        }

        public void RequestUsersAsync(string accountKey, string userName, string password, string device, string optionsXml, object userState = null)
        {
            Start("RequestUsers", new object[] { accountKey, userName, password, device, optionsXml }, e => new RequestUsersCompletedEventArgs(e), () => RequestUsersCompleted, userState);
        }

        /// <summary>
        /// shiftItemXmlId is a string even though its name mentions an id; it is sent as text like
        /// the rest.
        /// </summary>
        [SoapDocumentMethod(Action + "ShiftEnd", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ShiftEnd(string accountKey, string userName, string password, string device, string shiftItemXmlId, string optionsXml)
        {
            return (string)Invoke("ShiftEnd", new object[] { accountKey, userName, password, device, shiftItemXmlId, optionsXml })[0];
        }

        public void ShiftEndAsync(string accountKey, string userName, string password, string device, string shiftItemXmlId, string optionsXml, object userState = null)
        {
            Start("ShiftEnd", new object[] { accountKey, userName, password, device, shiftItemXmlId, optionsXml }, e => new ShiftEndCompletedEventArgs(e), () => ShiftEndCompleted, userState);
        }

        /// <summary>
        /// taskingResponseXml is the fifth value; the same element name reappears in
        /// UnhandledErrorResponse.
        /// </summary>
        [SoapDocumentMethod(Action + "TaskingResponse", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string TaskingResponse(string accountKey, string userName, string password, string device, string taskingResponseXml, string optionsXml)
        {
            return (string)Invoke("TaskingResponse", new object[] { accountKey, userName, password, device, taskingResponseXml, optionsXml })[0];
        }

        public void TaskingResponseAsync(string accountKey, string userName, string password, string device, string taskingResponseXml, string optionsXml, object userState = null)
        {
            Start("TaskingResponse", new object[] { accountKey, userName, password, device, taskingResponseXml, optionsXml }, e => new TaskingResponseCompletedEventArgs(e), () => TaskingResponseCompleted, userState);
        }

        /// <summary>
        /// Seven values: taskingResponseXml and then errorResponseXml, both escaped text, before
        /// optionsXml.
        /// </summary>
        [SoapDocumentMethod(Action + "UnhandledErrorResponse", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string UnhandledErrorResponse(string accountKey, string userName, string password, string device, string taskingResponseXml, string errorResponseXml, string optionsXml)
        {
            return (string)Invoke("UnhandledErrorResponse", new object[] { accountKey, userName, password, device, taskingResponseXml, errorResponseXml, optionsXml })[0];
        }

        /// <summary>
        /// The async form takes the same seven values plus userState; the order in the array must
        /// match the synchronous signature above, not this one.
        /// </summary>
        public void UnhandledErrorResponseAsync(string accountKey, string userName, string password, string device, string taskingResponseXml, string errorResponseXml, string optionsXml, object userState = null)
        {
            Start("UnhandledErrorResponse", new object[] { accountKey, userName, password, device, taskingResponseXml, errorResponseXml, optionsXml }, e => new UnhandledErrorResponseCompletedEventArgs(e), () => UnhandledErrorResponseCompleted, userState);
        }

        /// <summary>
        /// Shares its parameter list with RequestSmartDocs; filterXml is the fifth value.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestWorkloadOptions", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestWorkloadOptions(string accountKey, string userName, string password, string device, string filterXml, string optionsXml)
        {
            return (string)Invoke("RequestWorkloadOptions", new object[] { accountKey, userName, password, device, filterXml, optionsXml })[0];
        }

        public void RequestWorkloadOptionsAsync(string accountKey, string userName, string password, string device, string filterXml, string optionsXml, object userState = null)
        {
            Start("RequestWorkloadOptions", new object[] { accountKey, userName, password, device, filterXml, optionsXml }, e => new RequestWorkloadOptionsCompletedEventArgs(e), () => RequestWorkloadOptionsCompleted, userState);
        }

        /// <summary>
        /// Only the operation string separates this from RequestWorkloadOptions, since the
        /// signatures are the same.
        /// </summary>
        [SoapDocumentMethod(Action + "RequestSmartDocs", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestSmartDocs(string accountKey, string userName, string password, string device, string filterXml, string optionsXml)
        {
            return (string)Invoke("RequestSmartDocs", new object[] { accountKey, userName, password, device, filterXml, optionsXml })[0];
        }

        public void RequestSmartDocsAsync(string accountKey, string userName, string password, string device, string filterXml, string optionsXml, object userState = null)
        {
            Start("RequestSmartDocs", new object[] { accountKey, userName, password, device, filterXml, optionsXml }, e => new RequestSmartDocsCompletedEventArgs(e), () => RequestSmartDocsCompleted, userState);
        }

        /// <summary>
        /// smartDocsReadReportXml is sent as escaped text in the fifth position.
        /// </summary>
        [SoapDocumentMethod(Action + "SmartDocsReadReport", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string SmartDocsReadReport(string accountKey, string userName, string password, string device, string smartDocsReadReportXml, string optionsXml)
        {
            return (string)Invoke("SmartDocsReadReport", new object[] { accountKey, userName, password, device, smartDocsReadReportXml, optionsXml })[0];
        }

        /// <summary>
        /// The last pair; like every other operation, it returns one string, read through
        /// SmartDocsReadReportCompletedEventArgs.Result.
        /// </summary>
        public void SmartDocsReadReportAsync(string accountKey, string userName, string password, string device, string smartDocsReadReportXml, string optionsXml, object userState = null)
        {
            Start("SmartDocsReadReport", new object[] { accountKey, userName, password, device, smartDocsReadReportXml, optionsXml }, e => new SmartDocsReadReportCompletedEventArgs(e), () => SmartDocsReadReportCompleted, userState);
        }
    }

    /// <summary>
    /// Outcome of one asynchronous operation. Reading Result rethrows the call's error, or throws
    /// InvalidOperationException when the call was cancelled.
    /// </summary>
    public abstract class SalsaCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Invoke's out values, with the operation's return value at index 0.
        /// </summary>
        private readonly object[] _results;

        /// <summary>
        /// Error, Cancelled and UserState go to the base so that RaiseExceptionIfNecessary and the
        /// UserState property work from them.
        /// </summary>
        protected SalsaCompletedEventArgs(InvokeCompletedEventArgs e) : base(e.Error, e.Cancelled, e.UserState)
        {
            _results = e.Results;
        }

        public string Result
        {
            get
            {
                // This must run before the index is read, since a failed or cancelled call has no
                // return value. It throws a TargetInvocationException whose InnerException is the
                // call's error, or an InvalidOperationException when cancelled. Error and
                // Cancelled can be read beforehand without throwing.
                RaiseExceptionIfNecessary();
                // An absent or nil result element gives null here rather than an exception.
                return (string)_results[0];
            }
        }
    }

    /// <summary>
    /// One args type per operation, each identical to the base, so every Completed event is typed
    /// by its operation. The constructors are internal, so only code in this assembly, such as the
    /// createArgs lambdas given to Start, can build them.
    /// </summary>
    public class PreAuthenticateCompletedEventArgs : SalsaCompletedEventArgs { internal PreAuthenticateCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class AuthenticateCompletedEventArgs : SalsaCompletedEventArgs { internal AuthenticateCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class CompatibilityCheckCompletedEventArgs : SalsaCompletedEventArgs { internal CompatibilityCheckCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestTaskingCompletedEventArgs : SalsaCompletedEventArgs { internal RequestTaskingCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestTaskTypesCompletedEventArgs : SalsaCompletedEventArgs { internal RequestTaskTypesCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class ConfirmDownloadResponseCompletedEventArgs : SalsaCompletedEventArgs { internal ConfirmDownloadResponseCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestCheckPointCompletedEventArgs : SalsaCompletedEventArgs { internal RequestCheckPointCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestCheckPointOffSiteInfoCompletedEventArgs : SalsaCompletedEventArgs { internal RequestCheckPointOffSiteInfoCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestCheckPointsOfCustomerCompletedEventArgs : SalsaCompletedEventArgs { internal RequestCheckPointsOfCustomerCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestConfigurationCompletedEventArgs : SalsaCompletedEventArgs { internal RequestConfigurationCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestCustomerCompletedEventArgs : SalsaCompletedEventArgs { internal RequestCustomerCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestCustomerOffSiteInfoCompletedEventArgs : SalsaCompletedEventArgs { internal RequestCustomerOffSiteInfoCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestHasWorkChangedCompletedEventArgs : SalsaCompletedEventArgs { internal RequestHasWorkChangedCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestNotificationsCompletedEventArgs : SalsaCompletedEventArgs { internal RequestNotificationsCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestUserCompletedEventArgs : SalsaCompletedEventArgs { internal RequestUserCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestUsersCompletedEventArgs : SalsaCompletedEventArgs { internal RequestUsersCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class ShiftEndCompletedEventArgs : SalsaCompletedEventArgs { internal ShiftEndCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class TaskingResponseCompletedEventArgs : SalsaCompletedEventArgs { internal TaskingResponseCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class UnhandledErrorResponseCompletedEventArgs : SalsaCompletedEventArgs { internal UnhandledErrorResponseCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestWorkloadOptionsCompletedEventArgs : SalsaCompletedEventArgs { internal RequestWorkloadOptionsCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class RequestSmartDocsCompletedEventArgs : SalsaCompletedEventArgs { internal RequestSmartDocsCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
    public class SmartDocsReadReportCompletedEventArgs : SalsaCompletedEventArgs { internal SmartDocsReadReportCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { } }
}
