/*
 * Enumerates push notification kinds with explicit values one to eight, so reordering members
 * keeps their numbers; zero is NotSet.
 */
namespace Quavilix.Sorbet.Model
{
    public enum PushNotificationType
    {
        NotSet = 0,
        RosterChange = 1,
        ShiftItem = 2,
        WorkChange = 3,
        AbsenceApproval = 4,
        AbsenceRejection = 5,
        RunSheetChange = 6,
        VideoCallRequest = 7,
        Message = 8
    }
}
