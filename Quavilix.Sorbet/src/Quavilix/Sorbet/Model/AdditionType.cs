namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Displays the type of a directive to be parsed into the interpreter.
    /// </summary>
    public enum AdditionType
    {
        /// <summary>
        /// NotSet is zero, the value of a directive that was never typed.
        /// </summary>
        NotSet = 0,
        VisualElementBind = 1,
        ValuePair = 2,
        NavigationChoice = 3
    }
}
