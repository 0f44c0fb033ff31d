namespace Quavilix.Sorbet.MangoModel {
    /// <summary>
    /// Identifiers where a particular <see cref="Roster"/> or <see cref="ShiftPattern"/> originated.
    /// </summary>
    public enum OriginType
    {
        /// <summary>
        /// When the origin type is not specified.
        /// </summary>
        Manual = 1,

        /// <summary>
        /// When a roster is created as a result of designer.
        /// </summary>
        Designer = 2,

        /// <summary>
        /// When a roster is created as a result of template.
        /// </summary>
        Template = 3,

        /// <summary>
        /// When a roster is created as a result of a job or run sheet check in response.
        /// </summary>
        RunSheet = 4
    }
}
