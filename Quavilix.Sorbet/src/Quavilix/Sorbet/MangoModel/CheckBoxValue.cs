namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A neutralized over arching enum to indicate the possible states for a checkbox with a <see cref="Mango.Domain.Xml.CheckBoxStyle"/> of PassFailNotApplicable.
    /// </summary>
    public enum CheckBoxValue
    {
        /// <summary>
        /// The value has not yet been provided by the end user.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// The value indicates true or used to determine the style of check described in the CheckBoxStyle of the VisualElementCheckBox.
        /// </summary>
        True = 1,

        /// <summary>
        /// The value indicates false or used to determine the style of the check described in the CheckBoxStyle of the VisualElementCheckBox.
        /// </summary>
        False = 2,

        /// <summary>
        /// Is used when the <see cref="Mango.Domain.Xml.CheckBoxStyle.PassFailNotApplicable"/> to indciate the that the requested subject should be treated as NA.
        /// </summary>
        NotApplicable = 3,
    }
}
