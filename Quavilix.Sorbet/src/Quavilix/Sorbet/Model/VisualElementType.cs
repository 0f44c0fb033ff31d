/*
 * Enumerates form element kinds with explicit values, from NotSet at zero through VideoCapture at
 * eleven, so stored numbers keep their meaning if members are reordered.
 */
using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    public enum VisualElementType
    {
        NotSet = 0,
        CheckBox = 1,
        TextBox = 2,
        List = 3,
        Signature = 4,
        ImageCapture = 5,
        ImageDraw = 6,
        NonVisualElement = 7,
        DateTime = 8,
        Label = 9,
        Map = 10,
        VideoCapture = 11
    }
}
