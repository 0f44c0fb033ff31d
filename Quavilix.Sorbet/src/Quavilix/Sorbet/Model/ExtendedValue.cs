/*
 * Plain pair of a value string and the prompt text that goes with it.
 */
namespace Quavilix.Sorbet.Model
{
    public class ExtendedValue
    {
        public string Value { get; set; }
        public string Prompt { get; set; }
    }
}
