/*
 * Requests Android runtime permissions through the Activity property and reports each outcome as a
 * Task<bool>. Every public Request method replaces the shared PermissionTaskCompletionSource. It
 * then either completes that source with true right away, or shows the system dialog under its own
 * request code. Completion is immediate below API 23 or when the first listed permission is
 * already granted. The Activity must route its permission result into OnRequestPermissionsResult.
 * That method completes whichever completion source is current, then runs the Post action matched
 * to the request code.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class SorbetPermissionRequester : IExtendedPermissionRequester, IPermissionRequester
    {
        /// <summary>
        /// Distinct codes let OnRequestPermissionsResult tell which request a result belongs to;
        /// they must stay unique, and any new code needs its own case in that switch.
        /// </summary>
        private const int LocationRequestCode = 100;
        private const int CameraRequestCode = 200;
        private const int StorageRequestCode = 300;
        private const int ReadContactsRequestCode = 400;
        private const int CallPhoneRequestCode = 500;
        private const int ReadPhoneStateRequestCode = 600;
        private const int WriteContactsRequestCode = 700;
        private const int RecordAudioRequestCode = 800;
        private const int ModifyAudioSettingsRequestCode = 900;
        private const int InternetRequestCode = 1000;
        private const int AccessNetworkStateRequestCode = 1100;

        /// <summary>
        /// Process-wide instance, so the Activity set here and the pending completion source are
        /// shared by every caller that uses Current.
        /// </summary>
        public static SorbetPermissionRequester Current { get; } = new SorbetPermissionRequester();

        /// <summary>
        /// Must be set before any request on API 23 or above, because CheckSelfPermission and
        /// RequestPermissions are called on it.
        /// </summary>
        public Activity Activity { get; set; }

        public Task<bool> RequestLocationPermission()
        {
            // Overwrites any earlier source, so a result arriving later completes only this newest
            // task.
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                // Repeats the API 23 test of PermissionRequired. Only AccessCoarseLocation, listed
                // first, decides whether the dialog is skipped.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    // Dynamic permission are only required for targetSdkVersion 23 or higher
                    return RequestPermission(PermissionTaskCompletionSource, LocationRequestCode, Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation);
                }
            }

            // Below API 23 permissions are granted from the manifest at install time, so the task
            // completes as granted.
            PermissionTaskCompletionSource.TrySetResult(true);

            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestCameraPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                // Request permission for camera
                return RequestPermission(PermissionTaskCompletionSource, CameraRequestCode, Manifest.Permission.Camera);
            }

            PermissionTaskCompletionSource.TrySetResult(true);

            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestStoragePermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            // Only WriteExternalStorage, listed first, decides whether the dialog is skipped;
            // ReadExternalStorage is shown in the dialog only when that first check fails.
            if (PermissionRequired)
            {
                // Request permission for video capabilities using device storage
                return RequestPermission(PermissionTaskCompletionSource, StorageRequestCode, Manifest.Permission.WriteExternalStorage, Manifest.Permission.ReadExternalStorage);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestReadContactsPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, ReadContactsRequestCode, Manifest.Permission.ReadContacts);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestCallPhonePermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                // When the dialog is shown, the task completes later in
                // OnRequestPermissionsResult, and PostRequestCallPhonePermissionAction runs right
                // after.
                return RequestPermission(PermissionTaskCompletionSource, CallPhoneRequestCode, Manifest.Permission.CallPhone);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestReadPhoneStatePermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, ReadPhoneStateRequestCode, Manifest.Permission.ReadPhoneState);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestWriteContactsPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, WriteContactsRequestCode, Manifest.Permission.WriteContacts);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestRecordAudioPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, RecordAudioRequestCode, Manifest.Permission.RecordAudio);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestModifyAudioSettingsPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, ModifyAudioSettingsRequestCode, Manifest.Permission.ModifyAudioSettings);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestInternetPermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                // Takes the same path as the other requests: if the permission is already held,
                // RequestPermission returns a completed true task and no dialog or Post action
                // follows.
                return RequestPermission(PermissionTaskCompletionSource, InternetRequestCode, Manifest.Permission.Internet);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }

        public Task<bool> RequestAccessNetworkStatePermission()
        {
            PermissionTaskCompletionSource = new TaskCompletionSource<bool>();

            if (PermissionRequired)
            {
                return RequestPermission(PermissionTaskCompletionSource, AccessNetworkStateRequestCode, Manifest.Permission.AccessNetworkState);
            }

            PermissionTaskCompletionSource.TrySetResult(true);
            return PermissionTaskCompletionSource.Task;
        }
        
        /// <summary>
        /// Optional callbacks run after the matching result arrives and the task is completed. They
        /// do not run when a request completes immediately without a dialog.
        /// </summary>
        public Action PostRequestLocationPermissionAction { get; set; }
        public Action PostRequestCameraPermissionAction { get; set; }
        public Action PostRequestStoragePermissionAction { get; set; }
        public Action PostRequestReadContactsPermissionAction { get; set; }
        public Action PostRequestCallPhonePermissionAction { get; set; }
        public Action PostRequestReadPhoneStatePermissionAction { get; set; }
        public Action PostRequestWriteContactsPermissionAction { get; set; }
        public Action PostRequestRecordAudioPermissionAction { get; set; }
        public Action PostRequestModifyAudioSettingsPermissionAction { get; set; }
        public Action PostRequestInternetPermissionAction { get; set; }
        public Action PostRequestAccessNetworkStatePermissionAction { get; set; }

        private Task<bool> RequestPermission(TaskCompletionSource<bool> taskCompletionSource, int requestCode, params string[] permissions)
        {
            // Only the first name is checked, so a two-permission request skips the dialog when
            // that first one is held, whatever the state of the second.
            var permission = permissions[0];

            if (Activity.CheckSelfPermission(permission) == Permission.Granted)
            {
                taskCompletionSource.TrySetResult(true);
                return taskCompletionSource.Task;
            }

            // Shows the dialog for all listed names; the task stays pending until
            // OnRequestPermissionsResult is called.
            Activity.RequestPermissions(permissions, requestCode);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Reads only the first grant result: { Granted, Denied } gives true, { Denied, Granted }
        /// gives false, and an empty array gives false.
        /// </summary>
        private bool PermissionGranted(Permission[] grantResults)
        {
            var permissionGranted = false;
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                permissionGranted = true;
            }

            return permissionGranted;
        }

        public bool PermissionRequired
        {
            // Compares raw API levels, with BuildVersionCodes.M being API 23.
            get { return (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M; }
        }

        /// <summary>
        /// Public, settable and shared by all request methods; each request replaces it.
        /// </summary>
        public TaskCompletionSource<bool> PermissionTaskCompletionSource { get; set; }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Completes the current source no matter which code arrived. TrySetResult leaves an
            // already completed source unchanged, so a result has no effect on a task that
            // finished immediately.
            PermissionTaskCompletionSource.TrySetResult(PermissionGranted(grantResults));

            // Dispatches on the code alone; the permissions array is not inspected.
            switch (requestCode)
            {
                case LocationRequestCode:
                    PostRequestLocationPermissionAction?.Invoke();
                    break;
                case CameraRequestCode:
                    PostRequestCameraPermissionAction?.Invoke();
                    break;
                case StorageRequestCode:
                    PostRequestStoragePermissionAction?.Invoke();
                    break;
                case ReadContactsRequestCode:
                    PostRequestReadContactsPermissionAction?.Invoke();
                    break;
                case CallPhoneRequestCode:
                    PostRequestCallPhonePermissionAction?.Invoke();
                    break;
                case ReadPhoneStateRequestCode:
                    PostRequestReadPhoneStatePermissionAction?.Invoke();
                    break;
                case WriteContactsRequestCode:
                    PostRequestWriteContactsPermissionAction?.Invoke();
                    break;
                case RecordAudioRequestCode:
                    PostRequestRecordAudioPermissionAction?.Invoke();
                    break;
                case ModifyAudioSettingsRequestCode:
                    PostRequestModifyAudioSettingsPermissionAction?.Invoke();
                    break;
                case InternetRequestCode:
                    PostRequestInternetPermissionAction?.Invoke();
                    break;
                case AccessNetworkStateRequestCode:
                    PostRequestAccessNetworkStatePermissionAction?.Invoke();
                    break;
                // An unknown code still completes the task but runs no action.
                default:
                    break;
            }
        }
    }
}
