/*
 * SorbetListView subclass that declares nothing beyond an empty constructor.
 */
namespace Quavilix.Sorbet.View.Controls
{
	// =========================================================================
	// ******* 'DragDropListView', derives from a SorbetListView   *******
	// =========================================================================
	public class DragDropListView : SorbetListView
	{
		/// <summary>
		/// Empty body; any setup happens in the SorbetListView base constructor.
		/// </summary>
		public DragDropListView()
		{
		}
	}
}
