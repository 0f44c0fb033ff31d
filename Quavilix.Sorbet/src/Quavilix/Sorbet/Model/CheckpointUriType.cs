namespace Quavilix.Sorbet.Model
{
    using System;

    /// <summary>
    /// Used to specify the type of the uri being linked to.
    /// </summary>
    public enum CheckpointUriType
    {
        /// <summary>
        /// NotSet is zero, so an unassigned uri type reads as NotSet rather than Uri, which is 1.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Uri.
        /// </summary>
        Uri = 1,

        /// <summary>
        /// Telephone call.
        /// </summary>
        Telephone = 2,

        /// <summary>
        /// SMS message.
        /// </summary>
        Sms = 3,

        /// <summary>
        /// Email message.
        /// </summary>
        Email = 4,
    }
}
