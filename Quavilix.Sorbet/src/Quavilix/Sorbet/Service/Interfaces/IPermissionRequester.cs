/*
 * Requests location, camera and storage permissions asynchronously, each returning a bool. There
 * is a settable Action for each permission for follow-up work.
 */
using System;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IPermissionRequester
    {
        Task<bool> RequestLocationPermission();

        Task<bool> RequestCameraPermission();

        Task<bool> RequestStoragePermission();

        Action PostRequestLocationPermissionAction { get; set; }

        Action PostRequestCameraPermissionAction { get; set; }

        Action PostRequestStoragePermissionAction { get; set; }
    }
}
