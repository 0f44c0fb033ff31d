namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Flags a checkpoints' associated checkpoint type not to show it's alias and/or Prompt
    /// when giving description during user scanning.
    /// </summary>
    public enum ReportTextType
    {
        /// <summary>
        /// Show checkpoint type's title and prompt.
        /// </summary>
        Title = 0,

        /// <summary>
        /// Show only checkpoint type's prompt.
        /// </summary>
        Prompt = 1,

        /// <summary>
        /// Show both checkpoint type's title and prompt.
        /// </summary>
        Both = 2,

        /// <summary>
        /// Show neither the checkpoint type's title nor prompt.
        /// </summary>
        Neither = 3
    }
}
