namespace Quavilix.Sorbet.Model
{
    using System;

    /// <summary>
    /// An appropriate set of actions to be taken to the version of an app when the software detects a potential issue or similar via version number
    /// </summary>
    public enum AppAction
    {
        /// <summary>
        /// Software does not need to take any action, including return value for type
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Version of the software is acceptable with no further steps to be taken
        /// </summary>
        Acceptable = 1,

        /// <summary>
        /// Version of the software should be the subject of an update but is not required to function
        /// </summary>
        RecommendUpdate = 2,

        /// <summary>
        /// Version of the software requires an update and cannot function correctly without it
        /// </summary>
        RequireUpdate = 3
    }
}
