namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Possible outcomes of an NFC operation
    /// </summary>
    public enum NfcResultStatus
    {
        /// <summary>
        /// The tag was recognized/wiped successfully
        /// </summary>
        Success = 0,

        /// <summary>
        /// The tag was not recognized/wiped successfully
        /// </summary>
        Failure = 1,

        /// <summary>
        /// Attempt to write to a tag that is not writable
        /// </summary>
        ReadOnlyTagDiscovered = 2,

        /// <summary>
        /// Someone is attempting to write to the tag (without which is pointless)
        /// </summary>
        EmptyTagDiscovered = 3,

        /// <summary>
        /// Data was provided to erase (not used)
        /// </summary>
        NoDataToErase = 4,

        /// <summary>
        /// Too much data was provided to write
        /// </summary>
        DataExceedsTagCapacity = 5,

        /// <summary>
        /// A raw shell of a tag (i.e has no NDEF or similar applied) is in the field and unable to be written too
        /// </summary>
        UnformattedTagDiscovered = 6
    }
}
