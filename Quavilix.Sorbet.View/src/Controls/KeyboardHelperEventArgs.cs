/*
 * Event arguments carrying a visibility flag and a float height, both readonly fields fixed once
 * by the constructor.
 */
using System;
using Xamarin.Forms;
using static Xamarin.Forms.Application;

namespace Quavilix.Sorbet.View.Controls
{
    public class KeyboardHelperEventArgs : EventArgs
    {
        public readonly bool Visible;
        public readonly float Height;
        public KeyboardHelperEventArgs(bool visible, float height)
        {
            Visible = visible;
            Height = height;
        }
    }

}
