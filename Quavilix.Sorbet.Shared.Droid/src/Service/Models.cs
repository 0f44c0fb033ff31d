/*
 * Holds a public string constant naming one device model.
 */
namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class Models
    {
        public const string TC57 = "TC57";
    }
}
