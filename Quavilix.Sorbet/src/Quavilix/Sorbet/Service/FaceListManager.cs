namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Face list settings. LiveCamHelper.Init sets the user data that marks this workspace's face
    /// lists, as it does for the person groups (ImageAnalyzer.PeopleGroupsUserDataFilter).
    /// </summary>
    public static class FaceListManager
    {
        public static string FaceListsUserDataFilter { get; set; }
    }
}
