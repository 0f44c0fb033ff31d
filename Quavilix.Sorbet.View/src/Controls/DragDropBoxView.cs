/*
 * BoxView subclass that adds no behaviour; its constructor is empty.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
	public class DragDropBoxView : BoxView
	{
		public DragDropBoxView()
		{
		}
	}
}
