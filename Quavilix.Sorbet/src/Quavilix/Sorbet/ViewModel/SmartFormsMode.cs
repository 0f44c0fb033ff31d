/*
 * Selects either the Standard or the Designer form mode; Standard is the default value.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum SmartFormsMode
    {
        Standard,
        Designer
    }
}
