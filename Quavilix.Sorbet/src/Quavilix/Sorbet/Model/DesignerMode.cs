namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The modes a designer object works in.
    /// </summary>
    public enum DesignerMode
    {
        /// <summary>
        /// This mode is used when an error occurs and a fall back to an unset mode is instigated.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Operate the designer item in the base mode.
        /// </summary>
        Base = 1,

        /// <summary>
        /// Operates in add mode. This is used in customized job designer cases where  changes need to be made against a set of base configurations and a controller needs to be aware of this.
        /// </summary>
        Add = 2
    }
}
