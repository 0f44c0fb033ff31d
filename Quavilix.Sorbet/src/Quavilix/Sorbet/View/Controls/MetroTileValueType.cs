/*
 * Lists the kinds of value a tile shows; NotSet comes first, so it is the default value.
 */
namespace Quavilix.Sorbet.View.Controls
{
    public enum MetroTileValueType
    {
        NotSet,
        Text,
        Image,
        Chart,
        CountDown
    }
}
