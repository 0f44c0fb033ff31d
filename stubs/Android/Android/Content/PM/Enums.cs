// Stands in for Mono.Android's Android.Content.PM enums: screen orientation and configuration
// changes (activity attribute values) and permission grant results.
using System;

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        UserPortrait = 12
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
