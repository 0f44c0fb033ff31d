// Stand-in for Xamarin.Forms.Maps' Android start-up call (Xamarin.FormsMaps.Init, which Quavilix.Sorbet.Shared.Droid's
// SharedMainActivity makes): the stand-in Map needs no map service, so there is nothing to set up.
namespace Xamarin
{
    public static class FormsMaps
    {
        public static void Init(object activity, object bundle)
        {
        }
    }
}
