/*
 * Review value pair kinds: Image, or NotSet by default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum ReviewValuePairType
    {
        NotSet,
        Image
    }
}
