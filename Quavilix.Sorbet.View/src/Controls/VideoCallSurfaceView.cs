/*
 * A View subclass with nothing but an empty constructor.
 */
using Xamarin.Forms;
namespace Quavilix.Sorbet.View.Controls
{
    public class VideoCallSurfaceView : Xamarin.Forms.View
    {
        public VideoCallSurfaceView()
        {
        }
    }
}
