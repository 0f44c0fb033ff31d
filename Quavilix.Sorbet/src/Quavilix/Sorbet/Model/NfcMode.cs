namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Operations that can be performed by the NFC plugin
    /// </summary>
    public enum NfcMode
    {
        /// <summary>
        /// Read from a tag (used when reading a pre-existing tag)
        /// </summary>
        Read = 0,

        /// <summary>
        /// Write to a tag (used when writing checkpoint codes etc)
        /// </summary>
        Write = 1,

        /// <summary>
        /// The mode in which the NFC should erase the tag (used on Android at least to remove default read effects)
        /// </summary>
        Erase = 2,
    }
}
