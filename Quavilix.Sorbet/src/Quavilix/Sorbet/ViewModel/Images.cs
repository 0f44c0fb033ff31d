/*
 * Builds image file names from the class and member they are requested for, and caches them in
 * static string fields grouped by kind of image. GetImage combines the lower-cased name of the
 * generic type argument with the caller's member name, which the compiler fills in through
 * CallerMemberName, and an optional suffix. Each nested class calls GetImage with its own type, so
 * its fields resolve to names such as "icon_…png", "commandimage_…png" or "tile_…png". Most values
 * are computed once, when the nested class's static fields are initialized. The RosterType entries
 * are methods instead, and compute the name on every call so a suffix can be passed in.
 */
using Quavilix.Sorbet.Service;
using System;
using System.Runtime.CompilerServices;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Container for the nested name groups. It keeps no state of its own.
    /// </summary>
    public class Images
    {
        #region GetImage
        /// <summary>
        /// When GetImage is called from a field initializer or a method without propertyName,
        /// CallerMemberName supplies that field or method name. A nested type's Name holds only its
        /// own name without the outer class, so Images.Icon contributes "icon".
        /// </summary>
        public static string GetImage<T>([CallerMemberName] string propertyName = null, string suffix = null)
        {
            var type = typeof(T);
            string imageName;

            // propertyName is null only when a caller explicitly passes null, because
            // CallerMemberName otherwise always provides a value.
            if(propertyName != null)
            {
                if(string.IsNullOrEmpty(suffix))
                {
                    // Example: GetImage<Icon> from the field AccountKey yields
                    // "icon_accountkey.png". The same call from CommandImage.Logon with T =
                    // CommandImage yields "commandimage_logon.png".
                    imageName = string.Format("{0}_{1}.png", type.Name.ToLower(), propertyName.ToLower());
                }
                else
                {
                    // Every "#" is removed from the suffix before it is lower-cased. A suffix of
                    // "#Ab" on CommandImage.ColorToggle gives "commandimage_colortoggle_ab.png". A
                    // null or empty suffix takes the branch above instead.
                    imageName = string.Format("{0}_{1}_{2}.png", type.Name.ToLower(), propertyName.ToLower(), suffix.Replace("#", string.Empty).ToLower());
                }
            }
            else
            {
                // This fixed name keeps its capital letter, unlike every generated name, which is
                // fully lower-cased.
                imageName = "Icon.png";
            }

            return imageName;
        }
        #endregion

        #region Icon
        /// <summary>
        /// Each field name becomes part of its image name. Renaming a field therefore changes which
        /// file it refers to.
        /// </summary>
        public class Icon
        {
            /// <summary>
            /// The field name, not the value, drives the result: AccountKey gives
            /// "icon_accountkey.png" and DOLEntryList gives "icon_dolentrylist.png".
            /// </summary>
            public static string AccountKey = GetImage<Icon>();
            public static string Username = GetImage<Icon>();
            public static string Password = GetImage<Icon>();
            public static string WorkloadOptions = GetImage<Icon>();
            public static string Tasks = GetImage<Icon>();
            public static string ManuallyCompleteShiftItem = GetImage<Icon>();
            public static string Checkpoint = GetImage<Icon>();
            public static string OfflineMode = GetImage<Icon>();
            public static string PushRegistrationIdEmpty = GetImage<Icon>();
            public static string SmartForms = GetImage<Icon>();
            public static string Clear = GetImage<Icon>();
            public static string Saving = GetImage<Icon>();
            public static string Busy = GetImage<Icon>();
            public static string Up = GetImage<Icon>();
            public static string Down = GetImage<Icon>();
            public static string ManualScan = GetImage<Icon>();
            public static string TagWriter = GetImage<Icon>();
            public static string WriteTag = GetImage<Icon>();
            public static string CustomerCode = GetImage<Icon>();
            public static string CheckpointCode = GetImage<Icon>();
            public static string SmartDocs = GetImage<Icon>();
            public static string DOLEntryList = GetImage<Icon>();
            public static string DOLEntry = GetImage<Icon>();
            public static string LocationServices = GetImage<Icon>();
            public static string PowerSaving = GetImage<Icon>();
            public static string EstimotePermissionDenied = GetImage<Icon>();
            public static string Download = GetImage<Icon>();
            public static string PleaseWait = GetImage<Icon>();
            public static string Scheduled = GetImage<Icon>();
            public static string Confirmed = GetImage<Icon>();
            /// <summary>
            /// AppThemeColorService.Color is read once, when Icon's static fields are initialized.
            /// Plus keeps that name even if the colour changes later.
            /// </summary>
            public static string Plus = GetImage<Icon>(suffix: AppThemeColorService.Color);
            public static string Reveal = GetImage<Icon>();
            public static string Conceal = GetImage<Icon>();
            public static string RunSheet = GetImage<Icon>();
            public static string Info = GetImage<Icon>();
            public static string Comments = GetImage<Icon>();
            public static string Map = GetImage<Icon>();
            public static string AlarmInstruction = GetImage<Icon>();

            #region PushNotificationType
            /// <summary>
            /// This class passes Icon, not its own type, to GetImage, so its names keep the "icon_"
            /// prefix.
            /// </summary>
            public class PushNotificationType
            {
                /// <summary>
                /// The result is "icon_displaymessage.png".
                /// </summary>
                public static string DisplayMessage = GetImage<Icon>();
            }
            #endregion

            #region File
            /// <summary>
            /// These names are literal strings rather than GetImage results. They still follow the
            /// same "icon_" prefix pattern.
            /// </summary>
            public class File
            {
                public static string Default = "icon_defaultfile.png";
                public static string Pdf = "icon_pdffile.png";
            }
            #endregion

            #region RosterType
            /// <summary>
            /// These are methods rather than fields. CallerMemberName takes the method name, and
            /// the name is rebuilt on each call with the suffix given.
            /// </summary>
            public class RosterType
            {
                /// <summary>
                /// IVR() gives "icon_ivr.png". IVR("#Ab") gives "icon_ivr_ab.png".
                /// </summary>
                public static string IVR(string suffix = null) { return GetImage<Icon>(suffix: suffix); }
                public static string Mobile(string suffix = null) { return GetImage<Icon>(suffix: suffix); }
                public static string IVRWindow(string suffix = null) { return GetImage<Icon>(suffix: suffix); }
                /// <summary>
                /// MobileWindow() gives "icon_mobilewindow.png".
                /// </summary>
                public static string MobileWindow(string suffix = null) { return GetImage<Icon>(suffix:suffix); }
            }
            #endregion

            #region AbsenceType
            /// <summary>
            /// Like PushNotificationType, it uses Icon as the type argument, so Holiday resolves to
            /// "icon_holiday.png".
            /// </summary>
            public class AbsenceType
            {
                public static string Holiday = GetImage<Icon>();
            }
            #endregion
        }
        #endregion

        #region CommandImage
        /// <summary>
        /// Names for command button images. Every GetImage field here resolves to "commandimage_"
        /// plus the lower-cased field name.
        /// </summary>
        public class CommandImage
        {
            /// <summary>
            /// Format with one placeholder. string.Format(Mask1, "logon") gives
            /// "commandimage_logon.png", the same value as the Logon field.
            /// </summary>
            public const string Mask1 = "commandimage_{0}.png";
            /// <summary>
            /// Format with two adjacent placeholders. string.Format(Mask2, "edit", "48") gives
            /// "commandimage_edit48.png".
            /// </summary>
            public const string Mask2 = "commandimage_{0}{1}.png";
            /// <summary>
            /// Unlike Mask1 and Mask2 this is a mutable static field. It starts as Mask1 and can be
            /// reassigned to another format.
            /// </summary>
            public static string Mask = Mask1;
            /// <summary>
            /// A size-specific format: "edit" gives "commandimage_edit48.png", the same value as
            /// the Edit48 field.
            /// </summary>
            public static string Mask48 = "commandimage_{0}48.png";
            /// <summary>
            /// ShiftData resolves to "commandimage_shiftdata.png".
            /// </summary>
            public static string ShiftData = GetImage<CommandImage>();
            public static string TagWriter = GetImage<CommandImage>();
            public static string Done = GetImage<CommandImage>();
            public static string DeviceInfo = GetImage<CommandImage>();
            public static string Next = GetImage<CommandImage>();
            public static string Previous = GetImage<CommandImage>();
            /// <summary>
            /// Disabled variants are separate fields, so each resolves to its own file, such as
            /// "commandimage_previousdisabled.png".
            /// </summary>
            public static string PreviousDisabled = GetImage<CommandImage>();
            public static string Quit = GetImage<CommandImage>();
            public static string Notification = GetImage<CommandImage>();
            public static string First = GetImage<CommandImage>();
            public static string Second = GetImage<CommandImage>();
            public static string Third = GetImage<CommandImage>();
            public static string LogOff = GetImage<CommandImage>();
            public static string True = GetImage<CommandImage>();
            public static string Start = GetImage<CommandImage>();
            public static string Stop = GetImage<CommandImage>();
            public static string Job = GetImage<CommandImage>();
            public static string NotSet = GetImage<CommandImage>();
            public static string ManuallyCompleteShift = GetImage<CommandImage>();
            public static string Cancel = GetImage<CommandImage>();
            public static string Confirm = GetImage<CommandImage>();
            public static string LaunchContent = GetImage<CommandImage>();
            public static string OnlineInfo = GetImage<CommandImage>();
            public static string Close = GetImage<CommandImage>();
            public static string Check = GetImage<CommandImage>();
            public static string EraseTag = GetImage<CommandImage>();
            public static string CreateCheckpointTag = GetImage<CommandImage>();
            public static string CreateLogonTag = GetImage<CommandImage>();
            public static string WriteTag = GetImage<CommandImage>();
            public static string Validate = GetImage<CommandImage>();
            public static string Logon = GetImage<CommandImage>();
            public static string Clear = GetImage<CommandImage>();
            public static string Scan = GetImage<CommandImage>();
            public static string ScanDisabled = GetImage<CommandImage>();
            public static string SmartForms = GetImage<CommandImage>();
            public static string SmartFormsDisabled = GetImage<CommandImage>();
            public static string ViewTandC = GetImage<CommandImage>();
            public static string ImageCapture = GetImage<CommandImage>();
            public static string TagWriterDisabled = GetImage<CommandImage>();
            public static string LogonPrompt = GetImage<CommandImage>();
            public static string OpenScanning = GetImage<CommandImage>();
            public static string Refresh = GetImage<CommandImage>();
            public static string DOL = GetImage<CommandImage>();
            public static string AddEntry = GetImage<CommandImage>();
            public static string AddComment = GetImage<CommandImage>();
            public static string Delete = GetImage<CommandImage>();
            public static string SmartDocs = GetImage<CommandImage>();
            public static string PullToRefresh = GetImage<CommandImage>();
            public static string DisplayNotes = GetImage<CommandImage>();
            public static string WorkloadOptions = GetImage<CommandImage>();
            public static string WorkloadOptionsDisabled = GetImage<CommandImage>();
            public static string ImageUpload = GetImage<CommandImage>();
            public static string Up = GetImage<CommandImage>();
            public static string UpDisabled = GetImage<CommandImage>();
            public static string Down = GetImage<CommandImage>();
            public static string DownDisabled = GetImage<CommandImage>();
            public static string DoneDisabled = GetImage<CommandImage>();
            public static string End = GetImage<CommandImage>();
            public static string Beginning = GetImage<CommandImage>();
            public static string EndDisabled = GetImage<CommandImage>();
            public static string Drive = GetImage<CommandImage>();
            public static string DriveDisabled = GetImage<CommandImage>();
            public static string Save = GetImage<CommandImage>();
            public static string SmartForm = GetImage<CommandImage>();
            public static string DisplayPopup = GetImage<CommandImage>();
            public static string Home = GetImage<CommandImage>();
            /// <summary>
            /// As with Icon.Plus, the theme colour is read once at static initialization, and any
            /// "#" in it is dropped from the name.
            /// </summary>
            public static string ColorToggle = GetImage<CommandImage>(suffix: AppThemeColorService.Color);
            public static string Add = GetImage<CommandImage>();
            public static string Balance = GetImage<CommandImage>();
            public static string BalanceDisabled = GetImage<CommandImage>();
            public static string Edit = GetImage<CommandImage>();
            public static string Export = GetImage<CommandImage>();
            public static string Remove = GetImage<CommandImage>();
            public static string EditTaskType = GetImage<CommandImage>();
            public static string DisplaySiteIdentificationNumberPrompt = GetImage<CommandImage>();
            public static string DisplayRecentList = GetImage<CommandImage>();
            public static string RemoveInverted = GetImage<CommandImage>();
            public static string Chain = GetImage<CommandImage>();
            public static string Unchain = GetImage<CommandImage>();
            public static string Bind = GetImage<CommandImage>();
            public static string Unbind = GetImage<CommandImage>();
            public static string AddVisualElementBind = GetImage<CommandImage>();
            public static string Reset = GetImage<CommandImage>();
            public static string ReviewTaskType = GetImage<CommandImage>();
            /// <summary>
            /// Digits in a field name carry through unchanged: "commandimage_edit48.png".
            /// </summary>
            public static string Edit48 = GetImage<CommandImage>();
            public static string Edit48Inverted = GetImage<CommandImage>();
            public static string Reorder = GetImage<CommandImage>();
            public static string MoveUp = GetImage<CommandImage>();
            public static string MoveDown = GetImage<CommandImage>();
            public static string Expand = GetImage<CommandImage>();
            public static string Cancel48 = GetImage<CommandImage>();
            public static string TextBoxVisualElement = GetImage<CommandImage>();
            public static string SignatureVisualElement = GetImage<CommandImage>();
            public static string CheckBoxVisualElement = GetImage<CommandImage>();
            public static string ListBoxVisualElement = GetImage<CommandImage>();
            public static string DateTimeVisualElement = GetImage<CommandImage>();
            public static string ImageCaptureVisualElement = GetImage<CommandImage>();
            public static string VideoCaptureVisualElement = GetImage<CommandImage>();
            public static string EditNavigation = GetImage<CommandImage>();
            public static string Clone = GetImage<CommandImage>();
            public static string Pause = GetImage<CommandImage>();
            public static string LabelVisualElement = GetImage<CommandImage>();
            public static string Populate = GetImage<CommandImage>();
            public static string Switch = GetImage<CommandImage>();
            public static string MoveTop = GetImage<CommandImage>();
            public static string MoveBottom = GetImage<CommandImage>();
            public static string Swap = GetImage<CommandImage>();
            public static string AuditVisualElement = GetImage<CommandImage>();
            public static string VideoCapture = GetImage<CommandImage>();
            public static string VideoUpload = GetImage<CommandImage>();
            public static string Email = GetImage<CommandImage>();
            public static string Collapse = GetImage<CommandImage>();
            public static string RemoveTaskType = GetImage<CommandImage>();
            public static string RemoveVisualElements = GetImage<CommandImage>();
            public static string CustomVisualElement = GetImage<CommandImage>();
            public static string NotApplicable = GetImage<CommandImage>();
            public static string RunSheet = GetImage<CommandImage>();
            public static string Navigate = GetImage<CommandImage>();
            public static string Call = GetImage<CommandImage>();
            public static string OpenTaskType = GetImage<CommandImage>();
            public static string OpenSmartDoc = GetImage<CommandImage>();
            public static string EmployeePaySummary = GetImage<CommandImage>();
            public static string VideoCall = GetImage<CommandImage>();
            public static string MuteVideo = GetImage<CommandImage>();
            public static string MuteAudio = GetImage<CommandImage>();
            public static string SwitchCamera = GetImage<CommandImage>();
            public static string RemoveTaskTypeStep = GetImage<CommandImage>();
            public static string RegisterFace = GetImage<CommandImage>();
            public static string EndRunSheetJob = GetImage<CommandImage>();
            public static string StartRunSheetJob = GetImage<CommandImage>();
            /// <summary>
            /// DisplayNotes32 gives "commandimage_displaynotes32.png", a file separate from
            /// DisplayNotes.
            /// </summary>
            public static string DisplayNotes32 = GetImage<CommandImage>();
            public static string FindBluetoothDevices = GetImage<CommandImage>();
            public static string Start32 = GetImage<CommandImage>();
            public static string Stop32 = GetImage<CommandImage>();
            public static string Accept = GetImage<CommandImage>();
            public static string Reject = GetImage<CommandImage>();
            public static string PatrolSiteSafeResponse = GetImage<CommandImage>();
            public static string MapVisualElement = GetImage<CommandImage>();
            public static string PendingActivitiesResponse = GetImage<CommandImage>();
            public static string StartDisabled = GetImage<CommandImage>();
            public static string EndRunSheet = GetImage<CommandImage>();
            public static string DeviceLocationLinked = GetImage<CommandImage>();
            /// <summary>
            /// The last entry follows the same rule: "commandimage_removeselecteditems.png".
            /// </summary>
            public static string RemoveSelectedItems = GetImage<CommandImage>();
        }
        #endregion

        #region ThemeImage
        /// <summary>
        /// SmartDocs here resolves to "themeimage_smartdocs.png", so it is a different file from
        /// CommandImage.SmartDocs and Icon.SmartDocs.
        /// </summary>
        public class ThemeImage
        {
            public static string SmartDocs = GetImage<ThemeImage>();
        }
        #endregion

        #region Logo
        /// <summary>
        /// Title resolves to "logo_title.png".
        /// </summary>
        public class Logo
        {
            public static string Title = GetImage<Logo>();
        }
        #endregion

        #region Tile
        /// <summary>
        /// Tile names use the "tile_" prefix: Rosters gives "tile_rosters.png".
        /// </summary>
        public class Tile
        {
            public static string Rosters = GetImage<Tile>();
            public static string Advanced = GetImage<Tile>(); 
            public static string CallControlRoom = GetImage<Tile>(); 
            public static string EmailControlRoom = GetImage<Tile>(); 
            public static string MyHolidays = GetImage<Tile>(); 
            public static string LogOff = GetImage<Tile>();
            public static string EmployeePaySummary = GetImage<Tile>();
            public static string RunSheet = GetImage<Tile>();
            public static string SOS = GetImage<Tile>();
            /// <summary>
            /// Number words are used as written: One gives "tile_one.png" and Zero gives
            /// "tile_zero.png".
            /// </summary>
            public static string One = GetImage<Tile>();
            public static string Two = GetImage<Tile>();
            public static string Three = GetImage<Tile>();
            public static string Zero = GetImage<Tile>();
            public static string SmartForms = GetImage<Tile>();
            public static string MyMessages = GetImage<Tile>();
        }
        #endregion
    }
}
