/*
 * Holds the save-progress token text as a compile-time constant.
 */
namespace Quavilix.Sorbet.Model
{
    public class Tokens
    {
        public const string SavingProcess = "SAVINGPROGRESS";
    }
}
