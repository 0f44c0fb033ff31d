/*
 * Defines combinable reminder flags, each a separate bit. The named combinations join one timing
 * bit (Due, Late or VeryLate) with one event bit (check call, shift start or shift end).
 */
using System;

namespace Quavilix.Sorbet.Model
{
    [Flags]
    public enum ShiftItemReminderOption
    {
        None = 0,
        Due = 1,
        Late = 2,
        VeryLate = 4,
        CheckCall = 8,
        ShiftStart = 16,
        ShiftEnd = 32,

        /// <summary>
        /// For example, LateCheckCall is 2 | 8, which gives 10.
        /// </summary>
        DueCheckCall = Due | CheckCall,
        LateCheckCall = Late | CheckCall,
        VeryLateCheckCall = VeryLate | CheckCall,

        DueShiftStart = Due | ShiftStart,
        LateShiftStart = Late | ShiftStart,
        VeryLateShiftStart = VeryLate | ShiftStart,

        DueShiftEnd = Due | ShiftEnd,
        LateShiftEnd = Late | ShiftEnd,
        VeryLateShiftEnd = VeryLate | ShiftEnd
    }
}
