// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Common.DataSync namespace: Quavilix.Sorbet.View only
// imports it (DarkThemeIssueView) and uses nothing from it, so this holds no members.
namespace Telerik.XamarinForms.Common.DataSync
{
    internal static class DataSyncNamespace
    {
    }
}
