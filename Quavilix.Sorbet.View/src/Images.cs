/*
 * Exposes image names from the view-model's Images catalogue under view-layer names, so view code
 * can reach them through static members of one class. Most members are public static fields, whose
 * values are copied during type initialization. A few are read-only properties, which read the
 * view-model value again on every access. Two entries are looked up through GetImage by a string
 * key rather than by a direct member.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// Holds no instance state, since every member is static.
    /// </summary>
    public class Images
    {

        /// <summary>
        /// These fields are static but not readonly, so any code can reassign them, and later
        /// readers then see the new value instead of the catalogue's.
        /// </summary>
        public static string AccountKeyIcon = ViewModel.Images.Icon.AccountKey;
        public static string UsernameIcon = ViewModel.Images.Icon.Username;
        public static string PasswordIcon = ViewModel.Images.Icon.Password;

        /// <summary>
        /// Unlike the fields, this getter returns ViewModel.Images.Icon.Download each time it is
        /// read, so it follows any later change to that value.
        /// </summary>
        public static string DownloadIcon
        {
            get { return ViewModel.Images.Icon.Download; }
        }

        public static string PleaseWaitIcon
        {
            get { return ViewModel.Images.Icon.PleaseWait; }
        }

        public static string ScheduledIcon
        {
            get { return ViewModel.Images.Icon.Scheduled; }
        }

        /// <summary>
        /// Tab icons of the absences view: "icon_incomplete.png" and "icon_completedselected.png",
        /// named the way the catalogue names its icons.
        /// </summary>
        public static string IncompleteIcon = ViewModel.Images.GetImage<ViewModel.Images.Icon>("Incomplete");
        /// <summary>
        /// Uses the same string-keyed lookup as IncompleteIcon, so a key that no longer matches the
        /// catalogue is not caught at compile time.
        /// </summary>
        public static string CompletedIconSelected = ViewModel.Images.GetImage<ViewModel.Images.Icon>("CompletedSelected");

        /// <summary>
        /// Read from the Logo group rather than Icon.
        /// </summary>
        public static string TitleLogoImage = ViewModel.Images.Logo.Title;

        public static string ConfirmedIcon
        {
            get { return ViewModel.Images.Icon.Confirmed; }
        }
        public static string RunSheetIcon
        {
            get { return ViewModel.Images.Icon.RunSheet; }
        }

        public static string OfflineModeIcon = ViewModel.Images.Icon.OfflineMode;

        public static string PushRegistrationIdEmptyIcon = ViewModel.Images.Icon.PushRegistrationIdEmpty;

        public static string TasksIcon = ViewModel.Images.Icon.Tasks;

        public static string ManuallyCompleteShiftItemIcon = ViewModel.Images.Icon.ManuallyCompleteShiftItem;

        public static string CheckpointIcon = ViewModel.Images.Icon.Checkpoint;

        public static string ManualScanIcon = ViewModel.Images.Icon.ManualScan;

        public static string TagWriterIcon = ViewModel.Images.Icon.TagWriter;

        public static string WriteTagIcon = ViewModel.Images.Icon.WriteTag;

        public static string CustomerCodeIcon = ViewModel.Images.Icon.CustomerCode;

        public static string CheckpointCodeIcon = ViewModel.Images.Icon.CheckpointCode;

        /// <summary>
        /// Reads Icon.Tasks, so it holds the same value as TasksIcon unless one of the two fields
        /// is reassigned.
        /// </summary>
        public static string WorkloadOptionsIcon = ViewModel.Images.Icon.Tasks;

        public static string SmartDocsIcon = ViewModel.Images.Icon.SmartDocs;

        public static string SmartFormsIcon = ViewModel.Images.Icon.SmartForms;

        public static string ClearIcon = ViewModel.Images.Icon.Clear;

        public static string DOLEntryListIcon = ViewModel.Images.Icon.DOLEntryList;

        public static string DOLEntryIcon = ViewModel.Images.Icon.DOLEntry;

        public static string LocationServicesIcon = ViewModel.Images.Icon.LocationServices;

        public static string PowerSavingIcon = ViewModel.Images.Icon.PowerSaving;

        public static string SavingIcon = ViewModel.Images.Icon.Saving;

        public static string BusyIcon = ViewModel.Images.Icon.Busy;

        public static string InfoIcon
        {
            get { return ViewModel.Images.Icon.Info; }
        }
        public static string CommentsIcon
        {
            get { return ViewModel.Images.Icon.Comments; }
        }
        public static string MapIcon
        {
            get { return ViewModel.Images.Icon.Map; }
        }
        public static string UpIcon = ViewModel.Images.Icon.Up;
        public static string DownIcon = ViewModel.Images.Icon.Down;
        public static string EstimotePermissionDenied = ViewModel.Images.Icon.EstimotePermissionDenied;
        public static string PlusIcon = ViewModel.Images.Icon.Plus;

        /// <summary>
        /// These four come from the CommandImage group. SmartForms and SmartDocs therefore each
        /// have both an icon member and a command-image member, and the two can hold different
        /// values.
        /// </summary>
        public static string CustomVisualElementCommandImage = ViewModel.Images.CommandImage.CustomVisualElement;
        public static string CreateCheckpointTagCommandImage = ViewModel.Images.CommandImage.CreateCheckpointTag;
        public static string SmartFormsCommandImage = ViewModel.Images.CommandImage.SmartForms;
        public static string SmartDocsCommandImage = ViewModel.Images.CommandImage.SmartDocs;

        public static string RevealIcon = ViewModel.Images.Icon.Reveal;

        public static string ConcealIcon = ViewModel.Images.Icon.Conceal;

        /// <summary>
        /// Like the other fields, this one gets its value during type initialization, before the
        /// class is first used.
        /// </summary>
        public static string AlarmInstructionIcon = ViewModel.Images.Icon.AlarmInstruction;
    }
}
