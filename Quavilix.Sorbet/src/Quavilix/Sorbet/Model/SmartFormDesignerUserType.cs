/*
 * Enumerates two designer user levels, with Basic at zero as the default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum SmartFormDesignerUserType
    {
        Basic = 0,
        Advanced = 1
    }
}
