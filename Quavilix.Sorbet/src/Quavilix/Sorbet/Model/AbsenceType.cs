/*
 * Absence categories, each a distinct bit: Holiday 1, Sickness 2, up to LongTermSickness 64; None
 * is 0.
 */
namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Absence type.
    /// </summary>
    public enum AbsenceType
    {
        None = 0,
        Holiday = 1 << 0,
        Sickness = 1 << 1,
        AWOL = 1 << 2,
        Suspended = 1 << 3,
        UnpaidLeave = 1 << 4,
        Other = 1 << 5,
        LongTermSickness = 1 << 6
    }
}
