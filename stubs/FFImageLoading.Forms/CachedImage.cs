// Stand-in for FFImageLoading's CachedImage: shows its Source like a Xamarin.Forms Image (the
// image cache of the real library is the platform loader's business, not the view's).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
