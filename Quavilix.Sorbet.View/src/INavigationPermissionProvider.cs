using System.Threading.Tasks;

namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// A platform's request for the permissions navigation needs; App asks for it at start-up
    /// when the platform passes one.
    /// </summary>
    public interface INavigationPermissionProvider
    {
        Task RequestAccess();
    }
}
