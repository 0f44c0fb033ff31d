/*
 * Extends IPermissionRequester with one asynchronous request per permission. Each request returns
 * a bool and is paired with a settable Action.
 */
using System;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IExtendedPermissionRequester : IPermissionRequester
    {
        /// <summary>
        /// Each Post...Action is a settable callback named after the request method below it, and
        /// assigning one replaces any earlier callback.
        /// </summary>
        Action PostRequestReadContactsPermissionAction { get; set; }

        Task<bool> RequestReadContactsPermission();

        Action PostRequestCallPhonePermissionAction { get; set; }

        Task<bool> RequestCallPhonePermission();

        Action PostRequestReadPhoneStatePermissionAction { get; set; }

        Task<bool> RequestReadPhoneStatePermission();

        Action PostRequestWriteContactsPermissionAction { get; set; }

        Task<bool> RequestWriteContactsPermission();

        Action PostRequestRecordAudioPermissionAction { get; set; }

        Task<bool> RequestRecordAudioPermission();

        Action PostRequestModifyAudioSettingsPermissionAction { get; set; }

        Task<bool> RequestModifyAudioSettingsPermission();

        Action PostRequestInternetPermissionAction { get; set; }

        Task<bool> RequestInternetPermission();

        Action PostRequestAccessNetworkStatePermissionAction { get; set; }

        Task<bool> RequestAccessNetworkStatePermission();
    }
}
