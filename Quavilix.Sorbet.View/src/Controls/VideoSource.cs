using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// Where a VideoPlayer's video comes from: a file (ResourceVideoSource) or an address
    /// (UriVideoSource).
    /// </summary>
    public abstract class VideoSource : BindableObject
    {
        public static VideoSource FromFile(string file)
        {
            return new ResourceVideoSource { Path = file };
        }
    }
}
