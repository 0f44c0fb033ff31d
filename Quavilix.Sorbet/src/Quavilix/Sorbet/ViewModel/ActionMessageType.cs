/*
 * Names the actions sent as messages, from lifecycle events such as OnResume and OnSleep to
 * Refresh, Upload and Download; NotSet is the zero default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum ActionMessageType
    {
        NotSet,
        Refresh,
        Reset,
        Upload,
        SaveState,
        Back,
        Preload,
        OnResume,
        OnSleep,
        PostLogon,
        OnAppearing,
        PostPermissionRequest,
        Download,
        OnStart,
        OnDisappearing,
        OnWindowFocusChanged
    }
}
