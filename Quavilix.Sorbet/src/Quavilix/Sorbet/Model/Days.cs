namespace Quavilix.Sorbet.Model
{
    using System;

    /// <summary>
    /// Defines designations for used in patterns
    /// </summary>
    [Flags]
    public enum Days
    {
        /// <summary>
        /// No days designated.
        /// </summary>
        None = 0,

        /// <summary>
        /// Monday.
        /// </summary>
        Monday = 1 << 0,

        /// <summary>
        /// Tuesday.
        /// </summary>
        Tuesday = 1 << 1,

        /// <summary>
        /// Wednesday.
        /// </summary>
        Wednesday = 1 << 2,

        /// <summary>
        /// Thursday.
        /// </summary>
        Thursday = 1 << 3,

        /// <summary>
        /// Friday.
        /// </summary>
        Friday = 1 << 4,

        /// <summary>
        /// Saturday.
        /// </summary>
        Saturday = 1 << 5,

        /// <summary>
        /// Sunday.
        /// </summary>
        Sunday = 1 << 6,

        /// <summary>
        /// Weekdays.
        /// </summary>
        Weekdays = 1 << 7,

        /// <summary>
        /// Weekends.
        /// </summary>
        Weekends = 1 << 8
    }
}
