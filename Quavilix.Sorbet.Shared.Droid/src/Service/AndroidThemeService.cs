using System;
using Android.Content.Res;
using Plugin.CurrentActivity;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using static Android.OS.Build;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class AndroidThemeService : IThemeService
    {
        public Theme GetTheme()
        {
            try
            {
                // Devices below API level 8 skip the night-mode check and always get Theme.Light.
                if ((int)VERSION.SdkInt >= 8)
                {
                    var uiMode = CrossCurrentActivity.Current.AppContext.Resources.Configuration.UiMode &
                                 UiMode.NightMask;

                    switch (uiMode)
                    {
                        case UiMode.NightNo:
                            return Theme.Light;
                        case UiMode.NightYes:
                            return Theme.Dark;
                        default:
                            // Any other night value, such as undefined, throws here and is caught
                            // below, so it ends as Theme.Light.
                            throw new NotSupportedException($"UiMode {uiMode} not supported");
                    }
                }

                return Theme.Light;
            }
            catch (Exception ex)
            {
                ex.Tag("GetTheme");
            }

            // Reached only after an exception, so failures never reach the caller.
            return Theme.Light;
        }
    }
}
