namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Organizational type of Privacy for <see cref="TaskTypeLocal"/>
    /// </summary>
    public enum TaskTypePrivacyLevel : short
    {
        /// <summary>
        /// No addional organization is warranted.  Task Type is to be handled as all
        /// other task types
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Information detailing this task type is to be grouped and presented
        /// independent and separate of other, typically <see cref="Normal"/> task types
        /// </summary>
        Confidential = 1
    }
}
