// Stands in for Plugin.CurrentActivity: the application context, for code that has no activity.
namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public interface ICurrentActivity
    {
        Android.Content.Context AppContext { get; }
    }

    internal sealed class CurrentActivityImplementation : ICurrentActivity
    {
        public Android.Content.Context AppContext => Android.App.Application.Context;
    }
}
