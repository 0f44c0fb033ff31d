using System;

namespace Quavilix.Sorbet.View.Interfaces
{
    /// <summary>
    /// A page that builds its toolbar items itself and tells listeners once they exist.
    /// </summary>
    public interface IToolbarPopulator
    {
        event Action ToolbarPopulated;

        void RaiseToolbarPopulated();
    }
}
