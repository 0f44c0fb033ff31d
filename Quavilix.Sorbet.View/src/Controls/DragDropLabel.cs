/*
 * Label subclass with no added members, so it behaves like a plain Label.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
	// =========================================================================
	// ******* 'DragDropLabel', derives from a Label   *******
	// =========================================================================
	public class DragDropLabel : Label
	{
		/// <summary>
		/// Empty body; any setup comes from the Label base constructor.
		/// </summary>
		public DragDropLabel()
		{
		}
	}
}
