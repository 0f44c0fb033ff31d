namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Adds no fields; the type alone marks a check call.
    /// </summary>
    public class CheckCallShiftItem : ShiftItem
    {
    }
}
