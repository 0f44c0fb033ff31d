namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// The view drawn over the camera preview, on which the face trackers mark the faces found.
    /// </summary>
    public class GraphicOverlay : Android.Views.View
    {
    }
}
