/*
 * Enumerates two job activity kinds; Standard is zero and therefore the default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum RunSheetJobActivityType
    {
        Standard = 0,
        AlarmInstruction = 1
    }
}
