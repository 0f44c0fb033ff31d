/*
 * A plain Switch subtype that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class LogonSwitch : Switch
    {
        public LogonSwitch() : base()
        {
        }
    }
}
