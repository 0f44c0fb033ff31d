/*
 * Supplies the app's user-facing wording, plus a few colour strings, a link and a URI prefix,
 * through static read-only properties. Each property passes a dotted upper-case key and a second
 * value to the IResolver taken from MvvmLight's SimpleIoc.Default container. Nothing is stored in
 * this class: every read fetches the resolver from the container again and calls Resolve again, so
 * callers get whatever the resolver returns at that moment. An IResolver therefore has to be
 * registered with SimpleIoc.Default before any property here is first read. Two colour properties
 * pass a value read from AppThemeColorService instead of a literal.
 */
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Every member is static, so callers read TermValue.Name directly and never need an instance.
    /// The property name and its key are two independent strings, usually the name's words in upper
    /// case joined by dots. Renaming a property in code leaves its key unchanged, and a resolver
    /// only ever sees the key.
    /// </summary>
    public class TermValue
    {

        /// <summary>
        /// Looked up from the container on every access instead of being cached in a field, so each
        /// read gets whatever SimpleIoc.Default returns at that time. SimpleIoc's GetInstance
        /// throws when nothing is registered for the type, so reading any text property before an
        /// IResolver is registered fails rather than returning the literal written here.
        /// </summary>
        public static IResolver Resolver => SimpleIoc.Default.GetInstance<IResolver>();

        /// <summary>
        /// Every getter below has this shape: the first argument is the lookup key, and the second
        /// is the text supplied with it, called the paired text in these comments. Because the
        /// whole call sits inside the getter, a caller that reads the property twice makes two
        /// Resolve calls and can see two different answers if the resolver's data changed in
        /// between.
        /// </summary>
        public static string InvalidLogonTitle => Resolver.Resolve("INVALID.LOGON.TITLE", "Invalid Logon");

        /// <summary>
        /// Keys are plain string literals, so the compiler does not check them. A key spelled
        /// differently here is simply a different string as far as Resolve is concerned, and any
        /// resolver data has to use each key exactly as it is written in this class.
        /// </summary>
        public static string GenericErrorTitle => Resolver.Resolve("GENERIC.ERROR.TITLE", "Generic Error");

        /// <summary>
        /// Has the same paired text as InvalidLogonTitle but a key of its own, so a resolver can
        /// word the two differently. Many properties below repeat a neighbour's paired text under a
        /// separate key in the same way.
        /// </summary>
        public static string InvalidLogonMessagePrefix => Resolver.Resolve("INVALID.LOGON.MESSAGE.PREFIX", "Invalid Logon");

        /// <summary>
        /// Holds one composite-format item, {0}. Passed to string.Format with "Timeout", it reads
        /// "Generic Error : Timeout". Any replacement text returned for this key has to keep the
        /// {0}, or the argument is silently left out. An unbalanced brace in replacement text makes
        /// string.Format throw FormatException.
        /// </summary>
        public static string GenericErrorMessagePrefix => Resolver.Resolve("GENERIC.ERROR.MESSAGE.PREFIX", "Generic Error : {0}");

        /// <summary>
        /// Ends in three dots, the same ending as DownloadText and Download3Text further down.
        /// </summary>
        public static string BusyText => Resolver.Resolve("BUSY.TEXT", "Loading...");

        public static string BackCommandText => Resolver.Resolve("BACK.COMMAND.TEXT", "Back");

        /// <summary>
        /// Only the title for the notifications area. PushNotificationsViewTitle further down has
        /// its own key and different paired text.
        /// </summary>
        public static string PushNotificationsTitle => Resolver.Resolve("PUSH.NOTIFICATIONS.TITLE", "Notifications");

        /// <summary>
        /// Has the same paired text as InvalidLogonPrompt, under a different key, so changing one
        /// in resolver data leaves the other as it was.
        /// </summary>
        public static string InvalidAccountKey => Resolver.Resolve("INVALID.ACCOUNT.KEY", "Please enter a valid Account Key");

        /// <summary>
        /// A full message with no format items, so it can be shown exactly as returned. The roster,
        /// absence, run-sheet and home no-connectivity messages further down use the same sentence
        /// pattern under their own keys.
        /// </summary>
        public static string LogonNoConnectivityMessage => Resolver.Resolve("LOGON.NO.CONNECTIVITY.MESSAGE", "You cannot login to the app whilst your device has no signal. Please move to an area of better coverage and try again");

        /// <summary>
        /// These three not-provided messages cover the account key, logon name and password
        /// separately, each under its own key. The placeholders for the same three fields come
        /// further down.
        /// </summary>
        public static string AccountKeyNotProvidedMessage => Resolver.Resolve("ACCOUNT.KEY.NOT.PROVIDED.MESSAGE", "Please provide an Account Key");

        public static string UsernameNotProvidedMessage => Resolver.Resolve("USERNAME.NOT.PROVIDED.MESSAGE", "Please provide a Logon Name");

        public static string PasswordNotProvidedMessage => Resolver.Resolve("PASSWORD.NOT.PROVIDED.MESSAGE", "Please provide a Password");

        /// <summary>
        /// "Logon" is the paired text of several separate properties: this title, LogonCommandText,
        /// LogonViewTitle, CreateLogonTagCommandText and WriteTagTitleLogon. Each one resolves
        /// independently, so a translation has to supply every key it wants changed.
        /// </summary>
        public static string LogonTitle => Resolver.Resolve("LOGON.TITLE", "Logon");

        public static string ClearCommandText => Resolver.Resolve("CLEAR.COMMAND.TEXT", "Clear");

        public static string LogonCommandText => Resolver.Resolve("LOGON.COMMAND.TEXT", "Logon");

        /// <summary>
        /// The placeholder texts for the logon form fields sit together here. UsernamePlaceholder's
        /// paired text says "User Name", while UsernameNotProvidedMessage says "Logon Name", so the
        /// label and the validation wording are two separate strings.
        /// </summary>
        public static string AccountKeyPlaceholder => Resolver.Resolve("ACCOUNT.KEY.PLACEHOLDER", "Account Key");

        public static string UsernamePlaceholder => Resolver.Resolve("USERNAME.PLACEHOLDER", "User Name");

        public static string PasswordPlaceholder => Resolver.Resolve("PASSWORD.PLACEHOLDER", "Password");

        /// <summary>
        /// A single sentence with no format items.
        /// </summary>
        public static string LogonHelpText => Resolver.Resolve("LOGON.HELP.TEXT", "If you do not have a logon, one can be created by your system administrator.");

        /// <summary>
        /// Despite the Placeholder suffix, this text labels an on/off choice rather than an empty
        /// input.
        /// </summary>
        public static string RememberMePlaceholder => Resolver.Resolve("REMEMBER.ME.PLACEHOLDER", "Remember Me");

        public static string LogonViewTitle => Resolver.Resolve("LOGON.VIEW.TITLE", "Logon");

        /// <summary>
        /// The literal has two spaces after its first full stop. They are part of the string passed
        /// to Resolve, so they reach the caller unless the resolver returns different text.
        /// </summary>
        public static string TandCText => Resolver.Resolve("TANDC.TEXT", "I hereby accept the Terms and Conditions in respect of this Application and use of the Software and Services.  I hereby warrant that I am authorised to bind the Company to the Terms and Conditions and I agree on the Company's behalf that I and the Company shall comply with and be bound by the Terms and Conditions");

        public static string DeviceInfoCommandText => Resolver.Resolve("DEVICE.INFO.COMMAND.TEXT", "Device Info");

        /// <summary>
        /// Returns a link, not display text. It goes through the same Resolve call as everything
        /// else, so resolver data can replace the address under this key without a code change.
        /// </summary>
        public static string TandCLink => Resolver.Resolve("TANDC.LINK", "http://vendor.example/smarttask/termsandconditionsredirect/");

        /// <summary>
        /// A short button caption; the longer agreement wording is held in TandCText.
        /// </summary>
        public static string ViewTandCCommandText => Resolver.Resolve("VIEW.TANDC.COMMAND.TEXT", "T & C");

        /// <summary>
        /// DeviceInfoViewTitle and DeviceInfoCommandText share paired text but keep separate keys,
        /// so a command button and the screen it opens can be worded independently.
        /// </summary>
        public static string DeviceInfoViewTitle => Resolver.Resolve("DEVICE.INFO.VIEW.TITLE", "Device Info");

        public static string ClientDeviceTitle => Resolver.Resolve("CLIENT.DEVICE.TITLE", "Client Device");

        /// <summary>
        /// The device-info placeholders from here through PushRegistrationIdPlaceholder are label
        /// texts only. The values they label are not produced in this class.
        /// </summary>
        public static string DeviceIdPlaceholder => Resolver.Resolve("DEVICE.ID.PLACEHOLDER", "Device Id");

        public static string DeviceFormFactorPlaceholder => Resolver.Resolve("DEVICE.FORM.FACTOR.PLACEHOLDER", "Form Factor");

        /// <summary>
        /// DeviceOSPlaceholder and DeviceOperatingSystemPlaceholder are two separate keys with
        /// different paired texts, so code that picks one of them gets only that key's wording.
        /// </summary>
        public static string DeviceOSPlaceholder => Resolver.Resolve("DEVICE.OS.PLACEHOLDER", "Device OS");

        public static string DeviceManufacturerPlaceholder => Resolver.Resolve("DEVICE.MANUFACTURER.PLACEHOLDER", "Device Manufacturer");

        public static string DeviceModelPlaceholder => Resolver.Resolve("DEVICE.MODEL.PLACEHOLDER", "Device Model");

        public static string DeviceOperatingSystemPlaceholder => Resolver.Resolve("DEVICE.OPERATING.SYSTEM.PLACEHOLDER", "Device Operating System");

        public static string DevicePlatformVersionPlaceholder => Resolver.Resolve("DEVICE.PLATFORM.VERSION.PLACEHOLDER", "Device Platform Version");

        public static string DevicePlatformSoftwareVersionPlaceholder => Resolver.Resolve("DEVICE.PLATFORM.SOFTWARE.VERSION.PLACEHOLDER", "Device Platform Software Version");

        public static string ApplicationVersionPlaceholder => Resolver.Resolve("APPLICATION.VERSION.PLACEHOLDER", "Application Version");

        /// <summary>
        /// The latitude, longitude and timestamp labels have no colon, unlike the memory labels
        /// further down.
        /// </summary>
        public static string LatitudePlaceholder => Resolver.Resolve("LATITUDE.PLACEHOLDER", "Latitude");

        public static string LongitudePlaceholder => Resolver.Resolve("LONGITUDE.PLACEHOLDER", "Longitude");

        public static string TimestampPlaceholder => Resolver.Resolve("TIMESTAMP.PLACEHOLDER", "Timestamp");

        public static string ConnectionInfoPlaceholder => Resolver.Resolve("CONNECTION.INFO.PLACEHOLDER", "Connection Info");

        /// <summary>
        /// Connection states come in matched pairs, one key for each side (connected or not, wifi,
        /// mobile data, roaming). A caller picks one of a pair by the state, and each side can be
        /// reworded on its own.
        /// </summary>
        public static string ConnectedPlaceholder => Resolver.Resolve("CONNECTED.PLACEHOLDER", "Connected");

        public static string NotConnectedPlaceholder => Resolver.Resolve("NOT.CONNECTED.PLACEHOLDER", "Not Connected");

        public static string WifiConnectedPlaceholder => Resolver.Resolve("WIFI.CONNECTED.PLACEHOLDER", "Wifi Connected");

        public static string WifiNotConnectedPlaceholder => Resolver.Resolve("WIFI.NOT.CONNECTED.PLACEHOLDER", "Wifi Not Connected");

        public static string MobileDataConnectedPlaceholder => Resolver.Resolve("MOBILE.DATA.CONNECTED.PLACEHOLDER", "Mobile Data Connected");

        public static string MobileDataNotConnectedPlaceholder => Resolver.Resolve("MOBILE.DATA.NOT.CONNECTED.PLACEHOLDER", "Mobile Data Not Connected");

        public static string RoamingPlaceholder => Resolver.Resolve("ROAMING.PLACEHOLDER", "Roaming");

        public static string NotRoamingPlaceholder => Resolver.Resolve("NOT.ROAMING.PLACEHOLDER", "Not Roaming");

        /// <summary>
        /// Pairs with PushRegistrationIdEmptyText further down, which has separate wording for when
        /// there is no id to show.
        /// </summary>
        public static string PushRegistrationIdPlaceholder => Resolver.Resolve("PUSH.REGISTRATION.ID.PLACEHOLDER", "Push Registration Id");

        /// <summary>
        /// The property name is generic, but its paired text is specific to logging off. The bodies
        /// shown under it are AreYouSureLogoutMessage and AreYouSureLogoutWithoutEndShiftMessage.
        /// </summary>
        public static string AreYouSureTitle => Resolver.Resolve("ARE.YOU.SURE.TITLE", "Log Off?");

        public static string AreYouSureLogoutMessage => Resolver.Resolve("ARE.YOU.SURE.LOGOUT.MESSAGE", "Are you sure you want to logoff?");

        /// <summary>
        /// LogOffCommandText's paired text repeats the wording of AreYouSureTitle without the
        /// question mark, under a different key.
        /// </summary>
        public static string LogOffCommandText => Resolver.Resolve("LOG.OFF.COMMAND.TEXT", "Log Off");

        public static string DoneCommandText => Resolver.Resolve("DONE.COMMAND.TEXT", "Done");

        public static string DriveCommandText => Resolver.Resolve("DRIVE.COMMAND.TEXT", "Drive");

        /// <summary>
        /// A URI prefix rather than display text. The paired value ends with "=" and has nothing
        /// after it, so it only forms a complete query once a value is appended to it.
        /// </summary>
        public static string NavigationUri => Resolver.Resolve("NAVIGATION.URI", "http://maps.google.com/?daddr=");

        /// <summary>
        /// These memory labels end in a colon, so a value written after them reads as "Label:
        /// value". The same holds for UsageText's and HeapUsagePlaceholder's paired texts.
        /// </summary>
        public static string MaxMemoryPlaceholder => Resolver.Resolve("MAX.MEMORY.PLACEHOLDER", "Max Memory:");

        public static string FreeMemoryPlaceholder => Resolver.Resolve("FREE.MEMORY.PLACEHOLDER", "Free Memory:");

        public static string TotalMemoryPlaceholder => Resolver.Resolve("TOTAL.MEMORY.PLACEHOLDER", "Total Memory:");

        public static string UsedMemoryPlaceholder => Resolver.Resolve("USED.MEMORY.PLACEHOLDER", "Used Memory:");

        public static string HeapUsagePlaceholder => Resolver.Resolve("HEAP.USAGE.PLACEHOLDER", "Heap Usage:");

        public static string UsagePlaceholder => Resolver.Resolve("USAGE.PLACEHOLDER", "Usage:");

        /// <summary>
        /// Paired with PushRegistrationIdPlaceholder. This one supplies the wording for when the id
        /// has no value.
        /// </summary>
        public static string PushRegistrationIdEmptyText => Resolver.Resolve("PUSH.REGISTRATION.ID.EMPTY.TEXT", "Push Registration Id Empty");

        /// <summary>
        /// The caption names a QR code scan. Tag wording for reading by proximity is held
        /// separately in ScanTagInstructionsText.
        /// </summary>
        public static string ScanCommandText => Resolver.Resolve("SCAN.COMMAND.TEXT", "Scan QR Code");

        public static string SmartFormsCommandText => Resolver.Resolve("SMART.FORMS.COMMAND.TEXT", "SmartForms");

        /// <summary>
        /// TasksTitle and TaskListViewTitle share paired text, and so do TasksOpenScanningTitle and
        /// TaskListOpenScanningViewTitle, each under its own key.
        /// </summary>
        public static string TasksTitle => Resolver.Resolve("TASKS.TITLE", "Tasks");

        public static string TasksOpenScanningTitle => Resolver.Resolve("TASKS.OPEN.SCANNING.TITLE", "Open Scanning");

        /// <summary>
        /// Next, Previous and Quit are separate keys, so a step-by-step screen can label each of
        /// its three controls independently.
        /// </summary>
        public static string NextCommandText => Resolver.Resolve("NEXT.COMMAND.TEXT", "Next");

        public static string PreviousCommandText => Resolver.Resolve("PREVIOUS.COMMAND.TEXT", "Previous");

        public static string QuitCommandText => Resolver.Resolve("QUIT.COMMAND.TEXT", "Quit");

        /// <summary>
        /// The paired text has no space between its two words, unlike most captions here.
        /// </summary>
        public static string ClearSignatureCommandText => Resolver.Resolve("CLEAR.SIGNATURE.COMMAND.TEXT", "ClearSignature");

        public static string ImageCaptureCommandText => Resolver.Resolve("IMAGE.CAPTURE.COMMAND.TEXT", "Take Photo");

        /// <summary>
        /// SmartFormsTitle, SmartFormsViewTitle, SmartFormsCommandText and TaskTypeViewTitle all
        /// have the same paired text under four different keys.
        /// </summary>
        public static string SmartFormsTitle => Resolver.Resolve("SMART.FORMS.TITLE", "SmartForms");

        /// <summary>
        /// Plain status wording with no format items.
        /// </summary>
        public static string OfflineModeText => Resolver.Resolve("OFFLINE.MODE.TEXT", "Currently In Offline Mode");

        public static string NotificationCommandText => Resolver.Resolve("NOTIFICATION.COMMAND.TEXT", "Notification");

        public static string SmartFormsViewTitle => Resolver.Resolve("SMART.FORMS.VIEW.TITLE", "SmartForms");

        /// <summary>
        /// DefaultTextOn and DefaultTextOff form a pair. A caller that shows one or the other by a
        /// boolean reads both keys.
        /// </summary>
        public static string DefaultTextOn => Resolver.Resolve("DEFAULT.TEXT.ON", "On");

        public static string DefaultTextOff => Resolver.Resolve("DEFAULT.TEXT.OFF", "Off");

        /// <summary>
        /// One format item. Formatted with 50, it reads "Please ensure the text entered is equal to
        /// or less than 50 characters long". A replacement text has to keep {0} for the limit to
        /// appear.
        /// </summary>
        public static string MaxLengthError => Resolver.Resolve("MAX.LENGTH.ERROR", "Please ensure the text entered is equal to or less than {0} characters long");

        /// <summary>
        /// This prompt and InvalidLogonPrompt, InvalidLogonTitle and InvalidLogonNoConnectionPrompt
        /// are four distinct keys for invalid-logon wording.
        /// </summary>
        public static string InvalidLocalLogonPrompt => Resolver.Resolve("INVALID.LOCAL.LOGON.PROMPT", "Invalid Local Logon");

        /// <summary>
        /// The text-restriction messages only describe the allowed characters in words. No
        /// character check happens in this class, so the wording and whatever rule enforces it are
        /// kept apart.
        /// </summary>
        public static string TextRestrictionIntegerError => Resolver.Resolve("TEXT.RESTRICTION.INTEGER.ERROR", "Please ensure the text entered is only digits");

        public static string TextRestrictionAlphaError => Resolver.Resolve("TEXT.RESTRICTION.ALPHA.ERROR", "Please ensure the text entered is A-Z, a-z or space");

        /// <summary>
        /// The alphanumeric message adds digits to the alpha set, and the extended one further down
        /// adds the dot on top of that. Each is a separate key.
        /// </summary>
        public static string TextRestrictionAlphanumericError => Resolver.Resolve("TEXT.RESTRICTION.ALPHA.NUMERIC.ERROR", "Please ensure the text entered is A-Z, a-z, 0-9 or space");

        public static string TextRestrictionDecimalError => Resolver.Resolve("TEXT.RESTRICTION.DECIMAL.ERROR", "Please ensure the text entered is only digits");

        public static string TextRestrictionExtendedAlphanumericError => Resolver.Resolve("TEXT.RESTRICTION.EXTENDED.ALPHA.NUMERIC.ERROR", "Please ensure the text entered is A-Z, a-z, 0-9, dot or space");

        /// <summary>
        /// Describes a mixed rule in a single sentence with no format items.
        /// </summary>
        public static string TextRestrictionIntegerOrScannedAlphanumericError => Resolver.Resolve("TEXT.RESTRICTION.INTEGER.OR.SCANNED.ALPHA.NUMERIC.ERROR", "Please ensure the text entered is an integer or scanned alphanumeric");

        /// <summary>
        /// The second argument is read from AppThemeColorService.HighlightColor each time the
        /// getter runs, not captured once. Whatever that member holds at the moment of the read is
        /// what gets passed to Resolve.
        /// </summary>
        public static string SelectedBackgroundColour => Resolver.Resolve("SELECTED.BACKGROUND.COLOUR", AppThemeColorService.HighlightColor);

        /// <summary>
        /// Has the same paired text as PassEmptyCheckBoxValueError further down, under a different
        /// key.
        /// </summary>
        public static string PassFailCheckBoxValueError => Resolver.Resolve("PASS.FAIL.CHECKBOX.VALUE.ERROR", "Please ensure you provide a value");

        /// <summary>
        /// ManuallyCompleteShiftCommandText, ManuallyCompleteShiftItemTitle and
        /// ManuallyCompleteShiftItemViewTitle are three wordings for the same action at different
        /// sizes: a caption, a short title and a view title.
        /// </summary>
        public static string ManuallyCompleteShiftCommandText => Resolver.Resolve("MANUALLY.COMPLETE.SHIFT.COMMAND.TEXT", "Manually Complete");

        /// <summary>
        /// CancelCommandText, CancelText and UpdateCancelText all have "Cancel" as paired text
        /// under separate keys. ConfirmCommandText and ConfirmOkText do the same with "Confirm".
        /// </summary>
        public static string CancelCommandText => Resolver.Resolve("CANCEL.COMMAND.TEXT", "Cancel");

        public static string ConfirmCommandText => Resolver.Resolve("CONFIRM.COMMAND.TEXT", "Confirm");

        public static string AdditionalInfoPlaceholder => Resolver.Resolve("ADDITIONAL.INFO.PLACEHOLDER", "Additional Info");

        /// <summary>
        /// A single instruction sentence with no format items.
        /// </summary>
        public static string AdditionalInfoPrompt => Resolver.Resolve("ADDITIONAL.INFO.PROMPT", "Select reason above and enter any additional information below");

        public static string ManuallyCompleteShiftItemTitle => Resolver.Resolve("MANUALLY.COMPLETE.SHIFT.ITEM.TITLE", "Manual");

        public static string ShiftEndText => Resolver.Resolve("SHIFT.END.TEXT", "End");

        public static string TaskTypeText => Resolver.Resolve("TASK.TYPE.TEXT", "Task Type");

        /// <summary>
        /// EnterPinPrompt pairs with IncompletePinProvidedTitle and IncompletePinProvidedMessage
        /// further down for the short-entry case.
        /// </summary>
        public static string EnterPinPrompt => Resolver.Resolve("ENTER.PIN.PROMPT", "Enter Pin");

        public static string CheckCallText => Resolver.Resolve("CHECK.CALL.TEXT", "Check Call");

        /// <summary>
        /// ConfirmShiftEndPrematurelyTitle, ConfirmShiftEndTitle and ConfirmInprogressShiftEndTitle
        /// all have "Confirm End" as paired text. Only their messages differ, and each key can
        /// still be reworded on its own.
        /// </summary>
        public static string ConfirmShiftEndPrematurelyTitle => Resolver.Resolve("CONFIRM.SHIFT.END.PREMATURELY.TITLE", "Confirm End");

        public static string ConfirmShiftEndPrematurelyMessage => Resolver.Resolve("CONFIRM.SHIFT.END.PREMATURELY.MESSAGE", "Are you sure you want to end prematurely?");

        /// <summary>
        /// The launch-content captions that follow give a telephone, SMS and email variant, each
        /// under its own key.
        /// </summary>
        public static string LaunchContentCommandText => Resolver.Resolve("LAUNCH.CONTENT.COMMAND.TEXT", "Launch Content");

        public static string OnlineInfoCommandText => Resolver.Resolve("ONLINE.INFO.COMMAND.TEXT", "Online Info");

        public static string LaunchContentTelephoneCommandText => Resolver.Resolve("LAUNCH.CONTENT.TELEPHONE.COMMAND.TEXT", "Make Call");

        public static string LaunchContentSmsCommandText => Resolver.Resolve("LAUNCH.CONTENT.SMS.COMMAND.TEXT", "Send Sms");

        public static string LaunchContentEmailCommandText => Resolver.Resolve("LAUNCH.CONTENT.EMAIL.COMMAND.TEXT", "Send Email");

        public static string CloseCommandText => Resolver.Resolve("CLOSE.COMMAND.TEXT", "Close");

        /// <summary>
        /// A fixed placeholder shaped like a time: two dashes, a colon, two dashes. It is returned
        /// as written, with no formatting applied.
        /// </summary>
        public static string DefaultCallTimeExpectedText => Resolver.Resolve("DEFAULT.CALL.TIME.EXPECTED.TEXT", "--:--");

        public static string CheckCommandText => Resolver.Resolve("CHECK.COMMAND.TEXT", "Check");

        public static string ShiftEndInProgressText => Resolver.Resolve("SHIFT.END.IN.PROGRESS.TEXT", "Ending");

        /// <summary>
        /// NFC capability uses a label plus a true/false pair of texts, the same pattern as the
        /// connection states above.
        /// </summary>
        public static string NfcCapabilityPlaceholder => Resolver.Resolve("NFC.CAPABILITY.PLACEHOLDER", "NFC");

        public static string NfcCapabilityTrueText => Resolver.Resolve("NFC.CAPABILITY.TRUE.TEXT", "NFC Capable");

        public static string NfcCapabilityFalseText => Resolver.Resolve("NFC.CAPABILITY.FALSE.TEXT", "Not NFC Capable");

        public static string InvalidLogonPrompt => Resolver.Resolve("INVALID.LOGON.PROMPT", "Please enter a valid Account Key");

        /// <summary>
        /// Unlike the colour properties with "#" literals, this one's paired text is a single word.
        /// Anything that turns the returned string into a colour has to accept that form.
        /// </summary>
        public static string GroupedBackgroundColour => Resolver.Resolve("GROUPED.BACKGROUND.COLOUR", "Accent");

        /// <summary>
        /// A colour string in the same "#" and eight-hex-digit form as most colour properties here.
        /// It goes through Resolve like text, so resolver data can change the colour by key.
        /// </summary>
        public static string PushNotificationTypeDisplayMessageColor => Resolver.Resolve("PUSH.NOTIFICATION.TYPE.DISPLAY.MESSAGE.COLOR", "#FFA85693");

        /// <summary>
        /// InvalidScanTitle and InvalidScanMessage share paired text under two keys, a pattern that
        /// recurs for several title/message pairs below.
        /// </summary>
        public static string InvalidScanTitle => Resolver.Resolve("INVALID.SCAN.TITLE", "Invalid Scan");

        public static string InvalidScanMessage => Resolver.Resolve("INVALID.SCAN.MESSAGE", "Invalid Scan");

        public static string TagWriterCommandText => Resolver.Resolve("TAG.WRITER.COMMAND.TEXT", "Tag Writer");

        /// <summary>
        /// The scan, erase and write instructions are three separate keys. Each tells the user to
        /// hold the tag to the rear of the phone, with a different verb.
        /// </summary>
        public static string ScanTagInstructionsText => Resolver.Resolve("SCAN.TAG.INSTRUCTIONS.TEXT", "Hold tag to rear of phone to view content");

        /// <summary>
        /// The tag-writer modes (logon, checkpoint, erase) each have a command text, a title and a
        /// view title under separate keys, so all three families have to be edited together to
        /// rename a mode.
        /// </summary>
        public static string CreateLogonTagCommandText => Resolver.Resolve("CREATE.LOGON.TAG.COMMAND.TEXT", "Logon");

        public static string CreateCheckpointTagCommandText => Resolver.Resolve("CREATE.CHECKPOINT.TAG.COMMAND.TEXT", "Checkpoint");

        public static string EraseTagCommandText => Resolver.Resolve("ERASE.TAG.COMMAND.TEXT", "Erase");

        public static string TagWriterTitle => Resolver.Resolve("TAG.WRITER.TITLE", "View Tag");

        public static string WriteTagCommandText => Resolver.Resolve("WRITE.TAG.COMMAND.TEXT", "Write Tag");

        public static string WriteTagTitleLogon => Resolver.Resolve("WRITE.TAG.TITLE.LOGON", "Logon");

        public static string WriteTagTitleCheckpoint => Resolver.Resolve("WRITE.TAG.TITLE.CHECKPOINT", "Checkpoint");

        public static string WriteTagTitleErase => Resolver.Resolve("WRITE.TAG.TITLE.ERASE", "Erase");

        public static string WriteTagTitle => Resolver.Resolve("WRITE.TAG.TITLE", "Write");

        public static string EraseTagInstructionsText => Resolver.Resolve("ERASE.TAG.INSTRUCTIONS.TEXT", "Hold tag to rear of phone to erase it");

        public static string WriteTagInstructionsText => Resolver.Resolve("WRITE.TAG.INSTRUCTIONS.TEXT", "Hold tag to rear of phone to write it");

        public static string ValidateCommandText => Resolver.Resolve("VALIDATE.COMMAND.TEXT", "Validate");

        /// <summary>
        /// The property name says customer while the paired text says location. The key follows the
        /// property name, not the wording.
        /// </summary>
        public static string CustomerCodePlaceholder => Resolver.Resolve("CUSTOMER.CODE.PLACEHOLDER", "Location Code");

        public static string CheckpointCodePlaceholder => Resolver.Resolve("CHECKPOINT.CODE.PLACEHOLDER", "Checkpoint Code");

        public static string CheckpointValidInfoText => Resolver.Resolve("CHECKPOINT.VALID.INFO.TEXT", "Checkpoint Valid");

        /// <summary>
        /// The logon and checkpoint variants of this title/message pair have identical paired texts
        /// but separate keys. TagWriterModeLogonFailureTitle and TagWriterModeLogonFailureMessage
        /// further down repeat the same wording again.
        /// </summary>
        public static string TagWriterLogonProvideAllDetailsTitle => Resolver.Resolve("TAG.WRITER.LOGON.PROVIDE.ALL.DETAILS.TITLE", "Details Missing");

        public static string TagWriterLogonProvideAllDetailsMessage => Resolver.Resolve("TAG.WRITER.LOGON.PROVIDE.ALL.DETAILS.MESSAGE", "Please ensure all details are provided");

        public static string TagWriterCheckpointProvideAllDetailsTitle => Resolver.Resolve("TAG.WRITER.CHECKPOINT.PROVIDE.ALL.DETAILS.TITLE", "Details Missing");

        public static string TagWriterCheckpointProvideAllDetailsMessage => Resolver.Resolve("TAG.WRITER.CHECKPOINT.PROVIDE.ALL.DETAILS.MESSAGE", "Please ensure all details are provided");

        /// <summary>
        /// A "#" colour literal used for the unselected state. SelectedBackgroundColour takes its
        /// value from the theme service instead of a literal.
        /// </summary>
        public static string UnselectedBackgroundColour => Resolver.Resolve("UNSELECTED.BACKGROUND.COLOUR", "#FFFFFFFF");

        public static string TagWriterViewTitle => Resolver.Resolve("TAG.WRITER.VIEW.TITLE", "Tag Writer");

        public static string TaskListViewTitle => Resolver.Resolve("TASK.LIST.VIEW.TITLE", "Tasks");

        public static string TaskListOpenScanningViewTitle => Resolver.Resolve("TASK.LIST.OPEN.SCANNING.VIEW.TITLE", "Open Scanning");

        /// <summary>
        /// The view titles for the write-tag modes are longer phrases than the WriteTagTitle family
        /// above, so the two families are not interchangeable.
        /// </summary>
        public static string WriteTagViewTitleLogon => Resolver.Resolve("WRITE.TAG.VIEW.TITLE.LOGON", "Create Logon Tag");

        public static string WriteTagViewTitleCheckpoint => Resolver.Resolve("WRITE.TAG.VIEW.TITLE.CHECKPOINT", "Create Checkpoint Tag");

        public static string WriteTagViewTitleErase => Resolver.Resolve("WRITE.TAG.VIEW.TITLE.ERASE", "Erase Tag");

        public static string WriteTagViewTitle => Resolver.Resolve("WRITE.TAG.VIEW.TITLE", "Write Tag");

        public static string ManuallyCompleteShiftItemViewTitle => Resolver.Resolve("MANUALLY.COMPLETE.SHIFT.ITEM.VIEW.TITLE", "Manual Completion");

        /// <summary>
        /// The property says read only while the paired text says write protect. The key follows
        /// the property name.
        /// </summary>
        public static string MakeReadOnlyPlaceholder => Resolver.Resolve("MAKE.READ.ONLY.PLACEHOLDER", "Write Protect");

        public static string TagWriteSuccessMessage => Resolver.Resolve("TAG.WRITE.SUCCESS.MESSAGE", "Your tag has been created successfully");

        public static string TagEraseSuccessMessage => Resolver.Resolve("TAG.ERASE.SUCCESS.MESSAGE", "Your tag has been successfully erased");

        /// <summary>
        /// The slash is part of the literal, so the caption covers both actions in one string.
        /// </summary>
        public static string LogonPromptCommandText => Resolver.Resolve("LOGON.PROMPT.COMMAND.TEXT", "Logon/Register");

        public static string InvalidLogonNoConnectionPrompt => Resolver.Resolve("INVALID.LOGON.NO.CONNECTION.PROMPT", "Please ensure you have a connection");

        /// <summary>
        /// ShiftDataCommandText, ShiftDataTitle and ShiftDataViewTitle share paired text across
        /// three keys.
        /// </summary>
        public static string ShiftDataCommandText => Resolver.Resolve("SHIFT.DATA.COMMAND.TEXT", "Work Summary");

        public static string ShiftDataTitle => Resolver.Resolve("SHIFT.DATA.TITLE", "Work Summary");

        /// <summary>
        /// Starts with a lower-case letter, like HaveText, HasText and OrText, so it reads as part
        /// of a sentence rather than as a heading.
        /// </summary>
        public static string EndDateTimeOnGoingText => Resolver.Resolve("END.DATE.TIME.ON.GOING.TEXT", "ongoing");

        public static string ShiftDataViewTitle => Resolver.Resolve("SHIFT.DATA.VIEW.TITLE", "Work Summary");

        /// <summary>
        /// AllowSecondaryLogonMessage is one sentence with no format items.
        /// </summary>
        public static string AllowSecondaryLogonTitle => Resolver.Resolve("ALLOW.SECONDARY.LOGON.TITLE", "Additional Users");

        public static string AllowSecondaryLogonMessage => Resolver.Resolve("ALLOW.SECONDARY.LOGON.MESSAGE", "Additional users should now login using their login tags or the login option in the menu");

        /// <summary>
        /// SuccessfullyLogonTitle and SuccessfullyLogonMessage have identical paired texts under
        /// separate keys.
        /// </summary>
        public static string SuccessfullyLogonTitle => Resolver.Resolve("SUCCESSFULLY.LOGON.TITLE", "Successfully Logged On");

        public static string SuccessfullyLogonMessage => Resolver.Resolve("SUCCESSFULLY.LOGON.MESSAGE", "Successfully Logged On");

        /// <summary>
        /// The recommend and require pairs differ only in their wording. Both messages tell the
        /// user to press update or cancel, matching the paired texts of UpdateOkText and
        /// UpdateCancelText below.
        /// </summary>
        public static string RecommendUpdateTitle => Resolver.Resolve("RECOMMEND.UPDATE.TITLE", "Update Recommended");

        public static string RecommendUpdateMessage => Resolver.Resolve("RECOMMEND.UPDATE.MESSAGE", "An updated version of SmartTask is now available which adds new features and improves the robustness of the app, please update as soon as possible. Press update or cancel to update later");

        public static string RequireUpdateTitle => Resolver.Resolve("REQUIRE.UPDATE.TITLE", "Update Required");

        public static string RequireUpdateMessage => Resolver.Resolve("REQUIRE.UPDATE.MESSAGE", "An updated version of SmartTask is now required to add new features and improve the robustness of the app, to use SmartTask further you need to update now or press cancel to update later");

        public static string UpdateOkText => Resolver.Resolve("UPDATE.OK.TEXT", "Update");

        public static string UpdateCancelText => Resolver.Resolve("UPDATE.CANCEL.TEXT", "Cancel");

        /// <summary>
        /// WorkloadOptionsViewTitle, WorkloadOptionsTitle and WorkloadOptionsCommandText use two
        /// different paired texts across three keys.
        /// </summary>
        public static string WorkloadOptionsViewTitle => Resolver.Resolve("WORKLOAD.OPTIONS.VIEW.TITLE", "Work Options");

        public static string WorkloadOptionsTitle => Resolver.Resolve("WORKLOAD.OPTIONS.TITLE", "Work");

        public static string OpenScanningCommandText => Resolver.Resolve("OPEN.SCANNING.COMMAND.TEXT", "Open Scanning");

        public static string RefreshCommandText => Resolver.Resolve("REFRESH.COMMAND.TEXT", "Refresh");

        /// <summary>
        /// The checkpoint-tag title and prompt come in a different order from the logon-tag pair
        /// just below, and the prompt is named Prompt where the logon one is named Message.
        /// </summary>
        public static string ScanCheckpointTagPrompt => Resolver.Resolve("SCAN.CHECKPOINT.TAG.PROMPT", "Please scan a Checkpoint Tag");

        public static string ScanCheckpointTagTitle => Resolver.Resolve("SCAN.CHECKPOINT.TAG.TITLE", "Tag Not Recognised");

        public static string ScanLogonTagTitle => Resolver.Resolve("SCAN.LOGON.TAG.TITLE", "Wrong Tag");

        public static string ScanLogonTagMessage => Resolver.Resolve("SCAN.LOGON.TAG.MESSAGE", "Please scan a Logon Tag");

        /// <summary>
        /// Has the same paired text as CannotRegisterScanMessage further down, under a different
        /// key, so the two can drift apart in resolver data.
        /// </summary>
        public static string ShiftItemInProgressWhileScanningPrompt => Resolver.Resolve("SHIFT.ITEM.IN.PROGRESS.WHILE.SCANNING.PROMPT", "Cannot register scan until current task has been completed");

        /// <summary>
        /// The self and not-self colours are two "#" literals under separate keys.
        /// TaskingUserNotSelfTitle and TaskingUserNotSelfMessage give the matching confirmation
        /// wording.
        /// </summary>
        public static string TaskingUserSelfBackgroundColour => Resolver.Resolve("TASKING.USER.SELF.BACKGROUND.COLOUR", "#FFCAFF7A");

        public static string TaskingUserNotSelfBackgroundColour => Resolver.Resolve("TASKING.USER.NOT.SELF.BACKGROUND.COLOUR", "#FFFF7A7A");

        public static string TaskingUserNotSelfTitle => Resolver.Resolve("TASKING.USER.NOT.SELF.TITLE", "Are you sure?");

        public static string TaskingUserNotSelfMessage => Resolver.Resolve("TASKING.USER.NOT.SELF.MESSAGE", "Are you sure you want to start? The work is currently confirmed to a different employee");

        /// <summary>
        /// SmartDocsViewTitle, SmartDocsTitle and SmartDocsCommandText share paired text across
        /// three keys.
        /// </summary>
        public static string SmartDocsViewTitle => Resolver.Resolve("SMART.DOCS.VIEW.TITLE", "SmartDocs");

        public static string SmartDocsTitle => Resolver.Resolve("SMART.DOCS.TITLE", "SmartDocs");

        /// <summary>
        /// PresentedBackgroundColour has the same literal as IsDueBackgroundColour and
        /// FaceRegisteredColor, each under its own key, so changing one in resolver data does not
        /// recolour the others.
        /// </summary>
        public static string PresentedBackgroundColour => Resolver.Resolve("PRESENTED.BACKGROUND.COLOUR", "#FF759C3B");

        /// <summary>
        /// Like SelectedBackgroundColour, the second argument is read from AppThemeColorService on
        /// every getter call, here from its Color member.
        /// </summary>
        public static string NotPresentedBackgroundColour => Resolver.Resolve("NOT.PRESENTED.BACKGROUND.COLOUR", AppThemeColorService.Color);

        /// <summary>
        /// The SmartDocs validation texts come as title/message pairs for the mandatory-read check,
        /// the report check and the per-document confirm check.
        /// </summary>
        public static string InvalidSmartDocsTitle => Resolver.Resolve("INVALID.SMART.DOCS.TITLE", "Mandatory SmartDocs");

        public static string InvalidSmartDocsMessage => Resolver.Resolve("INVALID.SMART.DOCS.MESSAGE", "Please confirm that you have read all mandatory SmartDocs");

        public static string InvalidSmartDocsReportTitle => Resolver.Resolve("INVALID.SMART.DOCS.REPORT.TITLE", "Invalid SmartDocs Report");

        public static string InvalidSmartDocsReportMessage => Resolver.Resolve("INVALID.SMART.DOCS.REPORT.MESSAGE", "Invalid SmartDocs Report");

        public static string InvalidSmartDocConfirmTitle => Resolver.Resolve("INVALID.SMART.DOC.CONFIRM.TITLE", "Please Read SmartDoc");

        public static string InvalidSmartDocConfirmMessage => Resolver.Resolve("INVALID.SMART.DOC.CONFIRM.MESSAGE", "Please open the SmartDoc and read it before confirming");

        public static string SmartDocConfirmTitle => Resolver.Resolve("SMART.DOC.CONFIRM.TITLE", "Confirmation");

        /// <summary>
        /// A declaration sentence with no format items.
        /// </summary>
        public static string SmartDocConfirmMessage => Resolver.Resolve("SMART.DOC.CONFIRM.MESSAGE", "I declare that I have read and understood the contents of this document");

        public static string NotesPlaceholder => Resolver.Resolve("NOTES.PLACEHOLDER", "Notes");

        public static string IncompletePinProvidedTitle => Resolver.Resolve("INCOMPLETE.PIN.PROVIDED.TITLE", "Incomplete PIN");

        public static string IncompletePinProvidedMessage => Resolver.Resolve("INCOMPLETE.PIN.PROVIDED.MESSAGE", "Please enter your complete PIN");

        /// <summary>
        /// ConfirmShiftEndMessage is the plain form. ConfirmShiftEndPrematurelyMessage and
        /// ConfirmInprogressShiftEndMessage are the variants for ending early and for ending with a
        /// task in progress.
        /// </summary>
        public static string ConfirmShiftEndTitle => Resolver.Resolve("CONFIRM.SHIFT.END.TITLE", "Confirm End");

        public static string ConfirmShiftEndMessage => Resolver.Resolve("CONFIRM.SHIFT.END.MESSAGE", "Are you sure you want to end?");

        /// <summary>
        /// StartShiftConfirmationTitle has the same paired text as TaskingUserNotSelfTitle and
        /// RemoveAreYouSureTitle, under different keys.
        /// </summary>
        public static string StartShiftConfirmationTitle => Resolver.Resolve("START.SHIFT.CONFIRMATION.TITLE", "Are you sure?");

        public static string StartShiftConfirmationMessage => Resolver.Resolve("START.SHIFT.CONFIRMATION.MESSAGE", "Are you sure you want to start?");

        public static string FilteredListText => Resolver.Resolve("FILTERED.LIST.TEXT", "Filtered List");

        public static string AreYouSureLogoutWithoutEndShiftMessage => Resolver.Resolve("ARE.YOU.SURE.LOGOUT.WITHOUT.END.SHIFT.MESSAGE", "Work will not be automatically ended. Are you sure?");

        /// <summary>
        /// OkText is the plain acknowledgement, while ConfirmOkText and ContinueOkText are
        /// affirmative captions with their own wording.
        /// </summary>
        public static string ConfirmOkText => Resolver.Resolve("CONFIRM.OK.TEXT", "Confirm");

        public static string CancelText => Resolver.Resolve("CANCEL.TEXT", "Cancel");

        public static string OkText => Resolver.Resolve("OK.TEXT", "Ok");

        /// <summary>
        /// UnrecognisedContentTitle and UnrecognisedContentMessage have the same paired text.
        /// </summary>
        public static string UnrecognisedContentTitle => Resolver.Resolve("UNRECOGNISED.CONTENT.TITLE", "Unrecognised Content");

        public static string UnrecognisedContentMessage => Resolver.Resolve("UNRECOGNISED.CONTENT.MESSAGE", "Unrecognised Content");

        /// <summary>
        /// DOLCommandText and DOLEntryListViewTitle share the long form, while DOLEntryListTitle
        /// holds the short form.
        /// </summary>
        public static string DOLCommandText => Resolver.Resolve("DOL.COMMAND.TEXT", "Daily Occurrence Log");

        public static string DOLEntryListViewTitle => Resolver.Resolve("DOL.ENTRY.LIST.VIEW.TITLE", "Daily Occurrence Log");

        public static string DOLEntryListTitle => Resolver.Resolve("DOL.ENTRY.LIST.TITLE", "DOL");

        public static string AddEntryCommandText => Resolver.Resolve("ADD.ENTRY.COMMAND.TEXT", "Add Entry");

        public static string AddCommentCommandText => Resolver.Resolve("ADD.COMMENT.COMMAND.TEXT", "Add Comment");

        public static string DOLEntryViewTitle => Resolver.Resolve("DOL.ENTRY.VIEW.TITLE", "DOL Entry");

        /// <summary>
        /// Ends with a colon, the same paired text as CommentsLabelText further down, under a
        /// separate key.
        /// </summary>
        public static string CommentsCountText => Resolver.Resolve("COMMENTS.COUNT.TEXT", "Comments:");

        public static string DeleteCommandText => Resolver.Resolve("DELETE.COMMAND.TEXT", "Delete");

        public static string CheckpointRequiredTitle => Resolver.Resolve("CHECKPOINT.REQUIRED.TITLE", "Checkpoint Required");

        /// <summary>
        /// A one-sentence rule with no format items.
        /// </summary>
        public static string CheckpointRequiredMessage => Resolver.Resolve("CHECKPOINT.REQUIRED.MESSAGE", "You must scan a checkpoint before you can complete this SmartForm");

        public static string SmartDocsCommandText => Resolver.Resolve("SMARTDOCS.COMMAND.TEXT", "SmartDocs");

        public static string PullToRefreshCommandText => Resolver.Resolve("PULL.TO.REFRESH.COMMAND.TEXT", "Refresh");

        public static string ValidationErrorTitle => Resolver.Resolve("VALIDATION.ERROR.TITLE", "Information Insufficient");

        /// <summary>
        /// The title is the question and the message states what happens next.
        /// </summary>
        public static string QuitTaskTypeTitle => Resolver.Resolve("QUIT.TASK.TYPE.TITLE", "Are you sure you want to Quit?");

        public static string QuitTaskTypeMessage => Resolver.Resolve("QUIT.TASK.TYPE.MESSAGE", "All information entered will be lost");

        public static string LocationServicesOff => Resolver.Resolve("LOCATION.SERVICES.OFF", "Location Services Off");

        public static string PowerSavingOnCommandText => Resolver.Resolve("POWERSAVINGON.COMMAND.TEXT", "Power Saving On");

        public static string TaskTypeViewTitle => Resolver.Resolve("TASK.TYPE.VIEW.TITLE", "SmartForms");

        /// <summary>
        /// One title is shared by both the arrive and the depart prompts. The arrive prompt's
        /// answers are ArriveOkText and TravelCancelCancelText further down.
        /// </summary>
        public static string AreYouSureArriveDepartTitle => Resolver.Resolve("ARE.YOU.SURE.ARRIVE.DEPART.TITLE", "Are you sure?");

        public static string AreYouSureArriveMessage => Resolver.Resolve("ARE.YOU.SURE.ARRIVE.MESSAGE", "Would you like to arrive or travel cancel?");

        public static string AreYouSureDepartMessage => Resolver.Resolve("ARE.YOU.SURE.DEPART.MESSAGE", "Are you sure you want to depart?");

        public static string DisplayNotesCommandText => Resolver.Resolve("DISPLAY.NOTES.COMMAND.TEXT", "Display Notes");

        /// <summary>
        /// IsTravellingToStateText and IsArrivedStateText are the two state labels for the same
        /// travel flow.
        /// </summary>
        public static string IsTravellingToStateText => Resolver.Resolve("IS.TRAVELLING.TO.STATE.TEXT", "En Route");

        public static string IsArrivedStateText => Resolver.Resolve("IS.ARRIVED.STATE.TEXT", "Arrived");

        public static string PendingCheckpointTitle => Resolver.Resolve("PENDING.CHECKPOINT.TITLE", "Pending Checkpoint");

        /// <summary>
        /// One format item. Formatted with "Gate 3", it reads "Pending checkpoint is incomplete.
        /// Please scan Gate 3 to continue the task".
        /// </summary>
        public static string PendingCheckpointMessage => Resolver.Resolve("PENDING.CHECKPOINT.MESSAGE", "Pending checkpoint is incomplete. Please scan {0} to continue the task");

        public static string TaskStillInProgressTitle => Resolver.Resolve("TASK.STILL.IN.PROGRESS.TITLE", "Task Still In Progress");

        /// <summary>
        /// No format items. The task name is not inserted into this message.
        /// </summary>
        public static string TaskStillInProgressMessage => Resolver.Resolve("TASK.STILL.IN.PROGRESS.MESSAGE", "Please complete the current task before ending your shift");

        public static string TaskNotDueTitle => Resolver.Resolve("TASK.NOT.DUE.TITLE", "Task Not Due");

        public static string TaskNotDueMessage => Resolver.Resolve("TASK.NOT.DUE.MESSAGE", "This task cannot be started at this time");

        public static string CheckpointsMissedTitle => Resolver.Resolve("CHECKPOINTS.MISSED.TITLE", "Checkpoints Missed");

        /// <summary>
        /// CheckpointsMissedMessage and CheckpointsMissedContactMessage are separate sentences,
        /// each under its own key.
        /// </summary>
        public static string CheckpointsMissedMessage => Resolver.Resolve("CHECKPOINTS.MISSED.MESSAGE", "Please process the remaining checkpoints before ending the task");

        public static string ContinueOkText => Resolver.Resolve("CONTINUE.OK.TEXT", "Continue");

        /// <summary>
        /// The property's key follows a Cancel naming while the paired text reads "End Task". The
        /// name says which button slot it fills, not what it says.
        /// </summary>
        public static string EndTaskCancelText => Resolver.Resolve("END.TASK.CANCEL.TEXT", "End Task");

        public static string CheckpointsMissedContactMessage => Resolver.Resolve("CHECKPOINTS.MISSED.CONTACT.MESSAGE", "Please contact the control room if you need help");

        public static string LogonScanRequiredTitle => Resolver.Resolve("LOGON.SCAN.REQUIRED.TITLE", "Logon Scan Required");

        public static string LogonScanRequiredMessage => Resolver.Resolve("LOGON.SCAN.REQUIRED.MESSAGE", "Please scan a logon tag to continue");

        public static string ArriveOkText => Resolver.Resolve("ARRIVE.OK.TEXT", "Arrive");

        /// <summary>
        /// Same naming split as EndTaskCancelText: a cancel-slot key with "Travel Cancel" wording.
        /// </summary>
        public static string TravelCancelCancelText => Resolver.Resolve("TRAVEL.CANCEL.CANCEL.TEXT", "Travel Cancel");

        public static string PleaseSelectATaskTitle => Resolver.Resolve("PLEASE.SELECT.A.TASK.TITLE", "Please Select a Task");

        public static string PleaseSelectATaskMessage => Resolver.Resolve("PLEASE.SELECT.A.TASK.MESSAGE", "Please select a task to begin scanning checkpoints");

        public static string WrongCheckpointTitle => Resolver.Resolve("WRONG.CHECKPOINT.TITLE", "Wrong Checkpoint");

        /// <summary>
        /// Two format items in a fixed order. Formatted with "Gate 2" and "Gate 3", it reads "This
        /// checkpoint is Gate 2. Please scan Gate 3 to continue the task". Swapping the arguments
        /// swaps which checkpoint is blamed.
        /// </summary>
        public static string WrongCheckpointMessage => Resolver.Resolve("WRONG.CHECKPOINT.MESSAGE", "This checkpoint is {0}. Please scan {1} to continue the task");

        /// <summary>
        /// The key spells CAN.NOT with a dot between the words, unlike the property name. Resolver
        /// data has to match that spelling.
        /// </summary>
        public static string CannotRegisterScanMessage => Resolver.Resolve("CAN.NOT.REGISTER.SCAN.MESSAGE", "Cannot register scan until current task has been completed");

        public static string CheckpointNotInTaskTitle => Resolver.Resolve("CHECKPOINT.NOT.IN.TASK.TITLE", "Checkpoint Not In Task");

        public static string CheckpointNotInTaskMessage => Resolver.Resolve("CHECKPOINT.NOT.IN.TASK.MESSAGE", "You have scanned a checkpoint that is not in the task");

        public static string CheckpointNotDueTitle => Resolver.Resolve("CHECKPOINT.NOT.DUE.TITLE", "Checkpoint Not Due");

        /// <summary>
        /// One format item for the earliest allowed time. Formatted with "14:30", it ends
        /// "...cannot be scanned until 14:30".
        /// </summary>
        public static string CheckpointNotDueMessage => Resolver.Resolve("CHECKPOINT.NOT.DUE.MESSAGE", "You have scanned the checkpoint too early. This checkpoint cannot be scanned until {0}");

        public static string TaskNotArrivedAtTitle => Resolver.Resolve("TASK.NOT.ARRIVED.AT.TITLE", "Task Not Arrived At");

        public static string TaskNotArrivedAtMessage => Resolver.Resolve("TASK.NOT.ARRIVED.AT.MESSAGE", "You have scanned a checkpoint where the task has not been arrived at");

        public static string PleaseWaitTitle => Resolver.Resolve("PLEASE.WAIT.TITLE", "Please Wait");

        /// <summary>
        /// The waiting period is written into the literal as 10 seconds, not passed as a format
        /// item, so a different period needs a different text from the resolver.
        /// </summary>
        public static string PleaseWaitSameCheckpointTagMessage => Resolver.Resolve("PLEASE.WAIT.SAME.CHECKPOINT.TAG.MESSAGE", "Please wait 10 seconds before scanning the same Checkpoint Tag");

        /// <summary>
        /// Same fixed 10-second wording as the checkpoint-tag message above, here about tapping a
        /// task.
        /// </summary>
        public static string PleaseWaitSameTaskMessage => Resolver.Resolve("PLEASE.WAIT.SAME.TASK.MESSAGE", "Please wait 10 seconds before tapping the same Task");

        /// <summary>
        /// This message and the two PleaseComplete...Message texts further down all explain why
        /// another checkpoint cannot be scanned yet, each with its own reason and key.
        /// </summary>
        public static string PleaseClosePopupMessage => Resolver.Resolve("PLEASE.CLOSE.POPUP.MESSAGE", "Please close the previous checkpoint popup before scanning another checkpoint");

        public static string UnableToEndShiftMessage => Resolver.Resolve("UNABLE.TO.END.SHIFT.MESSAGE", "Unable to end the shift");

        public static string NetworkConnectionErrorTitle => Resolver.Resolve("NETWORK.CONNECTION.ERROR.TITLE", "Network Connection");

        /// <summary>
        /// A single long message with no format items.
        /// </summary>
        public static string NetworkConnectionErrorMessage => Resolver.Resolve("NETWORK.CONNECTION.ERROR.MESSAGE", "A problem was encountered with the network connection. Please ensure that you are connected to WiFi or have mobile data enabled and then try again.");

        public static string ScanFormattedTagMessage => Resolver.Resolve("SCAN.FORMATTED.TAG.MESSAGE", "Please scan a formatted tag");

        /// <summary>
        /// ScanFormattedTagMessage and ScanLogonCheckpointTagMessage are separate keys for a tag
        /// that has no format and a tag of the wrong kind.
        /// </summary>
        public static string ScanLogonCheckpointTagMessage => Resolver.Resolve("SCAN.LOGON.CHECKPOINT.TAG.MESSAGE", "Please scan either a Logon or Checkpoint Tag");

        public static string InvalidCheckpointMessage => Resolver.Resolve("INVALID.CHECKPOINT.MESSAGE", "Invalid Checkpoint");

        public static string RemovingSmartFormsText => Resolver.Resolve("REMOVING.SMARTFORMS.TEXT", "Removing SmartForms");

        public static string SavingSmartFormsText => Resolver.Resolve("SAVING.SMARTFORMS.TEXT", "Saving SmartForms");

        public static string ConfirmInprogressShiftEndTitle => Resolver.Resolve("CONFIRM.INPROGRESS.SHIFT.END.TITLE", "Confirm End");

        public static string ConfirmInprogressShiftEndMessage => Resolver.Resolve("CONFIRM.INPROGRESS.SHIFT.END.MESSAGE", "A task is currently in progress, are you sure you want to end?");

        /// <summary>
        /// BlankTagTitle comes after BlankTagMessage here, but each is still a separate key.
        /// </summary>
        public static string BlankTagMessage => Resolver.Resolve("BLANK.TAG.MESSAGE", "This tag contains no data");

        public static string BlankTagTitle => Resolver.Resolve("BLANK.TAG.TITLE", "Blank Tag");

        /// <summary>
        /// The checkpoint failure text asks for the tick icon to be tapped, while the logon failure
        /// text asks for missing details. The two modes fail for different reasons.
        /// </summary>
        public static string TagWriterModeCheckpointFailureTitle => Resolver.Resolve("TAG.WRITER.MODE.CHECKPOINT.FAILURE.TITLE", "Validation Required");

        public static string TagWriterModeCheckpointFailureMessage => Resolver.Resolve("TAG.WRITER.MODE.CHECKPOINT.FAILURE.MESSAGE", "Please tap the tick icon to validate the entered details");

        public static string TagWriterModeLogonFailureTitle => Resolver.Resolve("TAG.WRITER.MODE.LOGON.FAILURE.TITLE", "Details Missing");

        public static string TagWriterModeLogonFailureMessage => Resolver.Resolve("TAG.WRITER.MODE.LOGON.FAILURE.MESSAGE", "Please ensure all details are provided");

        /// <summary>
        /// The erase, logon and checkpoint read-only pairs have identical paired texts under six
        /// separate keys, so rewording a write-protected tag message means changing all six.
        /// </summary>
        public static string TagWriterModeEraseReadOnlyTagDiscoveredTitle => Resolver.Resolve("TAG.WRITER.MODE.ERASE.READ.ONLY.TAG.DISCOVERED.TITLE", "Write Protected");

        public static string TagWriterModeEraseReadOnlyTagDiscoveredMessage => Resolver.Resolve("TAG.WRITER.MODE.ERASE.READ.ONLY.TAG.DISCOVERED.MESSAGE", "The tag is write protected and cannot be changed");

        public static string TagWriterModeLogonReadOnlyTagDiscoveredTitle => Resolver.Resolve("TAG.WRITER.MODE.LOGON.READ.ONLY.TAG.DISCOVERED.TITLE", "Write Protected");

        public static string TagWriterModeLogonReadOnlyTagDiscoveredMessage => Resolver.Resolve("TAG.WRITER.MODE.LOGON.READ.ONLY.TAG.DISCOVERED.MESSAGE", "The tag is write protected and cannot be changed");

        public static string TagWriterModeCheckpointReadOnlyTagDiscoveredTitle => Resolver.Resolve("TAG.WRITER.MODE.CHECKPOINT.READ.ONLY.TAG.DISCOVERED.TITLE", "Write Protected");

        public static string TagWriterModeCheckpointReadOnlyTagDiscoveredMessage => Resolver.Resolve("TAG.WRITER.MODE.CHECKPOINT.READ.ONLY.TAG.DISCOVERED.MESSAGE", "The tag is write protected and cannot be changed");

        /// <summary>
        /// Title and message for waiting on a download before ending.
        /// </summary>
        public static string DownloadingSmartFormsTitle => Resolver.Resolve("DOWNLOADING.SMARTFORMS.TITLE", "Downloading SmartForms");

        public static string PleaseWaitDownloadingSmartFormsMessage => Resolver.Resolve("PLEASE.WAIT.DOWNLOADING.SMARTFORMS.MESSAGE", "Please wait for the device to finish downloading SmartForms before ending");

        public static string WorkloadOptionsCommandText => Resolver.Resolve("WORKLOAD.OPTIONS.COMMAND.TEXT", "Work Options");

        public static string ImageUploadCommandText => Resolver.Resolve("IMAGE.UPLOAD.COMMAND.TEXT", "Upload Photo");

        /// <summary>
        /// Ends in three dots and has no format items.
        /// </summary>
        public static string CreatingFormText => Resolver.Resolve("CREATING.FORM.TEXT", "Creating form, please wait...");

        public static string CreatingWorkflowText => Resolver.Resolve("CREATING.WORKFLOW.TEXT", "Creating Workflow");

        /// <summary>
        /// Up, Down, End and Beginning are four separate keys. MoveUpCommandText and
        /// MoveDownCommandText further down have longer wording for their own actions.
        /// </summary>
        public static string UpCommandText => Resolver.Resolve("UP.COMMAND.TEXT", "Up");

        public static string DownCommandText => Resolver.Resolve("DOWN.COMMAND.TEXT", "Down");

        public static string EndCommandText => Resolver.Resolve("END.COMMAND.TEXT", "End");

        public static string BeginningCommandText => Resolver.Resolve("BEGINNING.COMMAND.TEXT", "Beginning");

        public static string SmartDocViewTitle => Resolver.Resolve("SMART.DOC.VIEW.TITLE", "SmartDoc");

        public static string EstimotePermissionDeniedText => Resolver.Resolve("ESTIMOTE.PERMISSION.DENIED.TEXT", "SmartBeacons Mode : Off");

        /// <summary>
        /// Has the same paired text as CheckCallDueText further down, under a different key.
        /// </summary>
        public static string CheckCallPromptText => Resolver.Resolve("CHECK.CALL.PROMPT.TEXT", "Your check call is now due");

        public static string ManualCompletionNotAllowedTitle => Resolver.Resolve("MANUAL.COMPLETION.NOT.ALLOWED.TITLE", "Manual Completion");

        public static string ManualCompletionNotAllowedMessage => Resolver.Resolve("MANUAL.COMPLETION.NOT.ALLOWED.MESSAGE", "Manual completion not allowed");

        public static string SmartFormCommandText => Resolver.Resolve("SMART.FORM.COMMAND.TEXT", "SmartForm");

        public static string SmartFormQuestionsCommandText => Resolver.Resolve("SMART.FORM.QUESTIONS.COMMAND.TEXT", "Questions");

        /// <summary>
        /// The SmartForm and Questions variants differ only in the noun.
        /// </summary>
        public static string PleaseCompleteSmartFormMessage => Resolver.Resolve("PLEASE.COMPLETE.SMARTFORM.MESSAGE", "Please complete the SmartForm before scanning another checkpoint");

        public static string PleaseCompleteQuestionsMessage => Resolver.Resolve("PLEASE.COMPLETE.QUESTIONS.MESSAGE", "Please complete the Questions before scanning another checkpoint");

        public static string DisplayPopupCommandText => Resolver.Resolve("DISPLAY.POPUP.COMMAND.TEXT", "Display Popup");

        /// <summary>
        /// RostersCommandText's paired text is "My Roster", while RostersViewTitle's is "Rosters".
        /// The caption and the screen title are worded independently.
        /// </summary>
        public static string RostersCommandText => Resolver.Resolve("ROSTERS.COMMAND.TEXT", "My Roster");

        public static string HomeViewTitle => Resolver.Resolve("HOME.VIEW.TITLE", "Home");

        public static string ComingSoonPlaceholder => Resolver.Resolve("COMING.SOON.PLACEHOLDER", "Coming Soon");

        /// <summary>
        /// A one-letter paired text. AbsencesCompletedText further down has the same letter under a
        /// different key, so each can be changed alone.
        /// </summary>
        public static string RostersConfirmedText => Resolver.Resolve("ROSTERS.CONFIRMED.TEXT", "C");

        public static string RostersScheduledText => Resolver.Resolve("ROSTERS.SCHEDULED.TEXT", "S");

        public static string CallControlRoomCommandText => Resolver.Resolve("CALL.CONTROL.ROOM.COMMAND.TEXT", "Call Control Room");

        /// <summary>
        /// ControlRoomContactName, ControlRoomTelephoneNumberTitle, ControlRoomEmailSubject and
        /// ControlRoomEmailBody all have "Control Room" as paired text under separate keys.
        /// </summary>
        public static string ControlRoomContactName => Resolver.Resolve("CONTROL.ROOM.CONTACT.NAME", "Control Room");

        public static string CreateCallControlRoomContactCommandText => Resolver.Resolve("CREATE.CALL.CONTROL.ROOM.CONTACT.COMMAND.TEXT", "Create Call Control Room Contact");

        /// <summary>
        /// The no-number and no-address titles reuse the command captions' wording, but under their
        /// own keys.
        /// </summary>
        public static string NoControlRoomTelephoneNumberTitle => Resolver.Resolve("NO.CONTROL.ROOM.TELEPHONE.NUMBER.TITLE", "Call Control Room");

        public static string NoControlRoomTelephoneNumberMessage => Resolver.Resolve("NO.CONTROL.ROOM.TELEPHONE.NUMBER.MESSAGE", "No Control Room Telephone Number Defined.");

        public static string ControlRoomTelephoneNumberTitle => Resolver.Resolve("CONTROL.ROOM.TELEPHONE.NUMBER.TITLE", "Control Room");

        public static string MyMessagesCommandText => Resolver.Resolve("MY.MESSAGES.COMMAND.TEXT", "My Messages");

        public static string EmailControlRoomCommandText => Resolver.Resolve("EMAIL.CONTROL.ROOM.COMMAND.TEXT", "Email Control Room");

        public static string NoControlRoomEmailAddressTitle => Resolver.Resolve("NO.CONTROL.ROOM.EMAIL.ADDRESS.TITLE", "Email Control Room");

        public static string NoControlRoomEmailAddressMessage => Resolver.Resolve("NO.CONTROL.ROOM.EMAIL.ADDRESS.MESSAGE", "No Control Room Email Address Defined.");

        public static string ControlRoomEmailSubject => Resolver.Resolve("CONTROL.ROOM.EMAIL.SUBJECT", "Control Room");

        public static string ControlRoomEmailBody => Resolver.Resolve("CONTROL.ROOM.EMAIL.BODY", "Control Room");

        /// <summary>
        /// The My... captions from here are menu wordings, each under a separate key.
        /// </summary>
        public static string RequestOvertimeCommandText => Resolver.Resolve("REQUEST.OVERTIME.COMMAND.TEXT", "Request Overtime");

        public static string MyCertificatesCommandText => Resolver.Resolve("MY.CERTIFICATES.COMMAND.TEXT", "My Certificates");

        public static string MyHolidaysCommandText => Resolver.Resolve("MY.HOLIDAYS.COMMAND.TEXT", "My Holidays");

        public static string PlaceOrderCommandText => Resolver.Resolve("PLACE.ORDER.COMMAND.TEXT", "Place Order");

        public static string MyExtraWorkCommandText => Resolver.Resolve("MY.EXTRA.WORK.COMMAND.TEXT", "My Extra Work");

        /// <summary>
        /// RosterErrorTitle/Message and RostersErrorTitle/Message further down have identical
        /// paired texts; the singular and plural keys are distinct.
        /// </summary>
        public static string RosterErrorTitle => Resolver.Resolve("ROSTER.ERROR.TITLE", "Error");

        public static string RosterErrorMessage => Resolver.Resolve("ROSTER.ERROR.MESSAGE", "Error, please try again later");

        public static string RosterNoConnectivityTitle => Resolver.Resolve("ROSTER.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string RosterNoConnectivityMessage => Resolver.Resolve("ROSTER.NO.CONNECTIVITY.MESSAGE", "You cannot confirm a shift whilst your device has no signal. Please move to an area of better coverage and try again");

        /// <summary>
        /// RequestShiftStartErrorTitle and RequestShiftEndErrorTitle have titles only. No matching
        /// message property exists in this class.
        /// </summary>
        public static string RequestShiftStartErrorTitle => Resolver.Resolve("REQUEST.SHIFT.START.ERROR.TITLE", "Shift Start");

        public static string RequestShiftEndErrorTitle => Resolver.Resolve("REQUEST.SHIFT.END.ERROR.TITLE", "Shift End");

        /// <summary>
        /// The roster status texts come as a set of eight, one key per status. A caller mapping a
        /// status to wording has to read the matching property.
        /// </summary>
        public static string RosterStatusTextUnconfirmed => Resolver.Resolve("ROSTER.STATUS.TEXT.UNCONFIRMED", "Unconfirmed");

        public static string RosterStatusTextConfirmed => Resolver.Resolve("ROSTER.STATUS.TEXT.CONFIRMED", "Confirmed");

        public static string RosterStatusTextNulled => Resolver.Resolve("ROSTER.STATUS.TEXT.NULLED", "Nulled");

        /// <summary>
        /// The paired text has no space, unlike InProgressCommandText's "In Progress".
        /// </summary>
        public static string RosterStatusTextInProgress => Resolver.Resolve("ROSTER.STATUS.TEXT.INPROGRESS", "InProgress");

        public static string RosterStatusTextCompleted => Resolver.Resolve("ROSTER.STATUS.TEXT.COMPLETED", "Completed");

        public static string RosterStatusTextDropping => Resolver.Resolve("ROSTER.STATUS.TEXT.DROPPING", "Dropping");

        public static string RosterStatusTextDropped => Resolver.Resolve("ROSTER.STATUS.TEXT.DROPPED", "Dropped");

        public static string RosterStatusTextScheduled => Resolver.Resolve("ROSTER.STATUS.TEXT.SCHEDULED", "Scheduled");

        /// <summary>
        /// DownloadText and Download3Text have the same paired text under different keys.
        /// Download1Text, Download2Text and Download3Text end in one, two and three dots
        /// respectively.
        /// </summary>
        public static string DownloadText => Resolver.Resolve("DOWNLOAD.TEXT", "Retrieving your update, please wait...");

        public static string Download1Text => Resolver.Resolve("DOWNLOAD.1.TEXT", "Retrieving your update, please wait.");

        public static string Download2Text => Resolver.Resolve("DOWNLOAD.2.TEXT", "Retrieving your update, please wait..");

        public static string Download3Text => Resolver.Resolve("DOWNLOAD.3.TEXT", "Retrieving your update, please wait...");

        /// <summary>
        /// RostersViewTitle's paired text differs from RostersCommandText's.
        /// </summary>
        public static string RostersViewTitle => Resolver.Resolve("ROSTERS.VIEW.TITLE", "Rosters");

        public static string RostersNoConnectivityTitle => Resolver.Resolve("ROSTERS.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string RostersNoConnectivityMessage => Resolver.Resolve("ROSTERS.NO.CONNECTIVITY.MESSAGE", "You cannot confirm shifts whilst your device has no signal. Please move to an area of better coverage and try again");

        public static string RostersErrorTitle => Resolver.Resolve("ROSTERS.ERROR.TITLE", "Error");

        public static string RostersErrorMessage => Resolver.Resolve("ROSTERS.ERROR.MESSAGE", "Error, please try again later");

        /// <summary>
        /// ConfirmedRostersTitle, ScheduledRostersTitle and CompletedRostersTitle are the short
        /// group headings. ConfirmedRostersText and ScheduledRostersText further down hold longer
        /// forms.
        /// </summary>
        public static string ConfirmedRostersTitle => Resolver.Resolve("CONFIRMED.ROSTERS.TITLE", "Confirmed");

        public static string ScheduledRostersTitle => Resolver.Resolve("SCHEDULED.ROSTERS.TITLE", "Scheduled");

        public static string CompletedRostersTitle => Resolver.Resolve("COMPLETED.ROSTERS.TITLE", "Completed");

        public static string PleaseWaitText => Resolver.Resolve("PLEASE.WAIT.TEXT", "Please Wait...");

        public static string HomeCommandText => Resolver.Resolve("HOME.COMMAND.TEXT", "Home");

        /// <summary>
        /// PendingAbsencesTitle and CompletedAbsencesTitle are the short headings for the two
        /// absence groups.
        /// </summary>
        public static string PendingAbsencesTitle => Resolver.Resolve("PENDING.ABSENCES.TITLE", "Pending");

        public static string CompletedAbsencesTitle => Resolver.Resolve("COMPLETED.ABSENCES.TITLE", "Completed");

        /// <summary>
        /// FromPrefixText and ToPrefixText end with a colon, so the text that follows reads as
        /// "From: ..." and "To: ...".
        /// </summary>
        public static string FromPrefixText => Resolver.Resolve("FROM.PREFIX.TEXT", "From:");

        /// <summary>
        /// Two format items. Formatted with "Monday" and "AM Only", it reads "Monday (AM Only)".
        /// AbsenceToText has the identical shape under its own key.
        /// </summary>
        public static string AbsenceFromText => Resolver.Resolve("ABSENCE.FROM.TEXT", "{0} ({1})");

        public static string ToPrefixText => Resolver.Resolve("TO.PREFIX.TEXT", "To:");

        public static string AbsenceToText => Resolver.Resolve("ABSENCE.TO.TEXT", "{0} ({1})");

        public static string AddCommandText => Resolver.Resolve("ADD.COMMAND.TEXT", "Add");

        public static string MyHolidaysViewTitle => Resolver.Resolve("MY.HOLIDAYS.VIEW.TITLE", "My Holidays");

        /// <summary>
        /// The three part-day texts are separate keys. PartDayOptionInfoMorningOnlyText and
        /// PartDayOptionInfoAfternoonOnlyText use abbreviations while the all-day text is written
        /// out.
        /// </summary>
        public static string PartDayOptionInfoAllDayText => Resolver.Resolve("PART.DAY.OPTION.INFO.ALL.DAY.TEXT", "All Day");

        public static string PartDayOptionInfoMorningOnlyText => Resolver.Resolve("PART.DAY.OPTION.INFO.MORNING.ONLY.TEXT", "AM Only");

        public static string PartDayOptionInfoAfternoonOnlyText => Resolver.Resolve("PART.DAY.OPTION.INFO.AFTERNOON.ONLY.TEXT", "PM Only");

        public static string AbsenceDescriptionText => Resolver.Resolve("ABSENCE.DESCRIPTION.TEXT", "Description");

        /// <summary>
        /// The success title says holiday while the property and key say absence. The wording and
        /// the key are independent.
        /// </summary>
        public static string AbsenceChangeSuccessTitle => Resolver.Resolve("ABSENCE.CHANGE.SUCCESS.TITLE", "Holiday Request");

        public static string AbsenceChangeSuccessMessage => Resolver.Resolve("ABSENCE.CHANGE.SUCCESS.MESSAGE", "Absence Change Success");

        public static string AbsenceChangeFailureTitle => Resolver.Resolve("ABSENCE.CHANGE.FAILURE.TITLE", "Absence Change Failure");

        /// <summary>
        /// The Absences (plural) and Absence (singular) connectivity and error pairs are four
        /// distinct keys with near-identical wording.
        /// </summary>
        public static string AbsencesNoConnectivityTitle => Resolver.Resolve("ABSENCES.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string AbsencesNoConnectivityMessage => Resolver.Resolve("ABSENCES.NO.CONNECTIVITY.MESSAGE", "You cannot change absences whilst your device has no signal. Please move to an area of better coverage and try again");

        public static string AbsencesErrorTitle => Resolver.Resolve("ABSENCES.ERROR.TITLE", "Error");

        public static string AbsencesErrorMessage => Resolver.Resolve("ABSENCES.ERROR.MESSAGE", "Error, please try again later");

        /// <summary>
        /// BalanceCommandText and AbsenceBalanceTitle share paired text under two keys.
        /// </summary>
        public static string BalanceCommandText => Resolver.Resolve("BALANCE.COMMAND.TEXT", "Balance");

        public static string AbsenceBalanceTitle => Resolver.Resolve("ABSENCE.BALANCE.TITLE", "Balance");

        /// <summary>
        /// Single-letter paired texts. AbsencesCompletedText matches RostersConfirmedText's letter,
        /// but the two keys are unrelated.
        /// </summary>
        public static string AbsencesPendingText => Resolver.Resolve("ABSENCES.PENDING.TEXT", "P");

        public static string AbsencesCompletedText => Resolver.Resolve("ABSENCES.COMPLETED.TEXT", "C");

        public static string AbsenceNoConnectivityTitle => Resolver.Resolve("ABSENCE.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string AbsenceNoConnectivityMessage => Resolver.Resolve("ABSENCE.NO.CONNECTIVITY.MESSAGE", "You cannot change an absence whilst your device has no signal. Please move to an area of better coverage and try again");

        public static string AbsenceErrorTitle => Resolver.Resolve("ABSENCE.ERROR.TITLE", "Error");

        public static string AbsenceErrorMessage => Resolver.Resolve("ABSENCE.ERROR.MESSAGE", "Error, please try again later");

        /// <summary>
        /// The title has no format items, and the message carries the time.
        /// </summary>
        public static string ShiftEndNotDueTitle => Resolver.Resolve("SHIFT.END.NOT.DUE.TITLE", "End Not Due");

        /// <summary>
        /// One format item for the earliest end time. Formatted with "17:00", it ends "You cannot
        /// end until 17:00".
        /// </summary>
        public static string ShiftEndNotDueMessage => Resolver.Resolve("SHIFT.END.NOT.DUE.MESSAGE", "You have attempted to end too early. You cannot end until {0}");

        /// <summary>
        /// One format item. Formatted with "Holiday", it reads "Add Holiday". AbsenceTitle has the
        /// same shape under its own key.
        /// </summary>
        public static string AbsenceViewTitle => Resolver.Resolve("ABSENCE.VIEW.TITLE", "Add {0}");

        public static string AbsenceTitle => Resolver.Resolve("ABSENCE.TITLE", "Add {0}");

        public static string TaskListNoConnectivityTitle => Resolver.Resolve("ROSTERS.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string TaskListNoConnectivityMessage => Resolver.Resolve("ROSTERS.NO.CONNECTIVITY.MESSAGE", "You cannot refresh your workflow whilst your device has no signal. Please move to an area of better coverage and try again");

        /// <summary>
        /// TaskListErrorTitle and TaskListErrorMessage have the same paired texts as the roster and
        /// absence error pairs, but their own keys.
        /// </summary>
        public static string TaskListErrorTitle => Resolver.Resolve("TASK.LIST.ERROR.TITLE", "Error");

        public static string TaskListErrorMessage => Resolver.Resolve("TASK.LIST.ERROR.MESSAGE", "Error, please try again later");

        /// <summary>
        /// HomeNoConnectivityMessage follows the shared no-signal sentence pattern, with its own
        /// opening clause.
        /// </summary>
        public static string HomeNoConnectivityTitle => Resolver.Resolve("HOME.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string HomeNoConnectivityMessage => Resolver.Resolve("HOME.NO.CONNECTIVITY.MESSAGE", "Update unavailable whilst your device has no signal. Please move to an area of better coverage and try again");

        public static string HomeErrorTitle => Resolver.Resolve("HOME.ERROR.TITLE", "Error");

        public static string HomeErrorMessage => Resolver.Resolve("HOME.ERROR.MESSAGE", "Error, please try again later");

        /// <summary>
        /// AdvancedCommandText is a caption only, separate from AdvancedNavigationPlaceholder
        /// further down.
        /// </summary>
        public static string AdvancedCommandText => Resolver.Resolve("ADVANCED.COMMAND.TEXT", "Advanced");

        /// <summary>
        /// Close in wording to MockGeoLocationProviderIssueText further down, but a separate key
        /// with a longer sentence.
        /// </summary>
        public static string MockProviderEnabledMessage => Resolver.Resolve("MOCK.PROVIDER.ENABLED.MESSAGE", "Please disable the mock GPS setting and try again.");

        public static string StartCommandText => Resolver.Resolve("START.COMMAND.TEXT", "Start");

        /// <summary>
        /// Pairs with StartCommandText, whose caption the instruction names.
        /// </summary>
        public static string ScanTagStartButtonInstructionsText => Resolver.Resolve("SCAN.TAG.START.BUTTON.INSTRUCTIONS.TEXT", "Tap the Start button to scan tags");

        public static string EditCommandText => Resolver.Resolve("EDIT.COMMAND.TEXT", "Edit");

        /// <summary>
        /// Edit, Export and Remove are separate caption keys. EditTaskTypeCommandText and
        /// RemoveTaskTypeCommandText further down have longer wording for the form-level actions.
        /// </summary>
        public static string ExportCommandText => Resolver.Resolve("EXPORT.COMMAND.TEXT", "Export");

        public static string RemoveCommandText => Resolver.Resolve("REMOVE.COMMAND.TEXT", "Remove");

        public static string EditTaskTypeCommandText => Resolver.Resolve("EDIT.TASK.TYPE.COMMAND.TEXT", "Edit SmartForm");

        /// <summary>
        /// SiteIdentificationNumberPromptCommandText and
        /// DisplaySiteIdentificationNumberPromptCommandText have different paired texts; the latter
        /// uses an abbreviation.
        /// </summary>
        public static string SiteIdentificationNumberPromptCommandText => Resolver.Resolve("SITE.IDENTIFICATION.NUMBER.PROMPT.COMMAND.TEXT", "Site Identification Number Prompt");

        public static string SiteIdentificationNumberPromptText => Resolver.Resolve("SITE.IDENTIFICATION.NUMBER.PROMPT.TEXT", "Site Identification Number");

        public static string UnableToStartShiftMessage => Resolver.Resolve("UNABLE.TO.START.SHIFT.MESSAGE", "Unable to start the shift");

        public static string RosterDataFailureTitle => Resolver.Resolve("ROSTER.DATA.FAILURE.TITLE", "Roster Data Failure");

        /// <summary>
        /// The take-photo failure message points to the upload option. VideoCaptureFailureMessage
        /// further down mirrors it for video.
        /// </summary>
        public static string ImageCaptureFailureTitle => Resolver.Resolve("IMAGE.CAPTURE.FAILURE.TITLE", "Take Photo Failure");

        public static string ImageCaptureFailureMessage => Resolver.Resolve("IMAGE.CAPTURE.FAILURE.MESSAGE", "Your device does not have the ability to take a photo, please use the upload photo option instead");

        public static string DisplaySiteIdentificationNumberPromptCommandText => Resolver.Resolve("DISPLAY.SITE.IDENTIFICATION.NUMBER.PROMPT.COMMAND.TEXT", "Display SIN Prompt");

        /// <summary>
        /// DisplayRecentListCommandText and RecentListTitle share paired text.
        /// RecentListEmptyMessage covers the case where the list has nothing to show.
        /// </summary>
        public static string DisplayRecentListCommandText => Resolver.Resolve("DISPLAY.RECENT.LIST.COMMAND.TEXT", "Recent");

        public static string RecentListTitle => Resolver.Resolve("RECENT.LIST.TITLE", "Recent");

        public static string RecentListEmptyMessage => Resolver.Resolve("RECENT.LIST.EMPTY.MESSAGE", "No Recent Entries");

        /// <summary>
        /// UploaderThresholdReachedText and UploaderThresholdReachedTitle share paired text. The
        /// message explains what to wait for.
        /// </summary>
        public static string UploaderThresholdReachedText => Resolver.Resolve("UPLOADER.THRESHOLD.REACHED.TEXT", "Upload Threshold Reached");

        public static string UploaderThresholdReachedTitle => Resolver.Resolve("UPLOADER.THRESHOLD.REACHED.TITLE", "Upload Threshold Reached");

        public static string UploaderThresholdReachedMessage => Resolver.Resolve("UPLOADER.THRESHOLD.REACHED.MESSAGE", "Please wait for the pending upload count to reduce");

        /// <summary>
        /// The designer field placeholders from here are label texts, each under its own key.
        /// </summary>
        public static string TitlePlaceholder => Resolver.Resolve("TITLE.PLACEHOLDER", "Title");

        public static string PromptPlaceholder => Resolver.Resolve("PROMPT.PLACEHOLDER", "Prompt");

        public static string ValidationRulePlaceholder => Resolver.Resolve("VALIDATION.RULE.PLACEHOLDER", "Validation Rule");

        public static string ValidationErrorPlaceholder => Resolver.Resolve("VALIDATION.ERROR.PLACEHOLDER", "Validation Error");

        public static string KeyPlaceholder => Resolver.Resolve("KEY.PLACEHOLDER", "Key");

        public static string ValuePlaceholder => Resolver.Resolve("VALUE.PLACEHOLDER", "Value");

        /// <summary>
        /// The SmartDocs title/message pair covers the case where none are defined, with a separate
        /// error title.
        /// </summary>
        public static string NoSmartDocsTitle => Resolver.Resolve("NO.SMART.DOCS.TITLE", "SmartDocs");

        public static string NoSmartDocsMessage => Resolver.Resolve("NO.SMART.DOCS.MESSAGE", "No SmartDocs Defined");

        public static string NoSmartDocsErrorTitle => Resolver.Resolve("NO.SMART.DOCS.ERROR.TITLE", "SmartDocs Error");

        /// <summary>
        /// The key carries a SHIFT.ITEM prefix that the property name lacks. This and the next two
        /// colour keys have to be looked up by their full key strings.
        /// </summary>
        public static string IsDueBackgroundColour => Resolver.Resolve("SHIFT.ITEM.IS.DUE.BACKGROUND.COLOUR", "#FF759C3B");

        public static string IsLateBackgroundColour => Resolver.Resolve("SHIFT.ITEM.IS.LATE.BACKGROUND.COLOUR", "#FFF0862E");

        /// <summary>
        /// Has the same "#" literal as FaceDetectionFailureColor, FaceUnknownDetectedColor,
        /// FailedLogonColor and DefaultSmartFormDesignerTextColor, each under its own key.
        /// </summary>
        public static string IsVeryLateBackgroundColour => Resolver.Resolve("SHIFT.ITEM.IS.VERY.LATE.BACKGROUND.COLOUR", "#FFFF0000");

        /// <summary>
        /// The prompt and title are separate keys with different wording for the same configuration
        /// check.
        /// </summary>
        public static string CheckConfigurationPrompt => Resolver.Resolve("CHECK.CONFIGURATION.PROMPT", "Please check configuration");

        public static string CheckConfigurationTitle => Resolver.Resolve("CHECK.CONFIGURATION.TITLE", "Check Configuration");

        /// <summary>
        /// A question with no format items.
        /// </summary>
        public static string IsStationaryText => Resolver.Resolve("IS.STATIONARY.TEXT", "Are you still alive?");

        /// <summary>
        /// ChainPrefixPlaceholder, ChainSuffixPlaceholder and ChainOperationPlaceholder are the
        /// three chain fields, with ToggleCanChainCommandText as the caption for the toggle.
        /// </summary>
        public static string ChainPrefixPlaceholder => Resolver.Resolve("CHAIN.PREFIX.PLACEHOLDER", "Chain Prefix");

        public static string ChainSuffixPlaceholder => Resolver.Resolve("CHAIN.SUFFIX.PLACEHOLDER", "Chain Suffix");

        public static string ChainOperationPlaceholder => Resolver.Resolve("CHAIN.OPERATION.PLACEHOLDER", "Chain Operation");

        public static string VisiblePlaceholder => Resolver.Resolve("VISIBLE.PLACEHOLDER", "Visible");

        public static string FormatPlaceholder => Resolver.Resolve("FORMAT.PLACEHOLDER", "Format");

        public static string ToggleCanChainCommandText => Resolver.Resolve("TOGGLE.CAN.CHAIN.COMMAND.TEXT", "Chain");

        /// <summary>
        /// One format item. Formatted with 2, it ends "equal to or greater than 2". MaxCountError
        /// has the same shape with "less than".
        /// </summary>
        public static string MinCountError => Resolver.Resolve("MIN.COUNT.ERROR", "Please ensure the number of selected items is equal to or greater than {0}");

        public static string MaxCountError => Resolver.Resolve("MAX.COUNT.ERROR", "Please ensure the number of selected items is equal to or less than {0}");

        public static string ToggleCanBindCommandText => Resolver.Resolve("TOGGLE.CAN.BIND.COMMAND.TEXT", "Bind");

        public static string MatchPlaceholder => Resolver.Resolve("MATCH.PLACEHOLDER", "Match");

        /// <summary>
        /// The check-call, start and end reminders form three families of due, late and very-late
        /// title/message pairs. The titles repeat within a family while the messages differ in
        /// their last word.
        /// </summary>
        public static string CheckCallDueReminderTitle => Resolver.Resolve("CHECK.CALL.DUE.REMINDER.TITLE", "Check Call");

        /// <summary>
        /// One format item for the scheduled time. Formatted with "14:00", it reads "Your Check
        /// Call at 14:00 is now due". The late and very-late messages take the same single
        /// argument.
        /// </summary>
        public static string CheckCallDueReminderMessage => Resolver.Resolve("CHECK.CALL.DUE.REMINDER.MESSAGE", "Your Check Call at {0} is now due");

        public static string CheckCallLateReminderTitle => Resolver.Resolve("CHECK.CALL.LATE.REMINDER.TITLE", "Check Call");

        public static string CheckCallLateReminderMessage => Resolver.Resolve("CHECK.CALL.LATE.REMINDER.MESSAGE", "Your Check Call at {0} is now late");

        public static string CheckCallVeryLateReminderTitle => Resolver.Resolve("CHECK.CALL.VERY.LATE.REMINDER.TITLE", "Check Call");

        public static string CheckCallVeryLateReminderMessage => Resolver.Resolve("CHECK.CALL.VERY.LATE.REMINDER.MESSAGE", "Your Check Call at {0} is now very late");

        public static string ShiftStartDueReminderTitle => Resolver.Resolve("SHIFT.START.CALL.DUE.REMINDER.TITLE", "Start");

        /// <summary>
        /// The start reminders take the same single time argument as the check-call ones.
        /// </summary>
        public static string ShiftStartDueReminderMessage => Resolver.Resolve("SHIFT.START.DUE.REMINDER.MESSAGE", "Your Start at {0} is now due");

        public static string ShiftStartLateReminderTitle => Resolver.Resolve("SHIFT.START.LATE.REMINDER.TITLE", "Start");

        public static string ShiftStartLateReminderMessage => Resolver.Resolve("SHIFT.START.LATE.REMINDER.MESSAGE", "Your Start at {0} is now late");

        public static string ShiftStartVeryLateReminderTitle => Resolver.Resolve("SHIFT.START.VERY.LATE.REMINDER.TITLE", "Start");

        public static string ShiftStartVeryLateReminderMessage => Resolver.Resolve("SHIFT.START.VERY.LATE.REMINDER.MESSAGE", "Your Start at {0} is now very late");

        public static string ShiftEndDueReminderTitle => Resolver.Resolve("SHIFT.END.CALL.DUE.REMINDER.TITLE", "End");

        /// <summary>
        /// The end reminders take the same single time argument as the check-call ones.
        /// </summary>
        public static string ShiftEndDueReminderMessage => Resolver.Resolve("SHIFT.END.DUE.REMINDER.MESSAGE", "Your End at {0} is now due");

        public static string ShiftEndLateReminderTitle => Resolver.Resolve("SHIFT.END.LATE.REMINDER.TITLE", "End");

        public static string ShiftEndLateReminderMessage => Resolver.Resolve("SHIFT.END.LATE.REMINDER.MESSAGE", "Your End at {0} is now late");

        public static string ShiftEndVeryLateReminderTitle => Resolver.Resolve("SHIFT.END.VERY.LATE.REMINDER.TITLE", "End");

        public static string ShiftEndVeryLateReminderMessage => Resolver.Resolve("SHIFT.END.VERY.LATE.REMINDER.MESSAGE", "Your End at {0} is now very late");

        /// <summary>
        /// These status texts have no format items, unlike the reminder messages above, so they
        /// never show the time.
        /// </summary>
        public static string CheckCallDueText => Resolver.Resolve("CHECK.CALL.DUE.TEXT", "Your check call is now due");

        public static string CheckCallLateText => Resolver.Resolve("CHECK.CALL.LATE.TEXT", "Your check call is late");

        public static string CheckCallVeryLateText => Resolver.Resolve("CHECK.CALL.VERY.LATE.TEXT", "Your check call is very late");

        public static string ShiftStartDueText => Resolver.Resolve("SHIFT.START.DUE.TEXT", "Your start is now due");

        public static string ShiftStartLateText => Resolver.Resolve("SHIFT.START.LATE.TEXT", "Your start is late");

        public static string ShiftStartVeryLateText => Resolver.Resolve("SHIFT.START.VERY.LATE.TEXT", "Your start is very late");

        public static string ShiftEndDueText => Resolver.Resolve("SHIFT.END.DUE.TEXT", "Your end is now due");

        public static string ShiftEndLateText => Resolver.Resolve("SHIFT.END.LATE.TEXT", "Your end is late");

        public static string ShiftEndVeryLateText => Resolver.Resolve("SHIFT.END.VERY.LATE.TEXT", "Your end is very late");

        /// <summary>
        /// The designer's default text and its colour, DefaultSmartFormDesignerTextColor, are
        /// separate keys.
        /// </summary>
        public static string DefaultSmartFormDesignerText => Resolver.Resolve("DEFAULT.SMART.FORM.DESIGNER.TEXT", "Change Me");

        /// <summary>
        /// The paired texts of MultiSelectPlaceholder and DefaultValuePlaceholder have no space
        /// between words, unlike most placeholders here.
        /// </summary>
        public static string MultiSelectPlaceholder => Resolver.Resolve("MULTI.SELECT.PLACEHOLDER", "MultiSelect");

        public static string DefaultValuePlaceholder => Resolver.Resolve("DEFAULT.VALUE.PLACEHOLDER", "DefaultValue");

        public static string NamePlaceholder => Resolver.Resolve("NAME.PLACEHOLDER", "Name");

        public static string DescriptionPlaceholder => Resolver.Resolve("DESCRIPTION.PLACEHOLDER", "Description");

        /// <summary>
        /// AnotherStepTitle and AnotherStepMessage say page while the property names say step.
        /// </summary>
        public static string AnotherStepTitle => Resolver.Resolve("ANOTHER.STEP.TITLE", "Another Page?");

        public static string AnotherStepMessage => Resolver.Resolve("ANOTHER.STEP.MESSAGE", "Would you like to add another page?");

        /// <summary>
        /// ResetCommandText and ResetSettingsTitle share paired text. The message is the only one
        /// of the three that warns about data loss.
        /// </summary>
        public static string ResetCommandText => Resolver.Resolve("RESET.COMMAND.TEXT", "Reset");

        public static string ResetSettingsTitle => Resolver.Resolve("RESET.SETTINGS.TITLE", "Reset");

        public static string ResetSettingsMessage => Resolver.Resolve("RESET.SETTINGS.MESSAGE", "All data and settings will be lost, are you sure you wish to proceed?");

        /// <summary>
        /// The property names speak of a storage service, while the paired texts talk about an
        /// update in progress and restarting the app. The keys follow the property names.
        /// </summary>
        public static string SecureStorageServiceNotCreatedTitle => Resolver.Resolve("SECURE.STORAGE.SERVICE.NOT.CREATED.TITLE", "Update In Progress");

        public static string SecureStorageServiceNotCreatedMessage => Resolver.Resolve("SECURE.STORAGE.SERVICE.NOT.CREATED.MESSAGE", "Your app has been updated to the latest version, the app will now close to complete the process, please restart the app by tapping on the icon");

        public static string ReviewTaskTypeCommandText => Resolver.Resolve("REVIEW.TASK.TYPE.COMMAND.TEXT", "Review Task Type");

        /// <summary>
        /// WriteTagReadyCommandText is distinct from WriteTagCommandText, with longer wording.
        /// </summary>
        public static string WriteTagReadyCommandText => Resolver.Resolve("WRITE.TAG.READY.COMMAND.TEXT", "Ready To Write Tag");

        public static string ToggleCanReorderCommandText => Resolver.Resolve("TOGGLE.CAN.REORDER.COMMAND.TEXT", "Reorder");

        /// <summary>
        /// MoveUpCommandText and MoveDownCommandText, together with MoveTopCommandText and
        /// MoveBottomCommandText further down, are four separate reordering captions.
        /// </summary>
        public static string MoveUpCommandText => Resolver.Resolve("MOVE.UP.COMMAND.TEXT", "Move Up");

        public static string MoveDownCommandText => Resolver.Resolve("MOVE.DOWN.COMMAND.TEXT", "Move Down");

        /// <summary>
        /// MinCountPlaceholder and MaxCountPlaceholder label the same limits that MinCountError and
        /// MaxCountError above report on.
        /// </summary>
        public static string MinCountPlaceholder => Resolver.Resolve("MIN.COUNT.PLACEHOLDER", "Min Count");

        public static string MaxCountPlaceholder => Resolver.Resolve("MAX.COUNT.PLACEHOLDER", "Max Count");

        public static string DefaultSmartFormDesignerTitle => Resolver.Resolve("DEFAULT.SMART.FORM.DESIGNER.TITLE", "Smart Form Designer");

        /// <summary>
        /// The visual-element titles and their With... variants from here are designer entry names,
        /// each under its own key.
        /// </summary>
        public static string TextBoxVisualElementTitle => Resolver.Resolve("TEXTBOX.VISUAL.ELEMENT.TITLE", "TextBox");

        public static string WithValidationRuleTitle => Resolver.Resolve("WITH.VALIDATION.RULE.TITLE", "With Validation Rule");

        public static string WithMultiLineTitle => Resolver.Resolve("WITH.MULTI.LINE.TITLE", "With Multi Line");

        public static string WithValidationRuleAndMultiLineTitle => Resolver.Resolve("WITH.VALIDATION.RULE.AND.MULTI.LINE.TITLE", "With Validation Rule And Multi Line");

        public static string WithMultiSelectTitle => Resolver.Resolve("WITH.MULTI.SELECT.TITLE", "With Multi Select");

        public static string WithColorToggleListStyleTitle => Resolver.Resolve("WITH.COLOR.TOGGLE.LIST.STYLE.TITLE", "With Color Toggle List Style");

        /// <summary>
        /// The date and time picker variant titles say "Only" while their keys say
        /// DATETIME.PICKER.TYPE.
        /// </summary>
        public static string WithDateDateTimePickerTypeTitle => Resolver.Resolve("WITH.DATE.DATETIME.PICKER.TYPE.TITLE", "With Date Only");

        public static string WithTimeDateTimePickerTypeTitle => Resolver.Resolve("WITH.TIME.DATETIME.PICKER.TYPE.TITLE", "With Time Only");

        public static string ListVisualElementTitle => Resolver.Resolve("LIST.VISUAL.ELEMENT.TITLE", "List");

        public static string WithListBoxListStyleTitle => Resolver.Resolve("WITH.LISTBOX.LIST.STYLE.TITLE", "With List Box List Style");

        public static string WithComboBoxListStyleTitle => Resolver.Resolve("WITH.COMBOBOX.LIST.STYLE.TITLE", "With Combo Box List Style");

        public static string WithAutoCompleteListStyleAndLocationPopulationTitle => Resolver.Resolve("WITH.AUTOCOMPLETE.LIST.STYLE.AND.LOCATION.POPULATION.TITLE", "With Auto Complete List Style and Location Population");

        /// <summary>
        /// The checkbox, signature, image capture, video capture and date-time element titles are
        /// separate keys with short paired texts.
        /// </summary>
        public static string CheckBoxVisualElementTitle => Resolver.Resolve("CHECKBOX.VISUAL.ELEMENT.TITLE", "CheckBox");

        public static string SignatureVisualElementTitle => Resolver.Resolve("SIGNATURE.VISUAL.ELEMENT.TITLE", "Signature");

        public static string ImageCaptureVisualElementTitle => Resolver.Resolve("IMAGE.CAPTURE.VISUAL.ELEMENT.TITLE", "Image Capture");

        public static string VideoCaptureVisualElementTitle => Resolver.Resolve("VIDEO.CAPTURE.VISUAL.ELEMENT.TITLE", "Video Capture");

        public static string DateTimeVisualElementTitle => Resolver.Resolve("DATE.TIME.VISUAL.ELEMENT.TITLE", "DateTime");

        /// <summary>
        /// When, Equals and Make are single words, each resolved under its own key, so a
        /// translation can reorder nothing across them. Each word is replaced on its own.
        /// </summary>
        public static string WhenText => Resolver.Resolve("WHEN.TEXT", "When");

        public static string EqualsText => Resolver.Resolve("EQUALS.TEXT", "Equals");

        public static string MakeText => Resolver.Resolve("MAKE.TEXT", "Make");

        public static string ExpandCommandText => Resolver.Resolve("EXPAND.COMMAND.TEXT", "Expand");

        public static string CancelStepText => Resolver.Resolve("CANCEL.STEP.TEXT", "Cancel Step");

        /// <summary>
        /// The paired text has no space between words, like MultiSelectPlaceholder.
        /// </summary>
        public static string MultiLinePlaceholder => Resolver.Resolve("MULTILINE.PLACEHOLDER", "MultiLine");

        public static string MaxLengthPlaceholder => Resolver.Resolve("MAX.LENGTH.PLACEHOLDER", "Max Length");

        /// <summary>
        /// Placeholders from here down to CheckpointRequiredPlaceholder label designer settings.
        /// CheckpointRequiredPlaceholder has the same paired text as CheckpointRequiredTitle but a
        /// different key.
        /// </summary>
        public static string AllowScannedInputPlaceholder => Resolver.Resolve("ALLOW.SCANNED.INPUT.PLACEHOLDER", "Allow Scanned Input");

        public static string ReportTextPlaceholder => Resolver.Resolve("REPORT.TEXT.PLACEHOLDER", "Report Text");

        public static string CreateBlankResponsePlaceholder => Resolver.Resolve("CREATE.BLANK.RESPONSE.PLACEHOLDER", "Create Blank Response");

        public static string AddToResponsesPlaceholder => Resolver.Resolve("ADD.TO.RESPONSES.PLACEHOLDER", "Add To Responses");

        public static string TrackPlaceholder => Resolver.Resolve("TRACK.PLACEHOLDER", "Track");

        public static string ParenthesisePlaceholder => Resolver.Resolve("PARENTHESISE.PLACEHOLDER", "Parenthesise");

        public static string EditNavigationCommandText => Resolver.Resolve("EDIT.NAVIGATION.COMMAND.TEXT", "Edit Navigation");

        public static string ReportCategoryPlaceholder => Resolver.Resolve("REPORT.CATEGORY.PLACEHOLDER", "Report Category");

        /// <summary>
        /// EmailImmediatePlaceholder, EmailImmediateAddressesPlaceholder and
        /// EmailImmediateOptionPlaceholder further down are three distinct keys for related
        /// settings.
        /// </summary>
        public static string EmailImmediatePlaceholder => Resolver.Resolve("EMAIL.IMMEDIATE.PLACEHOLDER", "Email Immediate");

        public static string WebSiteAlertPlaceholder => Resolver.Resolve("WEBSITE.ALERT.PLACEHOLDER", "WebSite Alert");

        public static string EmailAlertTypeNamePlaceholder => Resolver.Resolve("EMAIL.ALERT.TYPE.NAME.PLACEHOLDER", "Email Alert Type Name");

        public static string EmailImmediateAddressesPlaceholder => Resolver.Resolve("EMAIL.IMMEDIATE.ADDRESSES.PLACEHOLDER", "Email Immediate Addresses");

        public static string SendResponsesPlaceholder => Resolver.Resolve("SEND.RESPONSES.PLACEHOLDER", "Send Responses");

        public static string AdminVisiblePlaceholder => Resolver.Resolve("ADMIN.VISIBLE.PLACEHOLDER", "Admin Visible");

        public static string AdminGroupPlaceholder => Resolver.Resolve("ADMIN.GROUP.PLACEHOLDER", "Admin Group");

        public static string CheckpointRequiredPlaceholder => Resolver.Resolve("CHECKPOINT.REQUIRED.PLACEHOLDER", "Checkpoint Required");

        /// <summary>
        /// CloneCommandText and ToggleCanCloneCommandText further down share paired text under two
        /// keys.
        /// </summary>
        public static string CloneCommandText => Resolver.Resolve("CLONE.COMMAND.TEXT", "Clone");

        /// <summary>
        /// A true/false pair of answer texts. The site-safe Yes/No further down are separate keys
        /// with the same words.
        /// </summary>
        public static string WebSiteAlertTrueText => Resolver.Resolve("WEBSITE.ALERT.TRUE.TEXT", "Yes");

        public static string WebSiteAlertFalseText => Resolver.Resolve("WEBSITE.ALERT.FALSE.TEXT", "No");

        /// <summary>
        /// TaskTypeReviewViewTitle and TaskTypeReviewTitle share paired text, while
        /// ReviewTaskTypeCommandText above is worded with spaces.
        /// </summary>
        public static string TaskTypeReviewViewTitle => Resolver.Resolve("TASK.TYPE.REVIEW.VIEW.TITLE", "Review TaskType");

        public static string TaskTypeReviewTitle => Resolver.Resolve("TASK.TYPE.REVIEW.TITLE", "Review TaskType");

        public static string PauseCommandText => Resolver.Resolve("PAUSE.COMMAND.TEXT", "Pause");

        public static string LabelVisualElementTitle => Resolver.Resolve("LABEL.VISUAL.ELEMENT.TITLE", "Label");

        public static string TextValuePlaceholder => Resolver.Resolve("TEXT.VALUE.PLACEHOLDER", "TextValue");

        /// <summary>
        /// A "#" colour literal that accompanies DefaultSmartFormDesignerText.
        /// </summary>
        public static string DefaultSmartFormDesignerTextColor => Resolver.Resolve("DEFAULT.SMART.FORM.DESIGNER.TEXT.COLOR", "#FFFF0000");

        public static string AuditElementVisualElementTitle => Resolver.Resolve("AUDIT.ELEMENT.VISUAL.ELEMENT.TITLE", "Audit Element");

        public static string PopulateCommandText => Resolver.Resolve("POPULATE.COMMAND.TEXT", "Populate");

        public static string ToggleCanSwitchCommandText => Resolver.Resolve("TOGGLE.CAN.SWITCH.COMMAND.TEXT", "Switch");

        public static string MoveTopCommandText => Resolver.Resolve("MOVE.TOP.COMMAND.TEXT", "Move Top");

        public static string MoveBottomCommandText => Resolver.Resolve("MOVE.BOTTOM.COMMAND.TEXT", "Move Bottom");

        /// <summary>
        /// RemoveAreYouSureTitle and RemoveAreYouSureMessage have identical paired texts.
        /// </summary>
        public static string RemoveAreYouSureTitle => Resolver.Resolve("REMOVE.ARE.YOU.SURE.TITLE", "Are you sure?");

        public static string RemoveAreYouSureMessage => Resolver.Resolve("REMOVE.ARE.YOU.SURE.MESSAGE", "Are you sure?");

        public static string SwapCommandText => Resolver.Resolve("SWAP.COMMAND.TEXT", "Swap");

        /// <summary>
        /// PleaseSelectAnElementTitle and PleaseDoubleClickAnElementTitle further down differ only
        /// in the verb.
        /// </summary>
        public static string PleaseSelectAnElementTitle => Resolver.Resolve("PLEASE.SELECT.AN.ELEMENT.TITLE", "Please select an element to add");

        public static string DropHereText => Resolver.Resolve("DROP.HERE.TEXT", "Drop Here");

        /// <summary>
        /// The video capture and upload captions and failure pair mirror the image ones above under
        /// their own keys.
        /// </summary>
        public static string VideoCaptureCommandText => Resolver.Resolve("VIDEO.CAPTURE.COMMAND.TEXT", "Take Video");

        public static string VideoUploadCommandText => Resolver.Resolve("VIDEO.UPLOAD.COMMAND.TEXT", "Upload Video");

        public static string VideoCaptureFailureTitle => Resolver.Resolve("VIDEO.CAPTURE.FAILURE.TITLE", "Take Video Failure");

        public static string VideoCaptureFailureMessage => Resolver.Resolve("VIDEO.CAPTURE.FAILURE.MESSAGE", "Your device does not have the ability to take a video, please use the upload video option instead");

        /// <summary>
        /// The plural forms here and the singular forms below are separate keys. Choosing singular
        /// or plural is left to the caller.
        /// </summary>
        public static string PendingHolidaysText => Resolver.Resolve("PENDING.HOLIDAYS.TEXT", "Pending Holidays");

        public static string CompletedHolidaysText => Resolver.Resolve("COMPLETED.HOLIDAYS.TEXT", "Completed Holidays");

        public static string ConfirmedRostersText => Resolver.Resolve("CONFIRMED.ROSTERS.TEXT", "Confirmed Rosters");

        public static string ScheduledRostersText => Resolver.Resolve("SCHEDULED.ROSTERS.TEXT", "Scheduled Rosters");

        public static string PendingHolidayText => Resolver.Resolve("PENDING.HOLIDAY.TEXT", "Pending Holiday");

        public static string CompletedHolidayText => Resolver.Resolve("COMPLETED.HOLIDAY.TEXT", "Completed Holiday");

        public static string ConfirmedRosterText => Resolver.Resolve("CONFIRMED.ROSTER.TEXT", "Confirmed Roster");

        public static string ScheduledRosterText => Resolver.Resolve("SCHEDULED.ROSTER.TEXT", "Scheduled Roster");

        /// <summary>
        /// One format item each. DueInText formatted with "5 min" reads "Due in 5 min", and
        /// PastDueText formatted the same way reads "Past due 5 min".
        /// </summary>
        public static string DueInText => Resolver.Resolve("DUE.IN.TEXT", "Due in {0}");

        public static string PastDueText => Resolver.Resolve("PAST.DUE.TEXT", "Past due {0}");

        public static string CollapseCommandText => Resolver.Resolve("COLLAPSE.COMMAND.TEXT", "Collapse");

        public static string NonExportedTaskTypesTitle => Resolver.Resolve("NON.EXPORTED.TASK.TYPES.TITLE", "Non Exported SmartForms");

        /// <summary>
        /// Three format items: a count, a plural ending and a verb. Formatted with 3, "s" and
        /// "have", it reads "You have 3 SmartForms which have not been exported, please export all
        /// SmartForms before logging off". Formatted with 1, an empty string and "has", it reads
        /// "You have 1 SmartForm which has not been exported...".
        /// </summary>
        public static string NonExportedTaskTypesMessage => Resolver.Resolve("NON.EXPORTED.TASK.TYPES.MESSAGE", "You have {0} SmartForm{1} which {2} not been exported, please export all SmartForms before logging off");

        public static string RemoveTaskTypeCommandText => Resolver.Resolve("REMOVE.TASK.TYPE.COMMAND.TEXT", "Remove SmartForm");

        /// <summary>
        /// Lower-case single words with no format items. Their forms fit the third item of
        /// NonExportedTaskTypesMessage.
        /// </summary>
        public static string HaveText => Resolver.Resolve("HAVE.TEXT", "have");

        public static string HasText => Resolver.Resolve("HAS.TEXT", "has");

        /// <summary>
        /// PendingExportText and LastExportedText describe export status. LastExportedText carries
        /// one format item.
        /// </summary>
        public static string PendingExportText => Resolver.Resolve("PENDING.EXPORT.TEXT", "Pending Export");

        /// <summary>
        /// Formatted with "yesterday", it reads "Last Exported : yesterday", with a space on each
        /// side of the colon.
        /// </summary>
        public static string LastExportedText => Resolver.Resolve("LAST.EXPORTED.TEXT", "Last Exported : {0}");

        public static string QuantityText => Resolver.Resolve("QUANTITY.TEXT", "Quantity");

        public static string RemoveVisualElementsCommandText => Resolver.Resolve("REMOVE.VISUAL.ELEMENTS.COMMAND.TEXT", "Remove Visual Elements");

        public static string QuantityErrorTitle => Resolver.Resolve("QUANTITY.ERROR.TITLE", "Quantity Error");

        /// <summary>
        /// The number 20 is written into the literal with no format item, so a different figure
        /// needs a different text from the resolver.
        /// </summary>
        public static string QuantityErrorMessage => Resolver.Resolve("QUANTITY.ERROR.MESSAGE", "Please enter a quantity of 20 or lower");

        /// <summary>
        /// VisualElementGroupPlaceholder and VisualElementGroupTitle share paired text under two
        /// keys.
        /// </summary>
        public static string VisualElementGroupPlaceholder => Resolver.Resolve("VISUAL.ELEMENT.GROUP.PLACEHOLDER", "Visual Element Group");

        public static string PleaseDoubleClickAnElementTitle => Resolver.Resolve("PLEASE.DOUBLE.CLICK.AN.ELEMENT.TITLE", "Please double click an element to add");

        public static string VisualElementGroupTitle => Resolver.Resolve("VISUAL.ELEMENT.GROUP.TITLE", "Visual Element Group");

        public static string ValuesSourcePlaceholder => Resolver.Resolve("VALUES.SOURCE.PLACEHOLDER", "Values Source");

        /// <summary>
        /// The key spells LOOK.UP as two words while the property name has Lookup as one, so
        /// resolver data has to use the dotted form.
        /// </summary>
        public static string LookupKeyPlaceholder => Resolver.Resolve("LOOK.UP.KEY.PLACEHOLDER", "Lookup Key");

        /// <summary>
        /// RunSheetCommandText, RunSheetTitle and RunSheetViewTitle share paired text. The
        /// job-level titles that follow have their own wording.
        /// </summary>
        public static string RunSheetCommandText => Resolver.Resolve("RUN.SHEET.COMMAND.TEXT", "Runsheet");

        public static string RunSheetTitle => Resolver.Resolve("RUN.SHEET.TITLE", "Runsheet");

        public static string RunSheetJobsTitle => Resolver.Resolve("RUN.SHEET.JOBS.TITLE", "Runsheet Jobs");

        public static string RunSheetViewTitle => Resolver.Resolve("RUN.SHEET.VIEW.TITLE", "Runsheet");

        /// <summary>
        /// The site, address and visit-type labels end with a colon, like the memory labels above.
        /// </summary>
        public static string SiteLabelText => Resolver.Resolve("SITE.LABEL.TEXT", "Site:");

        public static string AddressLabelText => Resolver.Resolve("ADDRESS.LABEL.TEXT", "Address:");

        public static string VisitTypeLabelText => Resolver.Resolve("VISIT.TYPE.LABEL.TEXT", "Visit Type:");

        /// <summary>
        /// The job screen's info, comments and map titles are three separate keys.
        /// </summary>
        public static string RunSheetJobInfoTitle => Resolver.Resolve("RUN.SHEET.JOB.INFO.TITLE", "Info");

        public static string RunSheetJobCommentsTitle => Resolver.Resolve("RUN.SHEET.JOB.COMMENTS.TITLE", "Comments");

        public static string RunSheetJobMapTitle => Resolver.Resolve("RUN.SHEET.JOB.MAP.TITLE", "Map");

        public static string RunSheetJobViewTitle => Resolver.Resolve("RUN.SHEET.JOB.VIEW.TITLE", "Runsheet Job");

        /// <summary>
        /// Navigate and Call are captions only. NavigationUri above holds the URI prefix.
        /// </summary>
        public static string NavigateCommandText => Resolver.Resolve("NAVIGATE.COMMAND.TEXT", "Navigate");

        public static string CallCommandText => Resolver.Resolve("CALL.COMMAND.TEXT", "Call");

        public static string DetailsLabelText => Resolver.Resolve("DETAILS.LABEL.TEXT", "Details");

        /// <summary>
        /// DispatchIdLabelText, ReportedByLabelText, AlarmTypeLabelText and
        /// AlarmDescriptionLabelText have no trailing colon, unlike CommentsLabelText.
        /// </summary>
        public static string DispatchIdLabelText => Resolver.Resolve("DISPATCH.ID.LABEL.TEXT", "Dispatch Id");

        public static string ReportedByLabelText => Resolver.Resolve("REPORTED.BY.LABEL.TEXT", "Reported By");

        public static string AlarmTypeLabelText => Resolver.Resolve("ALARM.TYPE.LABEL.TEXT", "Type of Alarm");

        public static string AlarmDescriptionLabelText => Resolver.Resolve("ALARM.DESCRIPTION.LABEL.TEXT", "Alarm Description");

        /// <summary>
        /// Has the same paired text as CommentsCountText above, under a different key.
        /// </summary>
        public static string CommentsLabelText => Resolver.Resolve("COMMENTS.LABEL.TEXT", "Comments:");

        public static string OpenTaskTypeCommandText => Resolver.Resolve("OPEN.TASK.TYPE.COMMAND.TEXT", "Open SmartForm");

        public static string OpenSmartDocCommandText => Resolver.Resolve("OPEN.SMART.DOC.COMMAND.TEXT", "Open SmartDoc");

        /// <summary>
        /// The alarm-instruction and standard activity-type texts are two keys. A caller chooses
        /// between them by activity type.
        /// </summary>
        public static string RunSheetJobActivityTypeAlarmInstructionText => Resolver.Resolve("RUN.SHEET.JOB.ACTIVITY.TYPE.ALARM.INSTRUCTION.TEXT", "Alarm Instruction");

        public static string RunSheetJobActivityTypeStandardText => Resolver.Resolve("RUN.SHEET.JOB.ACTIVITY.TYPE.STANDARD.TEXT", "Standard");

        public static string RunSheetJobsText => Resolver.Resolve("RUN.SHEET.JOBS.TEXT", "Jobs");

        /// <summary>
        /// EmployeePaySummaryCommandText, EmployeePaySummaryViewTitle and EmployeePaySummaryTitle
        /// share paired text under three keys.
        /// </summary>
        public static string EmployeePaySummaryCommandText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.COMMAND.TEXT", "My Pay");

        public static string EmployeePaySummaryViewTitle => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.VIEW.TITLE", "My Pay");

        public static string EmployeePaySummaryTitle => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.TITLE", "My Pay");

        /// <summary>
        /// The pay-summary record texts each carry one format item after a label. Formatted with
        /// "North", this one reads "LOC: North".
        /// </summary>
        public static string EmployeePaySummaryRecordLocationText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.RECORD.LOCATION.TEXT", "LOC: {0}");

        public static string EmployeePaySummaryRecordShiftStartText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.RECORD.SHIFT.START.TEXT", "Shift Start: {0}");

        public static string EmployeePaySummaryRecordShiftEndText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.RECORD.SHIFT.END.TEXT", "Shift End: {0}");

        public static string EmployeePaySummaryRecordPaidAmountText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.RECORD.PAID.AMOUNT.TEXT", "Paid Amount: {0}");

        /// <summary>
        /// Formatted with "120.00", it reads "Total Pay: 120.00". Any currency symbol or number
        /// format comes from the caller's argument.
        /// </summary>
        public static string EmployeePaySummaryTotalPayText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.TOTAL.PAY.TEXT", "Total Pay: {0}");

        /// <summary>
        /// Two format items separated by a spaced dash. Formatted with "Monday" and "Friday", it
        /// reads "Monday - Friday".
        /// </summary>
        public static string EmployeePaySummaryDateRangeText => Resolver.Resolve("EMPLOYEE.PAY.SUMMARY.DATE.RANGE.TEXT", "{0} - {1}");

        /// <summary>
        /// EnterPasswordPrompt pairs with InvalidPasswordTitle and InvalidPasswordMessage, which
        /// have identical paired texts.
        /// </summary>
        public static string EnterPasswordPrompt => Resolver.Resolve("ENTER.PASSWORD.PROMPT", "Enter Password");

        public static string InvalidPasswordTitle => Resolver.Resolve("INVALID.PASSWORD.TITLE", "Invalid Password");

        public static string InvalidPasswordMessage => Resolver.Resolve("INVALID.PASSWORD.MESSAGE", "Invalid Password");

        /// <summary>
        /// The date-time sync issue has a text, a view title and a title. The last two share paired
        /// text.
        /// </summary>
        public static string DateTimeSyncIssueText => Resolver.Resolve("DATE.TIME.SYNC.ISSUE.TEXT", "Please sync your Date and Time with the network");

        public static string DateTimeSyncIssueViewTitle => Resolver.Resolve("DATE.TIME.SYNC.ISSUE.VIEW.TITLE", "Date Time Sync Issue");

        public static string DateTimeSyncIssueTitle => Resolver.Resolve("DATE.TIME.SYNC.ISSUE.TITLE", "Date Time Sync Issue");

        /// <summary>
        /// Same three-key pattern as the date-time sync issue above.
        /// </summary>
        public static string MockGeoLocationProviderIssueText => Resolver.Resolve("MOCK.GEO.LOCATION.PROVIDER.ISSUE.TEXT", "Please disable the mock GPS setting");

        public static string MockGeoLocationProviderIssueViewTitle => Resolver.Resolve("MOCK.GEO.LOCATION.PROVIDER.ISSUE.VIEW.TITLE", "Mock GPS Setting Issue");

        public static string MockGeoLocationProviderIssueTitle => Resolver.Resolve("MOCK.GEO.LOCATION.PROVIDER.ISSUE.TITLE", "Mock GPS Setting Issue");

        /// <summary>
        /// VideoCallCommandText, VideoCallViewTitle and VideoCallTitle share paired text.
        /// </summary>
        public static string VideoCallCommandText => Resolver.Resolve("VIDEO.CALL.COMMAND.TEXT", "Video Call");

        public static string VideoCallViewTitle => Resolver.Resolve("VIDEO.CALL.VIEW.TITLE", "Video Call");

        public static string VideoCallTitle => Resolver.Resolve("VIDEO.CALL.TITLE", "Video Call");

        /// <summary>
        /// Mute and unmute come as separate keys for video and audio, so a toggle shows one of two
        /// properties depending on the current state.
        /// </summary>
        public static string MuteVideoCommandText => Resolver.Resolve("MUTE.VIDEO.COMMAND.TEXT", "Mute Video");

        public static string MuteAudioCommandText => Resolver.Resolve("MUTE.AUDIO.COMMAND.TEXT", "Mute Audio");

        public static string UnmuteVideoCommandText => Resolver.Resolve("UNMUTE.VIDEO.COMMAND.TEXT", "Unmute Video");

        public static string UnmuteAudioCommandText => Resolver.Resolve("UNMUTE.AUDIO.COMMAND.TEXT", "Unmute Audio");

        public static string SwitchCameraCommandText => Resolver.Resolve("SWITCH.CAMERA.COMMAND.TEXT", "Switch Camera");

        /// <summary>
        /// TapToEditToolTipText is a short hint with no format items.
        /// </summary>
        public static string TapToEditToolTipText => Resolver.Resolve("TAP.TO.EDIT.TOOL.TIP.TEXT", "Tap to Edit");

        /// <summary>
        /// PleaseSelectATemplateText, OrText and CreateBlankSmartFormText are three separate keys.
        /// OrText is lower case so it reads between the other two.
        /// </summary>
        public static string PleaseSelectATemplateText => Resolver.Resolve("PLEASE.SELECT.A.TEMPLATE.TEXT", "Please Select a Template");

        public static string OrText => Resolver.Resolve("OR.TEXT", "or");

        public static string CreateBlankSmartFormText => Resolver.Resolve("CREATE.BLANK.SMART.FORM.TEXT", "Create Blank SmartForm");

        public static string ToggleCanCloneCommandText => Resolver.Resolve("TOGGLE.CAN.CLONE.COMMAND.TEXT", "Clone");

        /// <summary>
        /// CloningErrorTitle heads two messages: the missing title or prompt message here and the
        /// step-not-cloneable message further down.
        /// </summary>
        public static string CloningErrorTitle => Resolver.Resolve("CLONING.ERROR.TITLE", "Cloning Error");

        public static string PleaseProvideTitleOrPromptBeforeCloningMessage => Resolver.Resolve("PLEASE.PROVIDE.TITLE.OR.PROMPT.BEFORE.CLONING.MESSAGE", "Please provide a Title or Prompt before cloning");

        /// <summary>
        /// A single instruction with no format items.
        /// </summary>
        public static string EditInProgressMessage => Resolver.Resolve("EDIT.IN.PROGRESS.MESSAGE", "Please complete the edit before proceeding");

        /// <summary>
        /// The designer setting placeholders from here to AdvancedNavigationPlaceholder are label
        /// texts, each under its own key.
        /// </summary>
        public static string PrivacyLevelPlaceholder => Resolver.Resolve("PRIVACY.LEVEL.PLACEHOLDER", "Privacy Level");

        public static string EmailImmediateOptionPlaceholder => Resolver.Resolve("EMAIL.IMMEDIATE.OPTION.PLACEHOLDER", "Email Immediate Option");

        public static string CheckBoxStylePlaceholder => Resolver.Resolve("CHECK.BOX.STYLE.PLACEHOLDER", "CheckBox Style");

        public static string DateTimePickerTypePlaceholder => Resolver.Resolve("DATE.TIME.PICKER.TYPE.PLACEHOLDER", "DateTime Picker Type");

        public static string ReportTextTypePlaceholder => Resolver.Resolve("REPORT.TEXT.TYPE.PLACEHOLDER", "Report Text Type");

        public static string ListStylePlaceholder => Resolver.Resolve("LIST.STYLE.PLACEHOLDER", "List Style");

        public static string TextRestrictionPlaceholder => Resolver.Resolve("TEXT.RESTRICTION.PLACEHOLDER", "Text Restriction");

        /// <summary>
        /// Ends in three dots, like BusyText.
        /// </summary>
        public static string SearchHerePlaceholder => Resolver.Resolve("SEARCH.HERE.PLACEHOLDER", "Search here...");

        public static string AdvancedNavigationPlaceholder => Resolver.Resolve("ADVANCED.NAVIGATION.PLACEHOLDER", "Advanced Navigation");

        /// <summary>
        /// CloningCompletedTitle and CloningCompletedMessage share paired text, as do
        /// RemovalCompletedTitle and RemovalCompletedMessage further down.
        /// </summary>
        public static string CloningCompletedTitle => Resolver.Resolve("CLONING.COMPLETED.TITLE", "Cloning Completed");

        public static string CloningCompletedMessage => Resolver.Resolve("CLONING.COMPLETED.MESSAGE", "Cloning Completed");

        /// <summary>
        /// ClonedFromText has no trailing colon or format item.
        /// </summary>
        public static string ClonedFromText => Resolver.Resolve("CLONED.FROM.TEXT", "Cloned From");

        public static string CloneableStepsPlaceholder => Resolver.Resolve("CLONEABLE.STEPS.PLACEHOLDER", "Cloneable Steps");

        public static string CloneablePlaceholder => Resolver.Resolve("CLONEABLE.PLACEHOLDER", "Cloneable");

        public static string CloningErrorStepNotCloneableMessage => Resolver.Resolve("CLONING.ERROR.STEP.NOT.CLONEABLE.MESSAGE", "This step is not marked as cloneable, please mark the step as cloneable and try again");

        /// <summary>
        /// The property says step while the paired text says page, like AnotherStepTitle.
        /// </summary>
        public static string RemoveTaskTypeStepCommandText => Resolver.Resolve("REMOVE.TASK.TYPE.STEP.COMMAND.TEXT", "Remove Page");

        public static string RemovalErrorTitle => Resolver.Resolve("REMOVAL.ERROR.TITLE", "Removal Error");

        public static string RemovalErrorStepNotRemovableMessage => Resolver.Resolve("REMOVAL.ERROR.STEP.NOT.REMOVABLE.MESSAGE", "This step is not removable, please try another step");

        public static string RemovalCompletedTitle => Resolver.Resolve("REMOVAL.COMPLETED.TITLE", "Removal Completed");

        public static string RemovalCompletedMessage => Resolver.Resolve("REMOVAL.COMPLETED.MESSAGE", "Removal Completed");

        /// <summary>
        /// ImageCaptureViewTitle and ImageCaptureTitle share paired text under two keys.
        /// </summary>
        public static string ImageCaptureViewTitle => Resolver.Resolve("IMAGE.CAPTURE.VIEW.TITLE", "SmartTask");

        public static string ImageCaptureTitle => Resolver.Resolve("IMAGE.CAPTURE.TITLE", "SmartTask");

        /// <summary>
        /// The literal contains a carriage return and a line feed, so it spans two lines wherever
        /// line breaks are honoured.
        /// </summary>
        public static string ThrottledMessage => Resolver.Resolve("THROTTLED.MESSAGE", "Currently Throttled\r\nPlease Wait...");

        /// <summary>
        /// The face messages from here pair with the colour properties further down: detection in
        /// progress, detection failure, identification in progress, recognised, unknown and
        /// registered each have one of each.
        /// </summary>
        public static string FaceRegisteredMessage => Resolver.Resolve("FACE.REGISTERED.MESSAGE", "Face Registration Successful.");

        public static string RegisterFaceCommandText => Resolver.Resolve("REGISTER.FACE.COMMAND.TEXT", "Register Face");

        public static string FaceDetectionInProgressMessage => Resolver.Resolve("FACE.DETECTION.IN.PROGRESS.MESSAGE", "Detecting...");

        public static string FaceDetectionFailureMessage => Resolver.Resolve("FACE.DETECTION.FAILURE.MESSAGE", "Detection Failure.");

        public static string FaceIdentificationInProgressMessage => Resolver.Resolve("FACE.IDENTIFICATION.IN.PROGRESS.MESSAGE", "Identifying...");

        public static string FaceRecognisedMessage => Resolver.Resolve("FACE.RECOGNISED.MESSAGE", "Recognised.");

        /// <summary>
        /// Contains a carriage return and line feed like ThrottledMessage, so it shows as two
        /// lines.
        /// </summary>
        public static string FaceUnknownDetectedMessage => Resolver.Resolve("FACE.UNKNOWN.DETECTED.MESSAGE", "Unknown face detected.\r\nPlease register and try again.");

        /// <summary>
        /// Each face state's colour has its own key even where literals repeat. Changing one
        /// state's colour in resolver data leaves states that share its literal unchanged.
        /// </summary>
        public static string FaceDetectionInProgressColor => Resolver.Resolve("FACE.DETECTION.IN.PROGRESS.COLOR", "#FFFFFF00");

        public static string FaceDetectionFailureColor => Resolver.Resolve("FACE.DETECTION.FAILURE.COLOR", "#FFFF0000");

        public static string FaceIdentificationInProgressColor => Resolver.Resolve("FACE.IDENTIFICATION.IN.PROGRESS.COLOR", "#FFFFFF00");

        public static string FaceRecognisedColor => Resolver.Resolve("FACE.RECOGNISED.COLOR", "#FFF0862E");

        public static string FaceUnknownDetectedColor => Resolver.Resolve("FACE.UNKNOWN.DETECTED.COLOR", "#FFFF0000");

        public static string FaceRegisteredColor => Resolver.Resolve("FACE.REGISTERED.COLOR", "#FF759C3B");

        /// <summary>
        /// SuccessfulLogonColor and FailedLogonColor use the same literals as FaceRegisteredColor
        /// and FaceDetectionFailureColor, under their own keys.
        /// </summary>
        public static string SuccessfulLogonColor => Resolver.Resolve("SUCCESSFUL.LOGON.COLOR", "#FF759C3B");

        public static string FailedLogonColor => Resolver.Resolve("FAILED.LOGON.COLOR", "#FFFF0000");

        /// <summary>
        /// FaceLogonAttemptedMessage and FaceReadyMessage, with their colours below, extend the
        /// face message/colour pairs to the logon attempt and the ready state.
        /// </summary>
        public static string FaceLogonAttemptedMessage => Resolver.Resolve("FACE.LOGON.ATTEMPTED.MESSAGE", "Logging On...");

        public static string FaceLogonAttemptedColor => Resolver.Resolve("FACE.LOGON.ATTEMPTED.COLOR", "#FFF0862E");

        public static string FaceReadyMessage => Resolver.Resolve("FACE.READY.MESSAGE", "Ready...");

        public static string FaceReadyColor => Resolver.Resolve("FACE.READY.COLOR", "#FFFFFFFF");

        /// <summary>
        /// The run-sheet labels from here mostly end with a colon. ActivitiesLabelText and
        /// ActivityLabelText have none.
        /// </summary>
        public static string ActivitiesLabelText => Resolver.Resolve("ACTIVITIES.LABEL.TEXT", "Activities");

        public static string NameLabelText => Resolver.Resolve("NAME.LABEL.TEXT", "Name:");

        public static string StartDateTimeLabelText => Resolver.Resolve("START.DATE.TIME.LABEL.TEXT", "Start DateTime:");

        public static string EndDateTimeLabelText => Resolver.Resolve("END.DATE.TIME.LABEL.TEXT", "End DateTime:");

        public static string CheckpointLabelText => Resolver.Resolve("CHECKPOINT.LABEL.TEXT", "Checkpoint:");

        public static string SmartFormLabelText => Resolver.Resolve("SMARTFORM.LABEL.TEXT", "SmartForm:");

        public static string SmartDocLabelText => Resolver.Resolve("SMARTDOC.LABEL.TEXT", "SmartDoc:");

        /// <summary>
        /// InProgressCommandText and InProgressRunSheetJobCommandText further down use the same
        /// key, so they always resolve to the same text.
        /// </summary>
        public static string InProgressCommandText => Resolver.Resolve("IN.PROGRESS.COMMAND.TEXT", "In Progress");

        public static string ActivityLabelText => Resolver.Resolve("ACTIVITY.LABEL.TEXT", "Activity");

        public static string RunSheetJobText => Resolver.Resolve("RUN.SHEET.JOB.TEXT", "Job");

        /// <summary>
        /// EndRunSheetJobCommandText, StartRunSheetJobCommandText and EndRunSheetCommandText
        /// further down have the same short paired texts as EndCommandText and StartCommandText,
        /// under different keys.
        /// </summary>
        public static string EndRunSheetJobCommandText => Resolver.Resolve("END.RUN.SHEET.JOB.COMMAND.TEXT", "End");

        public static string StartRunSheetJobCommandText => Resolver.Resolve("START.RUN.SHEET.JOB.COMMAND.TEXT", "Start");

        public static string InProgressRunSheetJobCommandText => Resolver.Resolve("IN.PROGRESS.COMMAND.TEXT", "In Progress");

        /// <summary>
        /// FindBluetoothDevicesCommandText, FindBluetoothDevicesViewTitle and
        /// FindBluetoothDevicesTitle share paired text under three keys.
        /// </summary>
        public static string FindBluetoothDevicesCommandText => Resolver.Resolve("FIND.BLUETOOTH.DEVICES.COMMAND.TEXT", "Find Bluetooth Devices");

        public static string FindBluetoothDevicesViewTitle => Resolver.Resolve("FIND.BLUETOOTH.DEVICES.VIEW.TITLE", "Find Bluetooth Devices");

        public static string FindBluetoothDevicesTitle => Resolver.Resolve("FIND.BLUETOOTH.DEVICES.TITLE", "Find Bluetooth Devices");

        /// <summary>
        /// The dark-mode issue has a text, a view title and a title. The last two share paired
        /// text.
        /// </summary>
        public static string DarkThemeIssueText => Resolver.Resolve("DARK.THEME.ISSUE.TEXT", "We detected Dark mode is on, please turn this off and then relaunch the application - the dark theme feature will be released in a new version shortly");

        public static string DarkThemeIssueViewTitle => Resolver.Resolve("DARK.THEME.ISSUE.VIEW.TITLE", "Dark Mode Detected");

        public static string DarkThemeIssueTitle => Resolver.Resolve("DARK.THEME.ISSUE.TITLE", "Dark Mode Detected");

        /// <summary>
        /// The start, end, accept and decline job confirmations each come as a title/message pair
        /// under their own keys.
        /// </summary>
        public static string StartRunSheetJobTitle => Resolver.Resolve("START.RUN.SHEET.JOB.TITLE", "Start Job");

        public static string StartRunSheetJobMessage => Resolver.Resolve("START.RUN.SHEET.JOB.MESSAGE", "Are you sure you wish to start?");

        public static string EndRunSheetJobTitle => Resolver.Resolve("END.RUN.SHEET.JOB.TITLE", "End Job");

        public static string EndRunSheetJobMessage => Resolver.Resolve("END.RUN.SHEET.JOB.MESSAGE", "Are you sure you wish to end?");

        /// <summary>
        /// DescriptionLabelText has the same paired text as AbsenceDescriptionText above, without a
        /// colon.
        /// </summary>
        public static string DescriptionLabelText => Resolver.Resolve("DESCRIPTION.LABEL.TEXT", "Description");

        /// <summary>
        /// NoRunSheetJobTelephoneNumberTitle and NoRunSheetJobTelephoneNumberMessage mirror the
        /// control-room telephone pair above.
        /// </summary>
        public static string NoRunSheetJobTelephoneNumberTitle => Resolver.Resolve("NO.RUN.SHEET.JOB.TELEPHONE.NUMBER.TITLE", "Runsheet Job");

        public static string NoRunSheetJobTelephoneNumberMessage => Resolver.Resolve("NO.RUN.SHEET.JOB.TELEPHONE.NUMBER.MESSAGE", "No Telephone Number Defined");

        /// <summary>
        /// A single message with no format items.
        /// </summary>
        public static string PasswordProtectedPdfsNotSupportedMessage => Resolver.Resolve("PASSWORD.PROTECTED.PDFS.NOT.SUPPORTED.MESSAGE", "Password protected PDFs are currently not supported, please try removing the password and trying again.");

        public static string SOSCommandText => Resolver.Resolve("SOS.COMMAND.TEXT", "SOS");

        public static string AcceptCommandText => Resolver.Resolve("ACCEPT.COMMAND.TEXT", "Accept");

        /// <summary>
        /// The property and key say Reject while the paired text says Decline. The reject job,
        /// comment and no-comment properties below follow the same split.
        /// </summary>
        public static string RejectCommandText => Resolver.Resolve("REJECT.COMMAND.TEXT", "Decline");

        public static string AcceptRunSheetJobTitle => Resolver.Resolve("ACCEPT.RUN.SHEET.JOB.TITLE", "Accept Job");

        public static string AcceptRunSheetJobMessage => Resolver.Resolve("ACCEPT.RUN.SHEET.JOB.MESSAGE", "Are you sure you wish to accept?");

        public static string RejectRunSheetJobTitle => Resolver.Resolve("REJECT.RUN.SHEET.JOB.TITLE", "Decline Job");

        public static string RejectRunSheetJobMessage => Resolver.Resolve("REJECT.RUN.SHEET.JOB.MESSAGE", "Are you sure you wish to decline?");

        /// <summary>
        /// NoRejectCommentProvidedTitle and NoRejectCommentProvidedMessage have identical paired
        /// texts.
        /// </summary>
        public static string NoRejectCommentProvidedTitle => Resolver.Resolve("NO.REJECT.COMMENT.PROVIDED.TITLE", "No Decline Comment Provided");

        public static string NoRejectCommentProvidedMessage => Resolver.Resolve("NO.REJECT.COMMENT.PROVIDED.MESSAGE", "No Decline Comment Provided");

        public static string RejectCommentPromptText => Resolver.Resolve("REJECT.COMMENT.PROMPT.TEXT", "Comment");

        /// <summary>
        /// RunSheetNoConnectivityMessage follows the shared no-signal pattern with its own opening
        /// clause.
        /// </summary>
        public static string RunSheetNoConnectivityTitle => Resolver.Resolve("RUNSHEET.NO.CONNECTIVITY.TITLE", "No Connectivity");

        public static string RunSheetNoConnectivityMessage => Resolver.Resolve("RUNSHEET.NO.CONNECTIVITY.MESSAGE", "You cannot download jobs whilst your device has no signal. Please move to an area of better coverage and try again");

        /// <summary>
        /// VideoCallRequestFailureTitle and VideoCallRequestFailureMessage have identical paired
        /// texts.
        /// </summary>
        public static string VideoCallRequestFailureTitle => Resolver.Resolve("VIDEO.CALL.REQUEST.FAILURE.TITLE", "Video Call Request Failure");

        public static string VideoCallRequestFailureMessage => Resolver.Resolve("VIDEO.CALL.REQUEST.FAILURE.MESSAGE", "Video Call Request Failure");

        public static string PassEmptyCheckBoxValueError => Resolver.Resolve("PASS.EMPTY.CHECKBOX.VALUE.ERROR", "Please ensure you provide a value");

        /// <summary>
        /// PatrolSiteSafeResponseCommandText and PatrolSiteSafeResponseYesCommandText both have
        /// "Yes" as paired text under two keys.
        /// </summary>
        public static string PatrolSiteSafeResponseCommandText => Resolver.Resolve("PATROL.SITE.SAFE.RESPONSE.COMMAND.TEXT", "Yes");

        public static string PatrolSiteSafeResponseYesCommandText => Resolver.Resolve("PATROL.SITE.SAFE.RESPONSE.YES.COMMAND.TEXT", "Yes");

        public static string PatrolSiteSafeResponseNoCommandText => Resolver.Resolve("PATROL.SITE.SAFE.RESPONSE.NO.COMMAND.TEXT", "No");

        /// <summary>
        /// The site-safe title, message and comment prompt sit alongside the Yes/No response
        /// captions above.
        /// </summary>
        public static string PatrolSiteSafePromptTitle => Resolver.Resolve("PATROL.SITE.SAFE.PROMPT.TITLE", "Site Safe Check");

        public static string PatrolSiteSafePromptMessage => Resolver.Resolve("PATROL.SITE.SAFE.PROMPT.MESSAGE", "Please confirm you are OK");

        public static string PatrolSiteSafeCommentPromptText => Resolver.Resolve("PATROL.SITE.SAFE.COMMENT.PROMPT.TEXT", "Site Safe Comment");

        public static string MapVisualElementTitle => Resolver.Resolve("MAP.VISUAL.ELEMENT.TITLE", "Map");

        /// <summary>
        /// The title names the condition found, and the message states what is required.
        /// </summary>
        public static string PleaseOutsideGeoFenceTitle => Resolver.Resolve("PLEASE.OUTSIDE.GEO.FENCE.TITLE", "Outside Geofence");

        public static string PleaseOutsideGeoFenceMessage => Resolver.Resolve("PLEASE.OUTSIDE.GEO.FENCE.MESSAGE", "Please ensure you are inside the geofence for this Task");

        /// <summary>
        /// MapModePlaceholder labels the setting, and WithDynamicMapModeTitle below names one
        /// designer variant of it.
        /// </summary>
        public static string MapModePlaceholder => Resolver.Resolve("MAP.MODE.PLACEHOLDER", "Map Mode");

        public static string PleaseSelectAnOptionTitle => Resolver.Resolve("PLEASE.SELECT.AN.OPTION.TITLE", "Please select an option");

        /// <summary>
        /// PleaseEnterAValue has no Text or Title suffix, unlike its neighbours.
        /// </summary>
        public static string PleaseEnterAValue => Resolver.Resolve("PLEASE.ENTER.A.VALUE", "Please enter a value");

        public static string DefaultTitle => Resolver.Resolve("DEFAULT.TITLE", "Default");

        public static string WithDynamicMapModeTitle => Resolver.Resolve("WITH.DYNAMIC.MAP.MODE.TITLE", "With Dynamic Map Mode");

        /// <summary>
        /// Colour names here are display words rather than "#" literals, so they label colours
        /// rather than specify them.
        /// </summary>
        public static string RedSmartFormDesignerText => Resolver.Resolve("RED.SMART.FORM.DESIGNER.TEXT", "Red");

        public static string OrangeSmartFormDesignerText => Resolver.Resolve("ORANGE.SMART.FORM.DESIGNER.TEXT", "Orange");

        public static string AmberSmartFormDesignerText => Resolver.Resolve("AMBER.SMART.FORM.DESIGNER.TEXT", "Amber");

        public static string GreenSmartFormDesignerText => Resolver.Resolve("GREEN.SMART.FORM.DESIGNER.TEXT", "Green");

        /// <summary>
        /// The paired text is written as one word with no spaces.
        /// </summary>
        public static string PendingActivitiesResponseCommandText => Resolver.Resolve("PENDING.ACTIVITIES.RESPONSE.COMMAND.TEXT", "PendingActivitiesResponse");

        public static string PendingActivitiesResponseCancelCommandText => Resolver.Resolve("PENDING.ACTIVITIES.RESPONSE.CANCEL.COMMAND.TEXT", "Cancel");

        public static string PendingActivitiesResponseConfirmCommandText => Resolver.Resolve("PENDING.ACTIVITIES.RESPONSE.CONFIRM.COMMAND.TEXT", "Confirm");

        /// <summary>
        /// The pending-activities prompt, comment prompt and no-comment pair follow the same shape
        /// as the decline flow above.
        /// </summary>
        public static string PendingActivitiesPromptTitle => Resolver.Resolve("PENDING.ACTIVITIES.PROMPT.TITLE", "Pending Activities");

        public static string PendingActivitiesPromptMessage => Resolver.Resolve("PENDING.ACTIVITIES.PROMPT.MESSAGE", "You have pending activities, do you wish to continue with the job end?");

        public static string PendingActivitiesCommentPromptText => Resolver.Resolve("PENDING.ACTIVITIES.COMMENT.PROMPT.TEXT", "Comment");

        public static string NoPendingActivitiesCommentProvidedTitle => Resolver.Resolve("NO.PENDING.ACTIVITIES.COMMENT.PROVIDED.TITLE", "No Pending Activities Comment Provided");

        public static string NoPendingActivitiesCommentProvidedMessage => Resolver.Resolve("NO.PENDING.ACTIVITIES.COMMENT.PROVIDED.MESSAGE", "Please provide a pending activities comment");

        public static string EndRunSheetCommandText => Resolver.Resolve("END.RUN.SHEET.COMMAND.TEXT", "End");

        /// <summary>
        /// DeviceLocationLinkedTitle and DeviceLocationLinkedCommandText share paired text.
        /// </summary>
        public static string DeviceLocationLinkedTitle => Resolver.Resolve("DEVICE.LOCATION.LINKED.TITLE", "Device Location Linked");

        /// <summary>
        /// Ends mid-sentence with no format item, so anything that completes it has to be joined on
        /// by the caller rather than formatted in.
        /// </summary>
        public static string DeviceLocationLinkedMessage => Resolver.Resolve("DEVICE.LOCATION.LINKED.MESSAGE", "This device is linked to");

        public static string DeviceLocationLinkedCommandText => Resolver.Resolve("DEVICE.LOCATION.LINKED.COMMAND.TEXT", "Device Location Linked");

        /// <summary>
        /// The title says timeout while the key says error.
        /// </summary>
        public static string SmartDocDownloadErrorTitle => Resolver.Resolve("SMART.DOC.DOWNLOAD.ERROR.TITLE", "SmartDoc Download Timeout");

        public static string SmartDocDownloadErrorMessage => Resolver.Resolve("SMART.DOC.DOWNLOAD.ERROR.MESSAGE", "Your SmartDoc download has failed probably due to a slow network connection. Please wait and try again when your network connection has improved.");

        /// <summary>
        /// Differs in wording from PushNotificationsTitle near the top, and has the same paired
        /// text as MyMessagesCommandText under a different key.
        /// </summary>
        public static string PushNotificationsViewTitle => Resolver.Resolve("PUSH.NOTIFICATIONS.VIEW.TITLE", "My Messages");

        /// <summary>
        /// Has the same paired text as DeleteCommandText, under a different key.
        /// </summary>
        public static string RemoveSelectedItemsCommandText => Resolver.Resolve("REMOVE.SELECTED.ITEMS.COMMAND.TEXT", "Delete");

        public static string ShowInReportsPlaceholder => Resolver.Resolve("SHOW.IN.REPORTS.PLACEHOLDER", "Show In Reports");

        /// <summary>
        /// A true/false pair of captions for the show-in-reports toggle, each under its own key.
        /// </summary>
        public static string ToggleCanShowInReportsTrueCommandText => Resolver.Resolve("TOGGLE.CAN.SHOW.IN.REPORTS.TRUE.COMMAND.TEXT", "Shown In Reports");

        public static string ToggleCanShowInReportsFalseCommandText => Resolver.Resolve("TOGGLE.CAN.SHOW.IN.REPORTS.FALSE.COMMAND.TEXT", "Not Shown In Reports");

        /// <summary>
        /// The last designer variant title, following the same With...Title pattern as those above.
        /// </summary>
        public static string WithPassFailNotApplicableStyleTitle => Resolver.Resolve("WITH.PASS.FAIL.NOT.APPLICABLE.STYLE.TITLE", "With Pass Fail Not Applicable Style");
    }
}
