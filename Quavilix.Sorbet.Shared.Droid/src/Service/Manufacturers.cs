/*
 * Groups public string constants naming device manufacturers under one class.
 */
namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class Manufacturers
    {
        public const string ZEBRATECHNOLOGIES = "ZEBRA TECHNOLOGIES";
        public const string SAMSUNG = "SAMSUNG";
    }
}
