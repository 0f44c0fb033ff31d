/*
 * A Grid subclass with no members of its own, so it behaves exactly like Grid.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class PaddedGrid : Grid
    {
        public PaddedGrid()
        {
        }
    }
}
