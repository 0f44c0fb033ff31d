/*
 * Defines a table of string keys and nothing else: each public constant pairs a C# name with an
 * upper-case, dot-separated text value, and no method reads or changes them here. Most values
 * spell the name's words in capitals joined by dots, with a closing segment such as TITLE,
 * MESSAGE, COMMAND.TEXT, PLACEHOLDER, PROMPT, TEXT or COLOUR/COLOR naming the kind of text.
 * Several values split or join words differently from the name, and some add words the name lacks,
 * so the value must be copied exactly rather than rebuilt from the name. Names that differ only by
 * singular and plural, or by Title, ViewTitle, Text and Message, are separate keys with separate
 * values.
 */
#region Using

using System;

#endregion


namespace Quavilix.Sorbet.Model
{
	/// <summary>
	/// Only const members are declared, and C# makes every const implicitly static, so callers
	/// write TermKey.Member without an instance. The class is not static, so new TermKey() still
	/// compiles and yields an object with no state. Each value is a compile-time constant that the
	/// compiler copies into any assembly that uses it, so changing a value only reaches another
	/// assembly once that assembly is rebuilt. Being const also lets these keys serve as switch
	/// case labels and attribute arguments.
	/// </summary>
	public class TermKey
	{
		#region String Constants  -  Do NOT translate any of these strings - just leave them in English_UK!

		/// <summary>
		/// Shows the usual mapping from name to value: ClearCommandText has the words Clear,
		/// Command and Text, which become CLEAR.COMMAND.TEXT. New keys that keep this mapping stay
		/// easy to find by either spelling, but the entries below prove it is a habit and not a
		/// rule.
		/// </summary>
		public const string ClearCommandText                                  = "CLEAR.COMMAND.TEXT";
		/// <summary>
		/// LOGON is one word here, while the LogOffCommandText key further down splits its name
		/// into LOG.OFF. Anyone searching by value has to try both spellings.
		/// </summary>
		public const string LogonCommandText                                  = "LOGON.COMMAND.TEXT";
		/// <summary>
		/// The account key, username and password each have a PLACEHOLDER key here and a matching
		/// NOT.PROVIDED.MESSAGE key below, giving three parallel pairs that share the same leading
		/// words.
		/// </summary>
		public const string AccountKeyPlaceholder                             = "ACCOUNT.KEY.PLACEHOLDER";
		public const string UsernamePlaceholder                               = "USERNAME.PLACEHOLDER";
		public const string PasswordPlaceholder                               = "PASSWORD.PLACEHOLDER";
		/// <summary>
		/// LOGON.TITLE and LOGON.VIEW.TITLE, two entries down, are two distinct keys. Many features
		/// below likewise have both a TITLE and a VIEW.TITLE, and those are never the same entry.
		/// </summary>
		public const string LogonTitle                                        = "LOGON.TITLE";
		public const string RememberMePlaceholder                             = "REMEMBER.ME.PLACEHOLDER";
		/// <summary>
		/// A ViewTitle key keeps VIEW in its value. Swapping it for the plain Title constant
		/// selects different text even when both names look alike.
		/// </summary>
		public const string LogonViewTitle                                    = "LOGON.VIEW.TITLE";
		/// <summary>
		/// The device identity placeholders that follow all start with DEVICE. The application
		/// version key does not, because its name does not start with Device.
		/// </summary>
		public const string DeviceIdPlaceholder                               = "DEVICE.ID.PLACEHOLDER";
		public const string DeviceFormFactorPlaceholder                       = "DEVICE.FORM.FACTOR.PLACEHOLDER";
		/// <summary>
		/// DeviceOSPlaceholder gives DEVICE.OS.PLACEHOLDER, while DeviceOperatingSystemPlaceholder
		/// further down gives DEVICE.OPERATING.SYSTEM.PLACEHOLDER. These are two separate keys, not
		/// aliases of one value.
		/// </summary>
		public const string DeviceOSPlaceholder                               = "DEVICE.OS.PLACEHOLDER";
		public const string ApplicationVersionPlaceholder                     = "APPLICATION.VERSION.PLACEHOLDER";
		/// <summary>
		/// CLIENT.DEVICE.TITLE heads the device group. The device information screen's title comes
		/// from the separate DEVICE.INFO.VIEW.TITLE key.
		/// </summary>
		public const string ClientDeviceTitle                                 = "CLIENT.DEVICE.TITLE";
		/// <summary>
		/// Latitude and longitude each get their own placeholder key. There is no combined location
		/// key.
		/// </summary>
		public const string LatitudePlaceholder                               = "LATITUDE.PLACEHOLDER";
		public const string LongitudePlaceholder                              = "LONGITUDE.PLACEHOLDER";
		/// <summary>
		/// The connection state keys come in positive and negative pairs, and NOT is placed after
		/// the subject: NOT.CONNECTED, WIFI.NOT.CONNECTED, MOBILE.DATA.NOT.CONNECTED and
		/// NOT.ROAMING. Building a negative key by prefixing NOT to the positive one would
		/// therefore miss the WIFI and MOBILE.DATA forms.
		/// </summary>
		public const string ConnectedPlaceholder                              = "CONNECTED.PLACEHOLDER";
		public const string NotConnectedPlaceholder                           = "NOT.CONNECTED.PLACEHOLDER";
		public const string WifiConnectedPlaceholder                          = "WIFI.CONNECTED.PLACEHOLDER";
		public const string WifiNotConnectedPlaceholder                       = "WIFI.NOT.CONNECTED.PLACEHOLDER";
		/// <summary>
		/// MobileData splits into MOBILE.DATA, so the key has five segments, against three for the
		/// WIFI keys.
		/// </summary>
		public const string MobileDataConnectedPlaceholder                    = "MOBILE.DATA.CONNECTED.PLACEHOLDER";
		public const string MobileDataNotConnectedPlaceholder                 = "MOBILE.DATA.NOT.CONNECTED.PLACEHOLDER";
		public const string RoamingPlaceholder                                = "ROAMING.PLACEHOLDER";
		public const string NotRoamingPlaceholder                             = "NOT.ROAMING.PLACEHOLDER";
		/// <summary>
		/// CONNECTION.INFO.PLACEHOLDER is separate from the individual state keys above it. Nothing
		/// here combines them.
		/// </summary>
		public const string ConnectionInfoPlaceholder                         = "CONNECTION.INFO.PLACEHOLDER";
		/// <summary>
		/// BUSY.TEXT is a bare TEXT key. PLEASE.WAIT.TEXT, further down, is a different key.
		/// </summary>
		public const string BusyText                                          = "BUSY.TEXT";
		/// <summary>
		/// The three NOT.PROVIDED.MESSAGE keys name the same three fields as the placeholders
		/// above: account key, username and password, in that order.
		/// </summary>
		public const string AccountKeyNotProvidedMessage                      = "ACCOUNT.KEY.NOT.PROVIDED.MESSAGE";
		public const string UsernameNotProvidedMessage                        = "USERNAME.NOT.PROVIDED.MESSAGE";
		public const string PasswordNotProvidedMessage                        = "PASSWORD.NOT.PROVIDED.MESSAGE";
		/// <summary>
		/// INVALID.LOGON.TITLE pairs with a MESSAGE.PREFIX key rather than a plain MESSAGE key. The
		/// word PREFIX is part of the value, so INVALID.LOGON.MESSAGE is not defined here.
		/// </summary>
		public const string InvalidLogonTitle                                 = "INVALID.LOGON.TITLE";
		/// <summary>
		/// Keys whose values end in MESSAGE.PREFIX occur only twice in this class, here and for the
		/// generic error. The invalid-logon family also has three PROMPT keys:
		/// INVALID.LOGON.PROMPT, INVALID.LOCAL.LOGON.PROMPT and INVALID.LOGON.NO.CONNECTION.PROMPT.
		/// </summary>
		public const string InvalidLogonMessagePrefix                         = "INVALID.LOGON.MESSAGE.PREFIX";
		/// <summary>
		/// INVALID.ACCOUNT.KEY has no kind segment at the end, unlike most keys. The same holds for
		/// NAVIGATION.URI, TANDC.LINK, LOCATION.SERVICES.OFF and PLEASE.ENTER.A.VALUE.
		/// </summary>
		public const string InvalidAccountKey                                 = "INVALID.ACCOUNT.KEY";
		public const string TimestampPlaceholder                              = "TIMESTAMP.PLACEHOLDER";
		/// <summary>
		/// The name part TandC becomes the single segment TANDC, not split at its capitals.
		/// VIEW.TANDC.COMMAND.TEXT and TANDC.TEXT keep the same form.
		/// </summary>
		public const string TandCLink                                         = "TANDC.LINK";
		/// <summary>
		/// The push registration id has a PLACEHOLDER key and a separate EMPTY.TEXT key further
		/// down. They are distinct values.
		/// </summary>
		public const string PushRegistrationIdPlaceholder                     = "PUSH.REGISTRATION.ID.PLACEHOLDER";
		/// <summary>
		/// LOG.OFF.COMMAND.TEXT splits LogOff into two segments, unlike LOGON.COMMAND.TEXT above.
		/// </summary>
		public const string LogOffCommandText                                 = "LOG.OFF.COMMAND.TEXT";
		public const string DoneCommandText                                   = "DONE.COMMAND.TEXT";
		/// <summary>
		/// One ARE.YOU.SURE.TITLE sits with two logout messages: ARE.YOU.SURE.LOGOUT.MESSAGE here
		/// and ARE.YOU.SURE.LOGOUT.WITHOUT.END.SHIFT.MESSAGE further down. The arrive and depart
		/// questions have their own ARE.YOU.SURE.ARRIVE.DEPART.TITLE.
		/// </summary>
		public const string AreYouSureTitle                                   = "ARE.YOU.SURE.TITLE";
		public const string AreYouSureLogoutMessage                           = "ARE.YOU.SURE.LOGOUT.MESSAGE";
		/// <summary>
		/// The manufacturer key sits apart from the other device placeholders but follows the same
		/// DEVICE prefix.
		/// </summary>
		public const string DeviceManufacturerPlaceholder                     = "DEVICE.MANUFACTURER.PLACEHOLDER";
		public const string DeviceInfoViewTitle                               = "DEVICE.INFO.VIEW.TITLE";
		public const string DeviceInfoCommandText                             = "DEVICE.INFO.COMMAND.TEXT";
		public const string ViewTandCCommandText                              = "VIEW.TANDC.COMMAND.TEXT";
		/// <summary>
		/// The value is the key text NAVIGATION.URI itself, not a URI. Whatever address it selects
		/// is not held in this class.
		/// </summary>
		public const string NavigationUri                                     = "NAVIGATION.URI";
		public const string DriveCommandText                                  = "DRIVE.COMMAND.TEXT";
		/// <summary>
		/// The model, operating system, platform version and platform software version placeholders
		/// form one group. The two version keys differ only by the SOFTWARE segment.
		/// </summary>
		public const string DeviceModelPlaceholder                            = "DEVICE.MODEL.PLACEHOLDER";
		public const string DeviceOperatingSystemPlaceholder                  = "DEVICE.OPERATING.SYSTEM.PLACEHOLDER";
		public const string DevicePlatformVersionPlaceholder                  = "DEVICE.PLATFORM.VERSION.PLACEHOLDER";
		public const string DevicePlatformSoftwareVersionPlaceholder          = "DEVICE.PLATFORM.SOFTWARE.VERSION.PLACEHOLDER";
		/// <summary>
		/// Max, free, total and used memory each have their own PLACEHOLDER key, followed by
		/// separate HEAP.USAGE and USAGE keys.
		/// </summary>
		public const string MaxMemoryPlaceholder                              = "MAX.MEMORY.PLACEHOLDER";
		public const string FreeMemoryPlaceholder                             = "FREE.MEMORY.PLACEHOLDER";
		public const string TotalMemoryPlaceholder                            = "TOTAL.MEMORY.PLACEHOLDER";
		public const string UsedMemoryPlaceholder                             = "USED.MEMORY.PLACEHOLDER";
		public const string HeapUsagePlaceholder                              = "HEAP.USAGE.PLACEHOLDER";
		/// <summary>
		/// USAGE.PLACEHOLDER is a shorter key than HEAP.USAGE.PLACEHOLDER. They are separate keys,
		/// and neither contains the other.
		/// </summary>
		public const string UsagePlaceholder                                  = "USAGE.PLACEHOLDER";
		public const string PushRegistrationIdEmptyText                       = "PUSH.REGISTRATION.ID.EMPTY.TEXT";
		/// <summary>
		/// GENERIC.ERROR.TITLE pairs with GENERIC.ERROR.MESSAGE.PREFIX, following the same PREFIX
		/// pattern as the invalid-logon keys.
		/// </summary>
		public const string GenericErrorTitle                                 = "GENERIC.ERROR.TITLE";
		public const string GenericErrorMessagePrefix                         = "GENERIC.ERROR.MESSAGE.PREFIX";
		public const string BackCommandText                                   = "BACK.COMMAND.TEXT";
		public const string PushNotificationsTitle                            = "PUSH.NOTIFICATIONS.TITLE";
		public const string LogonHelpText                                     = "LOGON.HELP.TEXT";
		public const string TandCText                                         = "TANDC.TEXT";
		/// <summary>
		/// LOGON.NO.CONNECTIVITY.MESSAGE has no matching LOGON TITLE key here. The roster, absence,
		/// home, task list and run sheet no-connectivity keys, by contrast, each come as a TITLE
		/// and MESSAGE pair.
		/// </summary>
		public const string LogonNoConnectivityMessage                        = "LOGON.NO.CONNECTIVITY.MESSAGE";
		/// <summary>
		/// The command-text keys for scanning, smart forms and navigation steps follow. Each one
		/// ends in COMMAND.TEXT.
		/// </summary>
		public const string ScanCommandText                                   = "SCAN.COMMAND.TEXT";
		public const string SmartFormsCommandText                             = "SMART.FORMS.COMMAND.TEXT";
		/// <summary>
		/// TASKS.TITLE and TASKS.OPEN.SCANNING.TITLE sit beside TASK.LIST.VIEW.TITLE and
		/// TASK.LIST.OPEN.SCANNING.VIEW.TITLE further down. The plain titles use TASKS, while the
		/// view titles use TASK.LIST.
		/// </summary>
		public const string TasksTitle                                        = "TASKS.TITLE";
		public const string TasksOpenScanningTitle                            = "TASKS.OPEN.SCANNING.TITLE";
		public const string NextCommandText                                   = "NEXT.COMMAND.TEXT";
		public const string PreviousCommandText                               = "PREVIOUS.COMMAND.TEXT";
		public const string QuitCommandText                                   = "QUIT.COMMAND.TEXT";
		/// <summary>
		/// The clear signature and image capture commands are separate keys from CLEAR.COMMAND.TEXT
		/// and the image upload command.
		/// </summary>
		public const string ClearSignatureCommandText                         = "CLEAR.SIGNATURE.COMMAND.TEXT";
		public const string ImageCaptureCommandText                           = "IMAGE.CAPTURE.COMMAND.TEXT";
		/// <summary>
		/// SMART.FORMS splits the words in this key. Several keys further down instead join them as
		/// SMARTFORMS or SMARTFORM, so the spelling has to be copied key by key.
		/// </summary>
		public const string SmartFormsTitle                                   = "SMART.FORMS.TITLE";
		public const string OfflineModeText                                   = "OFFLINE.MODE.TEXT";
		public const string NotificationCommandText                           = "NOTIFICATION.COMMAND.TEXT";
		public const string SmartFormsViewTitle                               = "SMART.FORMS.VIEW.TITLE";
		/// <summary>
		/// DEFAULT.TEXT.ON and DEFAULT.TEXT.OFF put the state after TEXT, so TEXT is not the last
		/// segment here as it is in most TEXT keys.
		/// </summary>
		public const string DefaultTextOn                                     = "DEFAULT.TEXT.ON";
		public const string DefaultTextOff                                    = "DEFAULT.TEXT.OFF";
		/// <summary>
		/// MAX.LENGTH.ERROR goes with MAX.LENGTH.PLACEHOLDER further down. Likewise,
		/// MIN.COUNT.ERROR and MAX.COUNT.ERROR go with MIN.COUNT.PLACEHOLDER and
		/// MAX.COUNT.PLACEHOLDER.
		/// </summary>
		public const string MaxLengthError                                    = "MAX.LENGTH.ERROR";
		public const string InvalidLocalLogonPrompt                           = "INVALID.LOCAL.LOGON.PROMPT";
		/// <summary>
		/// Each text restriction has its own error key, all starting TEXT.RESTRICTION. The
		/// restriction kind comes next and ERROR comes last.
		/// </summary>
		public const string TextRestrictionIntegerError                       = "TEXT.RESTRICTION.INTEGER.ERROR";
		public const string TextRestrictionAlphaError                         = "TEXT.RESTRICTION.ALPHA.ERROR";
		/// <summary>
		/// Alphanumeric in the name becomes ALPHA.NUMERIC in the value. So
		/// TEXT.RESTRICTION.ALPHANUMERIC.ERROR would not match this key.
		/// </summary>
		public const string TextRestrictionAlphanumericError                  = "TEXT.RESTRICTION.ALPHA.NUMERIC.ERROR";
		public const string TextRestrictionDecimalError                       = "TEXT.RESTRICTION.DECIMAL.ERROR";
		public const string TextRestrictionExtendedAlphanumericError          = "TEXT.RESTRICTION.EXTENDED.ALPHA.NUMERIC.ERROR";
		/// <summary>
		/// Shows the longest restriction key: IntegerOrScannedAlphanumeric becomes
		/// INTEGER.OR.SCANNED.ALPHA.NUMERIC, again splitting ALPHA.NUMERIC.
		/// </summary>
		public const string TextRestrictionIntegerOrScannedAlphanumericError  = "TEXT.RESTRICTION.INTEGER.OR.SCANNED.ALPHA.NUMERIC.ERROR";
		/// <summary>
		/// SELECTED.BACKGROUND.COLOUR pairs with UNSELECTED.BACKGROUND.COLOUR further down. These
		/// background keys use the COLOUR spelling, while the push notification, face and logon
		/// keys use COLOR, and each value keeps the spelling of its own name.
		/// </summary>
		public const string SelectedBackgroundColour                          = "SELECTED.BACKGROUND.COLOUR";
		/// <summary>
		/// CheckBox becomes CHECKBOX here and in PASS.EMPTY.CHECKBOX.VALUE.ERROR.
		/// CHECK.BOX.STYLE.PLACEHOLDER and CHECKBOX.VISUAL.ELEMENT.TITLE show that both forms
		/// occur.
		/// </summary>
		public const string PassFailCheckBoxValueError                        = "PASS.FAIL.CHECKBOX.VALUE.ERROR";
		/// <summary>
		/// The manual shift-completion keys (command, item title and item view title) sit beside
		/// generic CANCEL and CONFIRM command keys and an ADDITIONAL.INFO pair.
		/// </summary>
		public const string ManuallyCompleteShiftCommandText                  = "MANUALLY.COMPLETE.SHIFT.COMMAND.TEXT";
		public const string CancelCommandText                                 = "CANCEL.COMMAND.TEXT";
		public const string ConfirmCommandText                                = "CONFIRM.COMMAND.TEXT";
		/// <summary>
		/// ADDITIONAL.INFO has both a PLACEHOLDER and a PROMPT key, and they are distinct values.
		/// </summary>
		public const string AdditionalInfoPlaceholder                         = "ADDITIONAL.INFO.PLACEHOLDER";
		public const string AdditionalInfoPrompt                              = "ADDITIONAL.INFO.PROMPT";
		public const string ManuallyCompleteShiftItemTitle                    = "MANUALLY.COMPLETE.SHIFT.ITEM.TITLE";
		/// <summary>
		/// SHIFT.END.TEXT, SHIFT.END.IN.PROGRESS.TEXT, SHIFT.END.NOT.DUE.* and the SHIFT.END
		/// reminder keys are all separate entries that share only their leading segments.
		/// </summary>
		public const string ShiftEndText                                      = "SHIFT.END.TEXT";
		public const string TaskTypeText                                      = "TASK.TYPE.TEXT";
		/// <summary>
		/// ENTER.PIN.PROMPT goes with INCOMPLETE.PIN.PROVIDED.TITLE and
		/// INCOMPLETE.PIN.PROVIDED.MESSAGE further down.
		/// </summary>
		public const string EnterPinPrompt                                    = "ENTER.PIN.PROMPT";
		/// <summary>
		/// CHECK.CALL.TEXT is one of several CHECK.CALL keys: a prompt text, three status texts and
		/// six reminder keys. CHECK.COMMAND.TEXT, by contrast, has no CALL segment.
		/// </summary>
		public const string CheckCallText                                     = "CHECK.CALL.TEXT";
		/// <summary>
		/// The shift-end confirmation comes in three TITLE and MESSAGE pairs: plain, PREMATURELY,
		/// and INPROGRESS. That last one joins IN and PROGRESS into one segment.
		/// </summary>
		public const string ConfirmShiftEndTitle                              = "CONFIRM.SHIFT.END.TITLE";
		public const string ConfirmShiftEndMessage                            = "CONFIRM.SHIFT.END.MESSAGE";
		/// <summary>
		/// The launch-content command has a general key plus TELEPHONE, SMS and EMAIL variants.
		/// Each variant adds one segment after CONTENT.
		/// </summary>
		public const string LaunchContentCommandText                          = "LAUNCH.CONTENT.COMMAND.TEXT";
		public const string OnlineInfoCommandText                             = "ONLINE.INFO.COMMAND.TEXT";
		public const string LaunchContentTelephoneCommandText                 = "LAUNCH.CONTENT.TELEPHONE.COMMAND.TEXT";
		public const string LaunchContentSmsCommandText                       = "LAUNCH.CONTENT.SMS.COMMAND.TEXT";
		public const string LaunchContentEmailCommandText                     = "LAUNCH.CONTENT.EMAIL.COMMAND.TEXT";
		public const string CloseCommandText                                  = "CLOSE.COMMAND.TEXT";
		/// <summary>
		/// DEFAULT.CALL.TIME.EXPECTED.TEXT keeps the name's word order. Nothing in this class
		/// relates it to the check-call keys.
		/// </summary>
		public const string DefaultCallTimeExpectedText                       = "DEFAULT.CALL.TIME.EXPECTED.TEXT";
		public const string CheckCommandText                                  = "CHECK.COMMAND.TEXT";
		/// <summary>
		/// IN.PROGRESS is split here but joined as INPROGRESS in the shift-end confirmation and
		/// roster status keys. The name casing, InProgress against Inprogress, signals which
		/// spelling the value uses.
		/// </summary>
		public const string ShiftEndInProgressText                            = "SHIFT.END.IN.PROGRESS.TEXT";
		/// <summary>
		/// NFC capability has a PLACEHOLDER key plus TRUE.TEXT and FALSE.TEXT keys. The website
		/// alert keys further down follow the same TRUE and FALSE pattern.
		/// </summary>
		public const string NfcCapabilityPlaceholder                          = "NFC.CAPABILITY.PLACEHOLDER";
		public const string NfcCapabilityTrueText                             = "NFC.CAPABILITY.TRUE.TEXT";
		public const string NfcCapabilityFalseText                            = "NFC.CAPABILITY.FALSE.TEXT";
		/// <summary>
		/// INVALID.LOGON.PROMPT is separate from INVALID.LOGON.TITLE and
		/// INVALID.LOGON.MESSAGE.PREFIX, so the logon failure wording spans several keys.
		/// </summary>
		public const string InvalidLogonPrompt                                = "INVALID.LOGON.PROMPT";
		/// <summary>
		/// GROUPED.BACKGROUND.COLOUR is one of several background colour keys: selected,
		/// unselected, grouped, presented, not presented, tasking self and not self, and due, late
		/// and very late.
		/// </summary>
		public const string GroupedBackgroundColour                           = "GROUPED.BACKGROUND.COLOUR";
		/// <summary>
		/// COLOR here is the US spelling, matching the name. Changing either spelling breaks the
		/// match with wherever this key is looked up.
		/// </summary>
		public const string PushNotificationTypeDisplayMessageColor           = "PUSH.NOTIFICATION.TYPE.DISPLAY.MESSAGE.COLOR";
		public const string InvalidScanTitle                                  = "INVALID.SCAN.TITLE";
		public const string InvalidScanMessage                                = "INVALID.SCAN.MESSAGE";
		/// <summary>
		/// The tag writer keys follow: commands to create logon and checkpoint tags, to erase and
		/// to write, plus instruction texts and titles.
		/// </summary>
		public const string TagWriterCommandText                              = "TAG.WRITER.COMMAND.TEXT";
		public const string ScanTagInstructionsText                           = "SCAN.TAG.INSTRUCTIONS.TEXT";
		public const string CreateLogonTagCommandText                         = "CREATE.LOGON.TAG.COMMAND.TEXT";
		public const string CreateCheckpointTagCommandText                    = "CREATE.CHECKPOINT.TAG.COMMAND.TEXT";
		public const string EraseTagCommandText                               = "ERASE.TAG.COMMAND.TEXT";
		public const string TagWriterTitle                                    = "TAG.WRITER.TITLE";
		public const string WriteTagCommandText                               = "WRITE.TAG.COMMAND.TEXT";
		/// <summary>
		/// WRITE.TAG.TITLE has LOGON, CHECKPOINT and ERASE variants that append the mode as a final
		/// segment, plus a bare version with no mode. The WRITE.TAG.VIEW.TITLE keys further down
		/// repeat the same four-way split.
		/// </summary>
		public const string WriteTagTitleLogon                                = "WRITE.TAG.TITLE.LOGON";
		public const string WriteTagTitleCheckpoint                           = "WRITE.TAG.TITLE.CHECKPOINT";
		public const string WriteTagTitleErase                                = "WRITE.TAG.TITLE.ERASE";
		public const string WriteTagTitle                                     = "WRITE.TAG.TITLE";
		/// <summary>
		/// Erase and write each have an INSTRUCTIONS.TEXT key, separate from
		/// SCAN.TAG.INSTRUCTIONS.TEXT above.
		/// </summary>
		public const string EraseTagInstructionsText                          = "ERASE.TAG.INSTRUCTIONS.TEXT";
		public const string WriteTagInstructionsText                          = "WRITE.TAG.INSTRUCTIONS.TEXT";
		public const string ValidateCommandText                               = "VALIDATE.COMMAND.TEXT";
		/// <summary>
		/// CUSTOMER.CODE and CHECKPOINT.CODE placeholders, with CHECKPOINT.VALID.INFO.TEXT, precede
		/// the provide-all-details pairs for the logon and checkpoint tag modes.
		/// </summary>
		public const string CustomerCodePlaceholder                           = "CUSTOMER.CODE.PLACEHOLDER";
		public const string CheckpointCodePlaceholder                         = "CHECKPOINT.CODE.PLACEHOLDER";
		public const string CheckpointValidInfoText                           = "CHECKPOINT.VALID.INFO.TEXT";
		/// <summary>
		/// TAG.WRITER.LOGON.PROVIDE.ALL.DETAILS and TAG.WRITER.CHECKPOINT.PROVIDE.ALL.DETAILS each
		/// have a TITLE and a MESSAGE, so there are four keys in all. Erase mode has none.
		/// </summary>
		public const string TagWriterLogonProvideAllDetailsTitle              = "TAG.WRITER.LOGON.PROVIDE.ALL.DETAILS.TITLE";
		public const string TagWriterLogonProvideAllDetailsMessage            = "TAG.WRITER.LOGON.PROVIDE.ALL.DETAILS.MESSAGE";
		public const string TagWriterCheckpointProvideAllDetailsTitle         = "TAG.WRITER.CHECKPOINT.PROVIDE.ALL.DETAILS.TITLE";
		public const string TagWriterCheckpointProvideAllDetailsMessage       = "TAG.WRITER.CHECKPOINT.PROVIDE.ALL.DETAILS.MESSAGE";
		public const string UnselectedBackgroundColour                        = "UNSELECTED.BACKGROUND.COLOUR";
		public const string TagWriterViewTitle                                = "TAG.WRITER.VIEW.TITLE";
		/// <summary>
		/// TASK.LIST.VIEW.TITLE and its OPEN.SCANNING variant differ from TASKS.TITLE above in both
		/// the word TASK.LIST and the VIEW segment.
		/// </summary>
		public const string TaskListViewTitle                                 = "TASK.LIST.VIEW.TITLE";
		public const string TaskListOpenScanningViewTitle                     = "TASK.LIST.OPEN.SCANNING.VIEW.TITLE";
		/// <summary>
		/// These four view title keys mirror the four WRITE.TAG.TITLE keys, with VIEW inserted
		/// before TITLE and the mode after it.
		/// </summary>
		public const string WriteTagViewTitleLogon                            = "WRITE.TAG.VIEW.TITLE.LOGON";
		public const string WriteTagViewTitleCheckpoint                       = "WRITE.TAG.VIEW.TITLE.CHECKPOINT";
		public const string WriteTagViewTitleErase                            = "WRITE.TAG.VIEW.TITLE.ERASE";
		public const string WriteTagViewTitle                                 = "WRITE.TAG.VIEW.TITLE";
		public const string ManuallyCompleteShiftItemViewTitle                = "MANUALLY.COMPLETE.SHIFT.ITEM.VIEW.TITLE";
		/// <summary>
		/// MAKE.READ.ONLY.PLACEHOLDER splits ReadOnly into READ.ONLY, as the read-only-tag keys
		/// further down do.
		/// </summary>
		public const string MakeReadOnlyPlaceholder                           = "MAKE.READ.ONLY.PLACEHOLDER";
		/// <summary>
		/// Write and erase successes have separate MESSAGE keys and no TITLE keys.
		/// </summary>
		public const string TagWriteSuccessMessage                            = "TAG.WRITE.SUCCESS.MESSAGE";
		public const string TagEraseSuccessMessage                            = "TAG.ERASE.SUCCESS.MESSAGE";
		/// <summary>
		/// The logon prompt command and the no-connection invalid logon prompt are separate keys
		/// from LOGON.COMMAND.TEXT and INVALID.LOGON.PROMPT.
		/// </summary>
		public const string LogonPromptCommandText                            = "LOGON.PROMPT.COMMAND.TEXT";
		public const string InvalidLogonNoConnectionPrompt                    = "INVALID.LOGON.NO.CONNECTION.PROMPT";
		/// <summary>
		/// The shift data feature has COMMAND.TEXT, TITLE and VIEW.TITLE keys, with an ongoing-end
		/// text between them.
		/// </summary>
		public const string ShiftDataCommandText                              = "SHIFT.DATA.COMMAND.TEXT";
		public const string ShiftDataTitle                                    = "SHIFT.DATA.TITLE";
		/// <summary>
		/// OnGoing in the name becomes ON.GOING in the value, two segments.
		/// </summary>
		public const string EndDateTimeOnGoingText                            = "END.DATE.TIME.ON.GOING.TEXT";
		public const string ShiftDataViewTitle                                = "SHIFT.DATA.VIEW.TITLE";
		/// <summary>
		/// Secondary logon permission and successful logon each come as a TITLE and MESSAGE pair.
		/// The value SUCCESSFULLY.LOGON keeps the adverb from the name.
		/// </summary>
		public const string AllowSecondaryLogonTitle                          = "ALLOW.SECONDARY.LOGON.TITLE";
		public const string AllowSecondaryLogonMessage                        = "ALLOW.SECONDARY.LOGON.MESSAGE";
		public const string SuccessfullyLogonTitle                            = "SUCCESSFULLY.LOGON.TITLE";
		public const string SuccessfullyLogonMessage                          = "SUCCESSFULLY.LOGON.MESSAGE";
		/// <summary>
		/// The update prompts come in RECOMMEND and REQUIRE pairs, and share UPDATE.OK.TEXT and
		/// UPDATE.CANCEL.TEXT as their own button keys rather than the generic OK.TEXT and
		/// CANCEL.TEXT.
		/// </summary>
		public const string RecommendUpdateTitle                              = "RECOMMEND.UPDATE.TITLE";
		public const string RecommendUpdateMessage                            = "RECOMMEND.UPDATE.MESSAGE";
		public const string RequireUpdateTitle                                = "REQUIRE.UPDATE.TITLE";
		public const string RequireUpdateMessage                              = "REQUIRE.UPDATE.MESSAGE";
		public const string UpdateOkText                                      = "UPDATE.OK.TEXT";
		public const string UpdateCancelText                                  = "UPDATE.CANCEL.TEXT";
		/// <summary>
		/// The workload options feature has VIEW.TITLE and TITLE here and COMMAND.TEXT further
		/// down. The three keys are not adjacent.
		/// </summary>
		public const string WorkloadOptionsViewTitle                          = "WORKLOAD.OPTIONS.VIEW.TITLE";
		public const string WorkloadOptionsTitle                              = "WORKLOAD.OPTIONS.TITLE";
		public const string OpenScanningCommandText                           = "OPEN.SCANNING.COMMAND.TEXT";
		public const string RefreshCommandText                                = "REFRESH.COMMAND.TEXT";
		/// <summary>
		/// The checkpoint and logon scan prompts use different trailing kinds. The checkpoint has
		/// PROMPT and TITLE, while the logon scan has TITLE and MESSAGE.
		/// </summary>
		public const string ScanCheckpointTagPrompt                           = "SCAN.CHECKPOINT.TAG.PROMPT";
		public const string ScanCheckpointTagTitle                            = "SCAN.CHECKPOINT.TAG.TITLE";
		public const string ScanLogonTagTitle                                 = "SCAN.LOGON.TAG.TITLE";
		public const string ScanLogonTagMessage                               = "SCAN.LOGON.TAG.MESSAGE";
		/// <summary>
		/// SHIFT.ITEM.IN.PROGRESS.WHILE.SCANNING.PROMPT splits IN.PROGRESS, like the shift-end
		/// in-progress text.
		/// </summary>
		public const string ShiftItemInProgressWhileScanningPrompt            = "SHIFT.ITEM.IN.PROGRESS.WHILE.SCANNING.PROMPT";
		/// <summary>
		/// TASKING.USER.SELF and TASKING.USER.NOT.SELF each have a BACKGROUND.COLOUR key. Only
		/// NOT.SELF also has a TITLE and MESSAGE pair.
		/// </summary>
		public const string TaskingUserSelfBackgroundColour                   = "TASKING.USER.SELF.BACKGROUND.COLOUR";
		public const string TaskingUserNotSelfBackgroundColour                = "TASKING.USER.NOT.SELF.BACKGROUND.COLOUR";
		public const string TaskingUserNotSelfTitle                           = "TASKING.USER.NOT.SELF.TITLE";
		public const string TaskingUserNotSelfMessage                         = "TASKING.USER.NOT.SELF.MESSAGE";
		/// <summary>
		/// SMART.DOCS splits the words here, whereas SMARTDOCS.COMMAND.TEXT and SMARTDOC.LABEL.TEXT
		/// further down join them. SMART.DOC.VIEW.TITLE, singular, is a separate key from this
		/// plural one.
		/// </summary>
		public const string SmartDocsViewTitle                                = "SMART.DOCS.VIEW.TITLE";
		public const string SmartDocsTitle                                    = "SMART.DOCS.TITLE";
		/// <summary>
		/// Presented and not-presented each have a BACKGROUND.COLOUR key. The NOT sits first, as in
		/// the connection keys.
		/// </summary>
		public const string PresentedBackgroundColour                         = "PRESENTED.BACKGROUND.COLOUR";
		public const string NotPresentedBackgroundColour                      = "NOT.PRESENTED.BACKGROUND.COLOUR";
		/// <summary>
		/// Four TITLE and MESSAGE pairs cover invalid smart docs, invalid smart doc confirmation,
		/// smart doc confirmation and the invalid smart docs report. DOCS is plural in the first
		/// and last pair, and DOC is singular in the two confirmation pairs.
		/// </summary>
		public const string InvalidSmartDocsTitle                             = "INVALID.SMART.DOCS.TITLE";
		public const string InvalidSmartDocsMessage                           = "INVALID.SMART.DOCS.MESSAGE";
		public const string InvalidSmartDocConfirmTitle                       = "INVALID.SMART.DOC.CONFIRM.TITLE";
		public const string InvalidSmartDocConfirmMessage                     = "INVALID.SMART.DOC.CONFIRM.MESSAGE";
		public const string SmartDocConfirmTitle                              = "SMART.DOC.CONFIRM.TITLE";
		public const string SmartDocConfirmMessage                            = "SMART.DOC.CONFIRM.MESSAGE";
		/// <summary>
		/// NOTES.PLACEHOLDER is separate from DISPLAY.NOTES.COMMAND.TEXT further down.
		/// </summary>
		public const string NotesPlaceholder                                  = "NOTES.PLACEHOLDER";
		public const string InvalidSmartDocsReportTitle                       = "INVALID.SMART.DOCS.REPORT.TITLE";
		public const string InvalidSmartDocsReportMessage                     = "INVALID.SMART.DOCS.REPORT.MESSAGE";
		public const string IncompletePinProvidedTitle                        = "INCOMPLETE.PIN.PROVIDED.TITLE";
		public const string IncompletePinProvidedMessage                      = "INCOMPLETE.PIN.PROVIDED.MESSAGE";
		public const string ConfirmShiftEndPrematurelyTitle                   = "CONFIRM.SHIFT.END.PREMATURELY.TITLE";
		public const string ConfirmShiftEndPrematurelyMessage                 = "CONFIRM.SHIFT.END.PREMATURELY.MESSAGE";
		/// <summary>
		/// START.SHIFT.CONFIRMATION puts START first, unlike the CONFIRM.SHIFT.END keys, which put
		/// CONFIRM first.
		/// </summary>
		public const string StartShiftConfirmationTitle                       = "START.SHIFT.CONFIRMATION.TITLE";
		public const string StartShiftConfirmationMessage                     = "START.SHIFT.CONFIRMATION.MESSAGE";
		/// <summary>
		/// FILTERED.LIST.TEXT stands alone, and no key here pairs with it.
		/// </summary>
		public const string FilteredListText                                  = "FILTERED.LIST.TEXT";
		public const string AreYouSureLogoutWithoutEndShiftMessage            = "ARE.YOU.SURE.LOGOUT.WITHOUT.END.SHIFT.MESSAGE";
		/// <summary>
		/// CONFIRM.OK.TEXT, CANCEL.TEXT and OK.TEXT are distinct from CONFIRM.COMMAND.TEXT and
		/// CANCEL.COMMAND.TEXT above. Several dialogs further down also have their own button keys,
		/// such as CONTINUE.OK, END.TASK.CANCEL, ARRIVE.OK and TRAVEL.CANCEL.CANCEL.
		/// </summary>
		public const string ConfirmOkText                                     = "CONFIRM.OK.TEXT";
		public const string CancelText                                        = "CANCEL.TEXT";
		public const string OkText                                            = "OK.TEXT";
		/// <summary>
		/// UNRECOGNISED uses the -ise spelling in both name and value.
		/// </summary>
		public const string UnrecognisedContentTitle                          = "UNRECOGNISED.CONTENT.TITLE";
		public const string UnrecognisedContentMessage                        = "UNRECOGNISED.CONTENT.MESSAGE";
		/// <summary>
		/// The DOL prefix is kept as written across the command, entry list, entry view and title
		/// keys.
		/// </summary>
		public const string DOLCommandText                                    = "DOL.COMMAND.TEXT";
		public const string DOLEntryListViewTitle                             = "DOL.ENTRY.LIST.VIEW.TITLE";
		public const string DOLEntryListTitle                                 = "DOL.ENTRY.LIST.TITLE";
		public const string AddEntryCommandText                               = "ADD.ENTRY.COMMAND.TEXT";
		public const string AddCommentCommandText                             = "ADD.COMMENT.COMMAND.TEXT";
		public const string DOLEntryViewTitle                                 = "DOL.ENTRY.VIEW.TITLE";
		/// <summary>
		/// COMMENTS.COUNT.TEXT is separate from COMMENTS.LABEL.TEXT further down.
		/// </summary>
		public const string CommentsCountText                                 = "COMMENTS.COUNT.TEXT";
		public const string DeleteCommandText                                 = "DELETE.COMMAND.TEXT";
		/// <summary>
		/// CHECKPOINT.REQUIRED has TITLE and MESSAGE keys here and a PLACEHOLDER key further down.
		/// All three are distinct.
		/// </summary>
		public const string CheckpointRequiredTitle                           = "CHECKPOINT.REQUIRED.TITLE";
		public const string CheckpointRequiredMessage                         = "CHECKPOINT.REQUIRED.MESSAGE";
		/// <summary>
		/// SMARTDOCS is one segment here, unlike SMART.DOCS.TITLE. A lookup built by splitting the
		/// name at capitals would produce SMART.DOCS.COMMAND.TEXT and miss this key.
		/// </summary>
		public const string SmartDocsCommandText                              = "SMARTDOCS.COMMAND.TEXT";
		public const string PullToRefreshCommandText                          = "PULL.TO.REFRESH.COMMAND.TEXT";
		/// <summary>
		/// VALIDATION.ERROR.TITLE is separate from VALIDATION.ERROR.PLACEHOLDER further down.
		/// </summary>
		public const string ValidationErrorTitle                              = "VALIDATION.ERROR.TITLE";
		public const string QuitTaskTypeTitle                                 = "QUIT.TASK.TYPE.TITLE";
		public const string QuitTaskTypeMessage                               = "QUIT.TASK.TYPE.MESSAGE";
		/// <summary>
		/// LOCATION.SERVICES.OFF has no kind segment at the end, so it does not fit the TEXT or
		/// MESSAGE pattern.
		/// </summary>
		public const string LocationServicesOff                               = "LOCATION.SERVICES.OFF";
		/// <summary>
		/// PowerSavingOn becomes the single segment POWERSAVINGON. Its name has capitals at each
		/// word, but the value does not split there.
		/// </summary>
		public const string PowerSavingOnCommandText                          = "POWERSAVINGON.COMMAND.TEXT";
		public const string TaskTypeViewTitle                                 = "TASK.TYPE.VIEW.TITLE";
		/// <summary>
		/// The arrive and depart questions share one TITLE key but have separate ARRIVE and DEPART
		/// MESSAGE keys.
		/// </summary>
		public const string AreYouSureArriveDepartTitle                       = "ARE.YOU.SURE.ARRIVE.DEPART.TITLE";
		public const string AreYouSureArriveMessage                           = "ARE.YOU.SURE.ARRIVE.MESSAGE";
		public const string AreYouSureDepartMessage                           = "ARE.YOU.SURE.DEPART.MESSAGE";
		public const string DisplayNotesCommandText                           = "DISPLAY.NOTES.COMMAND.TEXT";
		/// <summary>
		/// IS.TRAVELLING.TO.STATE.TEXT and IS.ARRIVED.STATE.TEXT are a pair of state texts.
		/// TRAVELLING keeps the double L of the name.
		/// </summary>
		public const string IsTravellingToStateText                           = "IS.TRAVELLING.TO.STATE.TEXT";
		public const string IsArrivedStateText                                = "IS.ARRIVED.STATE.TEXT";
		/// <summary>
		/// The checkpoint and task warnings follow, each as a TITLE and MESSAGE pair: pending
		/// checkpoint, task still in progress, task not due, checkpoints missed.
		/// </summary>
		public const string PendingCheckpointTitle                            = "PENDING.CHECKPOINT.TITLE";
		public const string PendingCheckpointMessage                          = "PENDING.CHECKPOINT.MESSAGE";
		public const string TaskStillInProgressTitle                          = "TASK.STILL.IN.PROGRESS.TITLE";
		public const string TaskStillInProgressMessage                        = "TASK.STILL.IN.PROGRESS.MESSAGE";
		public const string TaskNotDueTitle                                   = "TASK.NOT.DUE.TITLE";
		public const string TaskNotDueMessage                                 = "TASK.NOT.DUE.MESSAGE";
		public const string CheckpointsMissedTitle                            = "CHECKPOINTS.MISSED.TITLE";
		public const string CheckpointsMissedMessage                          = "CHECKPOINTS.MISSED.MESSAGE";
		public const string ContinueOkText                                    = "CONTINUE.OK.TEXT";
		public const string EndTaskCancelText                                 = "END.TASK.CANCEL.TEXT";
		/// <summary>
		/// CHECKPOINTS.MISSED.CONTACT.MESSAGE is a second message beside
		/// CHECKPOINTS.MISSED.MESSAGE, with no title of its own.
		/// </summary>
		public const string CheckpointsMissedContactMessage                   = "CHECKPOINTS.MISSED.CONTACT.MESSAGE";
		public const string LogonScanRequiredTitle                            = "LOGON.SCAN.REQUIRED.TITLE";
		public const string LogonScanRequiredMessage                          = "LOGON.SCAN.REQUIRED.MESSAGE";
		public const string ArriveOkText                                      = "ARRIVE.OK.TEXT";
		public const string TravelCancelCancelText                            = "TRAVEL.CANCEL.CANCEL.TEXT";
		/// <summary>
		/// The select-a-task, wrong checkpoint, checkpoint-not-in-task, checkpoint-not-due and
		/// task-not-arrived-at warnings each have a TITLE and a MESSAGE.
		/// </summary>
		public const string PleaseSelectATaskTitle                            = "PLEASE.SELECT.A.TASK.TITLE";
		public const string PleaseSelectATaskMessage                          = "PLEASE.SELECT.A.TASK.MESSAGE";
		public const string WrongCheckpointTitle                              = "WRONG.CHECKPOINT.TITLE";
		public const string WrongCheckpointMessage                            = "WRONG.CHECKPOINT.MESSAGE";
		/// <summary>
		/// Cannot in the name becomes CAN.NOT in the value. So CANNOT.REGISTER.SCAN.MESSAGE would
		/// not match.
		/// </summary>
		public const string CannotRegisterScanMessage                         = "CAN.NOT.REGISTER.SCAN.MESSAGE";
		public const string CheckpointNotInTaskTitle                          = "CHECKPOINT.NOT.IN.TASK.TITLE";
		public const string CheckpointNotInTaskMessage                        = "CHECKPOINT.NOT.IN.TASK.MESSAGE";
		public const string CheckpointNotDueTitle                             = "CHECKPOINT.NOT.DUE.TITLE";
		public const string CheckpointNotDueMessage                           = "CHECKPOINT.NOT.DUE.MESSAGE";
		public const string TaskNotArrivedAtTitle                             = "TASK.NOT.ARRIVED.AT.TITLE";
		public const string TaskNotArrivedAtMessage                           = "TASK.NOT.ARRIVED.AT.MESSAGE";
		/// <summary>
		/// PLEASE.WAIT.TITLE heads three distinct messages: the plain one, SAME.CHECKPOINT.TAG and
		/// SAME.TASK. PLEASE.WAIT.TEXT and PLEASE.WAIT.DOWNLOADING.SMARTFORMS.MESSAGE further down
		/// are separate again.
		/// </summary>
		public const string PleaseWaitTitle                                   = "PLEASE.WAIT.TITLE";
		public const string PleaseWaitMessage                                 = "PLEASE.WAIT.MESSAGE";
		public const string PleaseWaitSameCheckpointTagMessage                = "PLEASE.WAIT.SAME.CHECKPOINT.TAG.MESSAGE";
		public const string PleaseWaitSameTaskMessage                         = "PLEASE.WAIT.SAME.TASK.MESSAGE";
		/// <summary>
		/// PLEASE.CLOSE.POPUP.MESSAGE has no TITLE partner here.
		/// </summary>
		public const string PleaseClosePopupMessage                           = "PLEASE.CLOSE.POPUP.MESSAGE";
		/// <summary>
		/// UNABLE.TO.END.SHIFT.MESSAGE and UNABLE.TO.START.SHIFT.MESSAGE further down are the only
		/// UNABLE.TO keys, and neither has a title.
		/// </summary>
		public const string UnableToEndShiftMessage                           = "UNABLE.TO.END.SHIFT.MESSAGE";
		public const string NetworkConnectionErrorTitle                       = "NETWORK.CONNECTION.ERROR.TITLE";
		public const string NetworkConnectionErrorMessage                     = "NETWORK.CONNECTION.ERROR.MESSAGE";
		/// <summary>
		/// The formatted-tag, logon-checkpoint-tag and invalid-checkpoint keys are three separate
		/// MESSAGE keys with no titles.
		/// </summary>
		public const string ScanFormattedTagMessage                           = "SCAN.FORMATTED.TAG.MESSAGE";
		public const string ScanLogonCheckpointTagMessage                     = "SCAN.LOGON.CHECKPOINT.TAG.MESSAGE";
		public const string InvalidCheckpointMessage                          = "INVALID.CHECKPOINT.MESSAGE";
		/// <summary>
		/// SMARTFORMS is one segment in the removing and saving texts and in the downloading keys.
		/// It is split as SMART.FORMS in the title, view title and command keys.
		/// </summary>
		public const string RemovingSmartFormsText                            = "REMOVING.SMARTFORMS.TEXT";
		public const string SavingSmartFormsText                              = "SAVING.SMARTFORMS.TEXT";
		/// <summary>
		/// INPROGRESS is one segment here, matching the lower-case p in the name Inprogress.
		/// </summary>
		public const string ConfirmInprogressShiftEndTitle                    = "CONFIRM.INPROGRESS.SHIFT.END.TITLE";
		public const string ConfirmInprogressShiftEndMessage                  = "CONFIRM.INPROGRESS.SHIFT.END.MESSAGE";
		/// <summary>
		/// The blank tag pair lists MESSAGE before TITLE. The order of declarations has no effect
		/// on the values.
		/// </summary>
		public const string BlankTagMessage                                   = "BLANK.TAG.MESSAGE";
		public const string BlankTagTitle                                     = "BLANK.TAG.TITLE";
		/// <summary>
		/// The tag writer failure pairs cover checkpoint and logon modes. The
		/// read-only-tag-discovered pairs cover erase, logon and checkpoint modes, in that order.
		/// </summary>
		public const string TagWriterModeCheckpointFailureTitle               = "TAG.WRITER.MODE.CHECKPOINT.FAILURE.TITLE";
		public const string TagWriterModeCheckpointFailureMessage             = "TAG.WRITER.MODE.CHECKPOINT.FAILURE.MESSAGE";
		public const string TagWriterModeLogonFailureTitle                    = "TAG.WRITER.MODE.LOGON.FAILURE.TITLE";
		public const string TagWriterModeLogonFailureMessage                  = "TAG.WRITER.MODE.LOGON.FAILURE.MESSAGE";
		public const string TagWriterModeEraseReadOnlyTagDiscoveredTitle      = "TAG.WRITER.MODE.ERASE.READ.ONLY.TAG.DISCOVERED.TITLE";
		public const string TagWriterModeEraseReadOnlyTagDiscoveredMessage    = "TAG.WRITER.MODE.ERASE.READ.ONLY.TAG.DISCOVERED.MESSAGE";
		public const string TagWriterModeLogonReadOnlyTagDiscoveredTitle      = "TAG.WRITER.MODE.LOGON.READ.ONLY.TAG.DISCOVERED.TITLE";
		public const string TagWriterModeLogonReadOnlyTagDiscoveredMessage    = "TAG.WRITER.MODE.LOGON.READ.ONLY.TAG.DISCOVERED.MESSAGE";
		public const string TagWriterModeCheckpointReadOnlyTagDiscoveredTitle = "TAG.WRITER.MODE.CHECKPOINT.READ.ONLY.TAG.DISCOVERED.TITLE";
		/// <summary>
		/// Gives the longest checkpoint-mode key:
		/// TAG.WRITER.MODE.CHECKPOINT.READ.ONLY.TAG.DISCOVERED.MESSAGE, with READ.ONLY split.
		/// </summary>
		public const string TagWriterModeCheckpointReadOnlyTagDiscoveredMessage = "TAG.WRITER.MODE.CHECKPOINT.READ.ONLY.TAG.DISCOVERED.MESSAGE";
		/// <summary>
		/// DOWNLOADING.SMARTFORMS.TITLE goes with PLEASE.WAIT.DOWNLOADING.SMARTFORMS.MESSAGE, not
		/// with the PLEASE.WAIT.TITLE key.
		/// </summary>
		public const string DownloadingSmartFormsTitle                        = "DOWNLOADING.SMARTFORMS.TITLE";
		public const string PleaseWaitDownloadingSmartFormsMessage            = "PLEASE.WAIT.DOWNLOADING.SMARTFORMS.MESSAGE";
		public const string WorkloadOptionsCommandText                        = "WORKLOAD.OPTIONS.COMMAND.TEXT";
		/// <summary>
		/// IMAGE.UPLOAD.COMMAND.TEXT is distinct from IMAGE.CAPTURE.COMMAND.TEXT. The video keys
		/// further down have the same capture and upload split.
		/// </summary>
		public const string ImageUploadCommandText                            = "IMAGE.UPLOAD.COMMAND.TEXT";
		/// <summary>
		/// CREATING.FORM.TEXT and CREATING.WORKFLOW.TEXT are plain TEXT keys with no title or
		/// message.
		/// </summary>
		public const string CreatingFormText                                  = "CREATING.FORM.TEXT";
		public const string CreatingWorkflowText                              = "CREATING.WORKFLOW.TEXT";
		/// <summary>
		/// UP, DOWN, END and BEGINNING command keys come as a group. They are separate from
		/// MOVE.UP, MOVE.DOWN, MOVE.TOP and MOVE.BOTTOM further down.
		/// </summary>
		public const string UpCommandText                                     = "UP.COMMAND.TEXT";
		public const string DownCommandText                                   = "DOWN.COMMAND.TEXT";
		public const string EndCommandText                                    = "END.COMMAND.TEXT";
		public const string BeginningCommandText                              = "BEGINNING.COMMAND.TEXT";
		/// <summary>
		/// SMART.DOC.VIEW.TITLE, singular, is a different key from SMART.DOCS.VIEW.TITLE, plural.
		/// </summary>
		public const string SmartDocViewTitle                                 = "SMART.DOC.VIEW.TITLE";
		/// <summary>
		/// This value keeps the word order of its name, and the whole value is the key.
		/// </summary>
		public const string EstimotePermissionDeniedText                      = "ESTIMOTE.PERMISSION.DENIED.TEXT";
		/// <summary>
		/// CHECK.CALL.PROMPT.TEXT ends in TEXT, not PROMPT alone as the other PROMPT keys do.
		/// </summary>
		public const string CheckCallPromptText                               = "CHECK.CALL.PROMPT.TEXT";
		/// <summary>
		/// The manual completion pair sits apart from the manually-complete-shift keys and has
		/// MANUAL, not MANUALLY, in its value.
		/// </summary>
		public const string ManualCompletionNotAllowedTitle                   = "MANUAL.COMPLETION.NOT.ALLOWED.TITLE";
		public const string ManualCompletionNotAllowedMessage                 = "MANUAL.COMPLETION.NOT.ALLOWED.MESSAGE";
		/// <summary>
		/// SMART.FORM, singular and split, is the form used in these command keys.
		/// PLEASE.COMPLETE.SMARTFORM.MESSAGE joins the words into one segment.
		/// </summary>
		public const string SmartFormCommandText                              = "SMART.FORM.COMMAND.TEXT";
		public const string SmartFormQuestionsCommandText                     = "SMART.FORM.QUESTIONS.COMMAND.TEXT";
		public const string PleaseCompleteSmartFormMessage                    = "PLEASE.COMPLETE.SMARTFORM.MESSAGE";
		public const string PleaseCompleteQuestionsMessage                    = "PLEASE.COMPLETE.QUESTIONS.MESSAGE";
		/// <summary>
		/// DISPLAY.POPUP.COMMAND.TEXT stands alone beside PLEASE.CLOSE.POPUP.MESSAGE above.
		/// </summary>
		public const string DisplayPopupCommandText                           = "DISPLAY.POPUP.COMMAND.TEXT";
		/// <summary>
		/// The rosters keys span four families that differ in number and kind:
		/// ROSTERS.CONFIRMED.TEXT, CONFIRMED.ROSTERS.TITLE, CONFIRMED.ROSTERS.TEXT and
		/// CONFIRMED.ROSTER.TEXT. Each is its own key. For example, swapping ConfirmedRostersText
		/// for RostersConfirmedText changes the value from CONFIRMED.ROSTERS.TEXT to
		/// ROSTERS.CONFIRMED.TEXT.
		/// </summary>
		public const string RostersCommandText                                = "ROSTERS.COMMAND.TEXT";
		public const string HomeViewTitle                                     = "HOME.VIEW.TITLE";
		/// <summary>
		/// COMING.SOON.PLACEHOLDER is a general key with no feature prefix.
		/// </summary>
		public const string ComingSoonPlaceholder                             = "COMING.SOON.PLACEHOLDER";
		public const string RostersConfirmedText                              = "ROSTERS.CONFIRMED.TEXT";
		public const string RostersScheduledText                              = "ROSTERS.SCHEDULED.TEXT";
		/// <summary>
		/// The control room keys cover call and email commands, a contact name, a create-contact
		/// command, missing telephone and email pairs, the email subject and body, and a telephone
		/// number title.
		/// </summary>
		public const string CallControlRoomCommandText                        = "CALL.CONTROL.ROOM.COMMAND.TEXT";
		public const string ControlRoomContactName                            = "CONTROL.ROOM.CONTACT.NAME";
		public const string CreateCallControlRoomContactCommandText           = "CREATE.CALL.CONTROL.ROOM.CONTACT.COMMAND.TEXT";
		/// <summary>
		/// The missing telephone number and missing email address each have a TITLE and a MESSAGE,
		/// so there are four keys in all.
		/// </summary>
		public const string NoControlRoomTelephoneNumberTitle                 = "NO.CONTROL.ROOM.TELEPHONE.NUMBER.TITLE";
		public const string NoControlRoomTelephoneNumberMessage               = "NO.CONTROL.ROOM.TELEPHONE.NUMBER.MESSAGE";
		public const string NoControlRoomEmailAddressTitle                    = "NO.CONTROL.ROOM.EMAIL.ADDRESS.TITLE";
		public const string NoControlRoomEmailAddressMessage                  = "NO.CONTROL.ROOM.EMAIL.ADDRESS.MESSAGE";
		public const string ControlRoomEmailSubject                           = "CONTROL.ROOM.EMAIL.SUBJECT";
		public const string ControlRoomEmailBody                              = "CONTROL.ROOM.EMAIL.BODY";
		public const string ControlRoomTelephoneNumberTitle                   = "CONTROL.ROOM.TELEPHONE.NUMBER.TITLE";
		/// <summary>
		/// The MY.* and request commands form a group of COMMAND.TEXT keys: messages, overtime,
		/// certificates, holidays and extra work. The place order command sits among them.
		/// </summary>
		public const string MyMessagesCommandText                             = "MY.MESSAGES.COMMAND.TEXT";
		public const string RequestOvertimeCommandText                        = "REQUEST.OVERTIME.COMMAND.TEXT";
		public const string MyCertificatesCommandText                         = "MY.CERTIFICATES.COMMAND.TEXT";
		public const string MyHolidaysCommandText                             = "MY.HOLIDAYS.COMMAND.TEXT";
		public const string PlaceOrderCommandText                             = "PLACE.ORDER.COMMAND.TEXT";
		/// <summary>
		/// ROSTER.ERROR and ROSTER.NO.CONNECTIVITY are singular. ROSTERS.ERROR and
		/// ROSTERS.NO.CONNECTIVITY further down are plural and separate, so each value keeps the
		/// number of its own name.
		/// </summary>
		public const string RosterErrorMessage                                = "ROSTER.ERROR.MESSAGE";
		public const string RosterErrorTitle                                  = "ROSTER.ERROR.TITLE";
		public const string RosterNoConnectivityTitle                         = "ROSTER.NO.CONNECTIVITY.TITLE";
		public const string RosterNoConnectivityMessage                       = "ROSTER.NO.CONNECTIVITY.MESSAGE";
		public const string EmailControlRoomCommandText                       = "EMAIL.CONTROL.ROOM.COMMAND.TEXT";
		public const string MyExtraWorkCommandText                            = "MY.EXTRA.WORK.COMMAND.TEXT";
		/// <summary>
		/// Shift start and end request errors have TITLE keys only.
		/// </summary>
		public const string RequestShiftStartErrorTitle                       = "REQUEST.SHIFT.START.ERROR.TITLE";
		public const string RequestShiftEndErrorTitle                         = "REQUEST.SHIFT.END.ERROR.TITLE";
		/// <summary>
		/// The eight roster states share the leading segments ROSTER.STATUS.TEXT, with the state
		/// last: UNCONFIRMED, CONFIRMED, NULLED, INPROGRESS, COMPLETED, DROPPING, DROPPED and
		/// SCHEDULED. INPROGRESS is joined here.
		/// </summary>
		public const string RosterStatusTextUnconfirmed                       = "ROSTER.STATUS.TEXT.UNCONFIRMED";
		public const string RosterStatusTextConfirmed                         = "ROSTER.STATUS.TEXT.CONFIRMED";
		public const string RosterStatusTextNulled                            = "ROSTER.STATUS.TEXT.NULLED";
		public const string RosterStatusTextInProgress                        = "ROSTER.STATUS.TEXT.INPROGRESS";
		public const string RosterStatusTextCompleted                         = "ROSTER.STATUS.TEXT.COMPLETED";
		public const string RosterStatusTextDropping                          = "ROSTER.STATUS.TEXT.DROPPING";
		public const string RosterStatusTextDropped                           = "ROSTER.STATUS.TEXT.DROPPED";
		public const string RosterStatusTextScheduled                         = "ROSTER.STATUS.TEXT.SCHEDULED";
		/// <summary>
		/// The numbered download keys put the digit in its own segment: Download2Text becomes
		/// DOWNLOAD.2.TEXT. DOWNLOAD.TEXT has no digit and is a fourth, separate key.
		/// </summary>
		public const string DownloadText                                      = "DOWNLOAD.TEXT";
		public const string Download1Text                                     = "DOWNLOAD.1.TEXT";
		public const string Download2Text                                     = "DOWNLOAD.2.TEXT";
		public const string Download3Text                                     = "DOWNLOAD.3.TEXT";
		/// <summary>
		/// ROSTERS.VIEW.TITLE opens the plural rosters group, followed by no-connectivity and error
		/// pairs and three CONFIRMED, SCHEDULED and COMPLETED ROSTERS.TITLE keys.
		/// </summary>
		public const string RostersViewTitle                                  = "ROSTERS.VIEW.TITLE";
		public const string RostersNoConnectivityTitle                        = "ROSTERS.NO.CONNECTIVITY.TITLE";
		public const string RostersNoConnectivityMessage                      = "ROSTERS.NO.CONNECTIVITY.MESSAGE";
		public const string RostersErrorMessage                               = "ROSTERS.ERROR.MESSAGE";
		public const string RostersErrorTitle                                 = "ROSTERS.ERROR.TITLE";
		public const string ConfirmedRostersTitle                             = "CONFIRMED.ROSTERS.TITLE";
		public const string ScheduledRostersTitle                             = "SCHEDULED.ROSTERS.TITLE";
		/// <summary>
		/// COMPLETED.ROSTERS.TITLE has no TEXT counterpart here, unlike confirmed and scheduled.
		/// </summary>
		public const string CompletedRostersTitle                             = "COMPLETED.ROSTERS.TITLE";
		/// <summary>
		/// PLEASE.WAIT.TEXT differs from PLEASE.WAIT.MESSAGE and PLEASE.WAIT.TITLE only in its last
		/// segment.
		/// </summary>
		public const string PleaseWaitText                                    = "PLEASE.WAIT.TEXT";
		public const string HomeCommandText                                   = "HOME.COMMAND.TEXT";
		/// <summary>
		/// The pending and completed ABSENCES titles begin the absence keys. The from and to
		/// prefixes come next, each as a generic PREFIX.TEXT key plus an ABSENCE-specific one.
		/// </summary>
		public const string PendingAbsencesTitle                              = "PENDING.ABSENCES.TITLE";
		public const string CompletedAbsencesTitle                            = "COMPLETED.ABSENCES.TITLE";
		/// <summary>
		/// FROM.PREFIX.TEXT and TO.PREFIX.TEXT keep PREFIX before TEXT, unlike the MESSAGE.PREFIX
		/// keys.
		/// </summary>
		public const string FromPrefixText                                    = "FROM.PREFIX.TEXT";
		public const string AbsenceFromText                                   = "ABSENCE.FROM.TEXT";
		public const string ToPrefixText                                      = "TO.PREFIX.TEXT";
		public const string AbsenceToText                                     = "ABSENCE.TO.TEXT";
		public const string AddCommandText                                    = "ADD.COMMAND.TEXT";
		public const string MyHolidaysViewTitle                               = "MY.HOLIDAYS.VIEW.TITLE";
		/// <summary>
		/// The three part-day options share PART.DAY.OPTION.INFO and differ only in ALL.DAY,
		/// MORNING.ONLY or AFTERNOON.ONLY before TEXT.
		/// </summary>
		public const string PartDayOptionInfoAllDayText                       = "PART.DAY.OPTION.INFO.ALL.DAY.TEXT";
		public const string PartDayOptionInfoMorningOnlyText                  = "PART.DAY.OPTION.INFO.MORNING.ONLY.TEXT";
		public const string PartDayOptionInfoAfternoonOnlyText               = "PART.DAY.OPTION.INFO.AFTERNOON.ONLY.TEXT";
		public const string AbsenceDescriptionText                            = "ABSENCE.DESCRIPTION.TEXT";
		/// <summary>
		/// The absence change has a success TITLE and MESSAGE and a failure TITLE only.
		/// </summary>
		public const string AbsenceChangeSuccessTitle                         = "ABSENCE.CHANGE.SUCCESS.TITLE";
		public const string AbsenceChangeSuccessMessage                       = "ABSENCE.CHANGE.SUCCESS.MESSAGE";
		public const string AbsenceChangeFailureTitle                         = "ABSENCE.CHANGE.FAILURE.TITLE";
		/// <summary>
		/// ABSENCES plural and ABSENCE singular each have no-connectivity and error pairs, four
		/// pairs in all. They differ by one letter and are never interchangeable.
		/// </summary>
		public const string AbsencesNoConnectivityTitle                       = "ABSENCES.NO.CONNECTIVITY.TITLE";
		public const string AbsencesNoConnectivityMessage                     = "ABSENCES.NO.CONNECTIVITY.MESSAGE";
		public const string AbsencesErrorMessage                              = "ABSENCES.ERROR.MESSAGE";
		public const string AbsencesErrorTitle                                = "ABSENCES.ERROR.TITLE";
		/// <summary>
		/// BALANCE.COMMAND.TEXT and ABSENCE.BALANCE.TITLE sit together, but their values share no
		/// segment.
		/// </summary>
		public const string BalanceCommandText                                = "BALANCE.COMMAND.TEXT";
		public const string AbsenceBalanceTitle                               = "ABSENCE.BALANCE.TITLE";
		/// <summary>
		/// ABSENCES.PENDING.TEXT and ABSENCES.COMPLETED.TEXT differ from PENDING.ABSENCES.TITLE and
		/// COMPLETED.ABSENCES.TITLE in both word order and kind.
		/// </summary>
		public const string AbsencesPendingText                               = "ABSENCES.PENDING.TEXT";
		public const string AbsencesCompletedText                             = "ABSENCES.COMPLETED.TEXT";
		public const string AbsenceNoConnectivityTitle                        = "ABSENCE.NO.CONNECTIVITY.TITLE";
		public const string AbsenceNoConnectivityMessage                      = "ABSENCE.NO.CONNECTIVITY.MESSAGE";
		public const string AbsenceErrorMessage                               = "ABSENCE.ERROR.MESSAGE";
		public const string AbsenceErrorTitle                                 = "ABSENCE.ERROR.TITLE";
		/// <summary>
		/// SHIFT.END.NOT.DUE has a TITLE and MESSAGE, separate from TASK.NOT.DUE and
		/// CHECKPOINT.NOT.DUE.
		/// </summary>
		public const string ShiftEndNotDueTitle                               = "SHIFT.END.NOT.DUE.TITLE";
		public const string ShiftEndNotDueMessage                             = "SHIFT.END.NOT.DUE.MESSAGE";
		/// <summary>
		/// ABSENCE.VIEW.TITLE and ABSENCE.TITLE follow the usual view and plain title split.
		/// </summary>
		public const string AbsenceViewTitle                                  = "ABSENCE.VIEW.TITLE";
		public const string AbsenceTitle                                      = "ABSENCE.TITLE";
		/// <summary>
		/// The task list no-connectivity and error keys list the error MESSAGE before its TITLE.
		/// The home keys below list TITLE first. Both orders give the same values.
		/// </summary>
		public const string TaskListNoConnectivityTitle                       = "TASK.LIST.NO.CONNECTIVITY.TITLE";
		public const string TaskListNoConnectivityMessage                     = "TASK.LIST.NO.CONNECTIVITY.MESSAGE";
		public const string TaskListErrorMessage                              = "TASK.LIST.ERROR.MESSAGE";
		public const string TaskListErrorTitle                                = "TASK.LIST.ERROR.TITLE";
		public const string HomeNoConnectivityTitle                           = "HOME.NO.CONNECTIVITY.TITLE";
		public const string HomeNoConnectivityMessage                         = "HOME.NO.CONNECTIVITY.MESSAGE";
		public const string HomeErrorTitle                                    = "HOME.ERROR.TITLE";
		public const string HomeErrorMessage                                  = "HOME.ERROR.MESSAGE";
		/// <summary>
		/// ADVANCED.COMMAND.TEXT is separate from ADVANCED.NAVIGATION.PLACEHOLDER further down.
		/// </summary>
		public const string AdvancedCommandText                               = "ADVANCED.COMMAND.TEXT";
		/// <summary>
		/// MOCK.PROVIDER.ENABLED.MESSAGE is a lone message. The mock geo-location issue keys
		/// further down form their own triple.
		/// </summary>
		public const string MockProviderEnabledMessage                        = "MOCK.PROVIDER.ENABLED.MESSAGE";
		public const string StartCommandText                                  = "START.COMMAND.TEXT";
		/// <summary>
		/// SCAN.TAG.START.BUTTON.INSTRUCTIONS.TEXT is a separate key from
		/// SCAN.TAG.INSTRUCTIONS.TEXT, which has no START.BUTTON segment.
		/// </summary>
		public const string ScanTagStartButtonInstructionsText                = "SCAN.TAG.START.BUTTON.INSTRUCTIONS.TEXT";
		public const string EditCommandText                                   = "EDIT.COMMAND.TEXT";
		public const string ExportCommandText                                 = "EXPORT.COMMAND.TEXT";
		public const string RemoveCommandText                                 = "REMOVE.COMMAND.TEXT";
		/// <summary>
		/// EDIT.TASK.TYPE.COMMAND.TEXT is separate from EDIT.COMMAND.TEXT and
		/// EDIT.NAVIGATION.COMMAND.TEXT.
		/// </summary>
		public const string EditTaskTypeCommandText                           = "EDIT.TASK.TYPE.COMMAND.TEXT";
		/// <summary>
		/// The site identification number has a PROMPT.COMMAND.TEXT key and a PROMPT.TEXT key, and
		/// a DISPLAY-prefixed command further down makes a third.
		/// </summary>
		public const string SiteIdentificationNumberPromptCommandText         = "SITE.IDENTIFICATION.NUMBER.PROMPT.COMMAND.TEXT";
		public const string SiteIdentificationNumberPromptText                = "SITE.IDENTIFICATION.NUMBER.PROMPT.TEXT";
		public const string UnableToStartShiftMessage                         = "UNABLE.TO.START.SHIFT.MESSAGE";
		/// <summary>
		/// ROSTER.DATA.FAILURE.TITLE, singular ROSTER, has no message partner here.
		/// </summary>
		public const string RosterDataFailureTitle                            = "ROSTER.DATA.FAILURE.TITLE";
		/// <summary>
		/// Image capture failure has TITLE and MESSAGE keys, and video capture failure further down
		/// mirrors them.
		/// </summary>
		public const string ImageCaptureFailureTitle                          = "IMAGE.CAPTURE.FAILURE.TITLE";
		public const string ImageCaptureFailureMessage                        = "IMAGE.CAPTURE.FAILURE.MESSAGE";
		public const string DisplaySiteIdentificationNumberPromptCommandText  = "DISPLAY.SITE.IDENTIFICATION.NUMBER.PROMPT.COMMAND.TEXT";
		/// <summary>
		/// The recent list has a DISPLAY command, a TITLE and an EMPTY.MESSAGE key.
		/// </summary>
		public const string DisplayRecentListCommandText                      = "DISPLAY.RECENT.LIST.COMMAND.TEXT";
		public const string RecentListTitle                                   = "RECENT.LIST.TITLE";
		public const string RecentListEmptyMessage                            = "RECENT.LIST.EMPTY.MESSAGE";
		/// <summary>
		/// The uploader threshold has three keys that differ only in the last segment: TEXT, TITLE
		/// and MESSAGE.
		/// </summary>
		public const string UploaderThresholdReachedText                      = "UPLOADER.THRESHOLD.REACHED.TEXT";
		public const string UploaderThresholdReachedTitle                     = "UPLOADER.THRESHOLD.REACHED.TITLE";
		public const string UploaderThresholdReachedMessage                   = "UPLOADER.THRESHOLD.REACHED.MESSAGE";
		/// <summary>
		/// The plain field placeholders that follow carry no feature prefix: title, prompt,
		/// validation rule, validation error, key and value.
		/// </summary>
		public const string TitlePlaceholder                                  = "TITLE.PLACEHOLDER";
		public const string PromptPlaceholder                                 = "PROMPT.PLACEHOLDER";
		public const string ValidationRulePlaceholder                         = "VALIDATION.RULE.PLACEHOLDER";
		public const string ValidationErrorPlaceholder                        = "VALIDATION.ERROR.PLACEHOLDER";
		/// <summary>
		/// KEY.PLACEHOLDER is a two-segment key. ACCOUNT.KEY.PLACEHOLDER and
		/// LOOK.UP.KEY.PLACEHOLDER both end with it as a suffix but are separate keys.
		/// </summary>
		public const string KeyPlaceholder                                    = "KEY.PLACEHOLDER";
		public const string ValuePlaceholder                                  = "VALUE.PLACEHOLDER";
		/// <summary>
		/// NO.SMART.DOCS has TITLE, MESSAGE and ERROR.TITLE keys. The error variant inserts ERROR
		/// before TITLE.
		/// </summary>
		public const string NoSmartDocsTitle                                  = "NO.SMART.DOCS.TITLE";
		public const string NoSmartDocsMessage                                = "NO.SMART.DOCS.MESSAGE";
		public const string NoSmartDocsErrorTitle                             = "NO.SMART.DOCS.ERROR.TITLE";
		/// <summary>
		/// These three colour keys carry a SHIFT.ITEM prefix that the names lack. For example,
		/// IsLateBackgroundColour gives SHIFT.ITEM.IS.LATE.BACKGROUND.COLOUR, not
		/// IS.LATE.BACKGROUND.COLOUR.
		/// </summary>
		public const string IsDueBackgroundColour                             = "SHIFT.ITEM.IS.DUE.BACKGROUND.COLOUR";
		public const string IsLateBackgroundColour                            = "SHIFT.ITEM.IS.LATE.BACKGROUND.COLOUR";
		public const string IsVeryLateBackgroundColour                        = "SHIFT.ITEM.IS.VERY.LATE.BACKGROUND.COLOUR";
		/// <summary>
		/// CHECK.CONFIGURATION has a PROMPT and a TITLE and no MESSAGE.
		/// </summary>
		public const string CheckConfigurationPrompt                          = "CHECK.CONFIGURATION.PROMPT";
		public const string CheckConfigurationTitle                           = "CHECK.CONFIGURATION.TITLE";
		/// <summary>
		/// IS.STATIONARY.TEXT follows the IS-state pattern of the travelling and arrived texts.
		/// </summary>
		public const string IsStationaryText                                  = "IS.STATIONARY.TEXT";
		/// <summary>
		/// The chain prefix, suffix and operation placeholders share CHAIN. The visible and format
		/// placeholders that follow have no prefix.
		/// </summary>
		public const string ChainPrefixPlaceholder                            = "CHAIN.PREFIX.PLACEHOLDER";
		public const string ChainSuffixPlaceholder                            = "CHAIN.SUFFIX.PLACEHOLDER";
		public const string ChainOperationPlaceholder                         = "CHAIN.OPERATION.PLACEHOLDER";
		public const string VisiblePlaceholder                                = "VISIBLE.PLACEHOLDER";
		public const string FormatPlaceholder                                 = "FORMAT.PLACEHOLDER";
		/// <summary>
		/// The TOGGLE.CAN.* commands (chain, bind, reorder, switch, clone) share one shape. The
		/// show-in-reports toggle instead has separate TRUE and FALSE command keys.
		/// </summary>
		public const string ToggleCanChainCommandText                         = "TOGGLE.CAN.CHAIN.COMMAND.TEXT";
		/// <summary>
		/// MIN.COUNT.ERROR and MAX.COUNT.ERROR match the MIN.COUNT and MAX.COUNT placeholders
		/// further down in everything but the last segment.
		/// </summary>
		public const string MinCountError                                     = "MIN.COUNT.ERROR";
		public const string MaxCountError                                     = "MAX.COUNT.ERROR";
		public const string ToggleCanBindCommandText                          = "TOGGLE.CAN.BIND.COMMAND.TEXT";
		public const string MatchPlaceholder                                  = "MATCH.PLACEHOLDER";
		/// <summary>
		/// The reminder keys form a grid: check call, shift start and shift end, each at DUE, LATE
		/// and VERY.LATE, each with a TITLE and MESSAGE, which gives eighteen keys.
		/// </summary>
		public const string CheckCallDueReminderTitle                        = "CHECK.CALL.DUE.REMINDER.TITLE";
		public const string CheckCallDueReminderMessage                       = "CHECK.CALL.DUE.REMINDER.MESSAGE";
		public const string CheckCallLateReminderTitle                        = "CHECK.CALL.LATE.REMINDER.TITLE";
		public const string CheckCallLateReminderMessage                      = "CHECK.CALL.LATE.REMINDER.MESSAGE";
		public const string CheckCallVeryLateReminderTitle                    = "CHECK.CALL.VERY.LATE.REMINDER.TITLE";
		public const string CheckCallVeryLateReminderMessage                  = "CHECK.CALL.VERY.LATE.REMINDER.MESSAGE";
		/// <summary>
		/// The shift start DUE title contains CALL, giving SHIFT.START.CALL.DUE.REMINDER.TITLE,
		/// while its message is SHIFT.START.DUE.REMINDER.MESSAGE. The LATE and VERY.LATE titles
		/// have no CALL. A key built by pattern from the name would not match this title.
		/// </summary>
		public const string ShiftStartDueReminderTitle                        = "SHIFT.START.CALL.DUE.REMINDER.TITLE";
		public const string ShiftStartDueReminderMessage                      = "SHIFT.START.DUE.REMINDER.MESSAGE";
		public const string ShiftStartLateReminderTitle                       = "SHIFT.START.LATE.REMINDER.TITLE";
		public const string ShiftStartLateReminderMessage                     = "SHIFT.START.LATE.REMINDER.MESSAGE";
		public const string ShiftStartVeryLateReminderTitle                   = "SHIFT.START.VERY.LATE.REMINDER.TITLE";
		public const string ShiftStartVeryLateReminderMessage                 = "SHIFT.START.VERY.LATE.REMINDER.MESSAGE";
		/// <summary>
		/// Like the shift start DUE title, SHIFT.END.CALL.DUE.REMINDER.TITLE contains CALL, while
		/// the shift end DUE message and the other shift end titles do not.
		/// </summary>
		public const string ShiftEndDueReminderTitle                          = "SHIFT.END.CALL.DUE.REMINDER.TITLE";
		public const string ShiftEndDueReminderMessage                        = "SHIFT.END.DUE.REMINDER.MESSAGE";
		public const string ShiftEndLateReminderTitle                         = "SHIFT.END.LATE.REMINDER.TITLE";
		public const string ShiftEndLateReminderMessage                       = "SHIFT.END.LATE.REMINDER.MESSAGE";
		public const string ShiftEndVeryLateReminderTitle                     = "SHIFT.END.VERY.LATE.REMINDER.TITLE";
		public const string ShiftEndVeryLateReminderMessage                   = "SHIFT.END.VERY.LATE.REMINDER.MESSAGE";
		/// <summary>
		/// The nine status text keys repeat the reminder grid of three subjects and three levels,
		/// ending in TEXT instead of REMINDER.TITLE or REMINDER.MESSAGE.
		/// </summary>
		public const string CheckCallDueText                                  = "CHECK.CALL.DUE.TEXT";
		public const string CheckCallLateText                                 = "CHECK.CALL.LATE.TEXT";
		public const string CheckCallVeryLateText                             = "CHECK.CALL.VERY.LATE.TEXT";
		public const string ShiftStartDueText                                 = "SHIFT.START.DUE.TEXT";
		public const string ShiftStartLateText                                = "SHIFT.START.LATE.TEXT";
		public const string ShiftStartVeryLateText                            = "SHIFT.START.VERY.LATE.TEXT";
		public const string ShiftEndDueText                                   = "SHIFT.END.DUE.TEXT";
		public const string ShiftEndLateText                                  = "SHIFT.END.LATE.TEXT";
		public const string ShiftEndVeryLateText                              = "SHIFT.END.VERY.LATE.TEXT";
		/// <summary>
		/// DEFAULT.SMART.FORM.DESIGNER.TEXT has TITLE and TEXT.COLOR siblings further down. The
		/// RED, ORANGE, AMBER and GREEN designer texts near the end replace DEFAULT with a colour
		/// word.
		/// </summary>
		public const string DefaultSmartFormDesignerText                      = "DEFAULT.SMART.FORM.DESIGNER.TEXT";
		/// <summary>
		/// The multi-select, default value, name and description placeholders serve the form
		/// designer group. MULTI.SELECT is split here, while MULTILINE.PLACEHOLDER is joined.
		/// </summary>
		public const string MultiSelectPlaceholder                            = "MULTI.SELECT.PLACEHOLDER";
		public const string DefaultValuePlaceholder                           = "DEFAULT.VALUE.PLACEHOLDER";
		public const string NamePlaceholder                                   = "NAME.PLACEHOLDER";
		public const string DescriptionPlaceholder                            = "DESCRIPTION.PLACEHOLDER";
		/// <summary>
		/// ANOTHER.STEP has a TITLE and MESSAGE, separate from CANCEL.STEP.TEXT further down.
		/// </summary>
		public const string AnotherStepTitle                                  = "ANOTHER.STEP.TITLE";
		public const string AnotherStepMessage                                = "ANOTHER.STEP.MESSAGE";
		/// <summary>
		/// RESET.COMMAND.TEXT pairs with RESET.SETTINGS.TITLE and RESET.SETTINGS.MESSAGE. The
		/// command key has no SETTINGS segment.
		/// </summary>
		public const string ResetCommandText                                  = "RESET.COMMAND.TEXT";
		public const string ResetSettingsTitle                                = "RESET.SETTINGS.TITLE";
		public const string ResetSettingsMessage                              = "RESET.SETTINGS.MESSAGE";
		/// <summary>
		/// The secure storage keys keep NOT.CREATED in both TITLE and MESSAGE.
		/// </summary>
		public const string SecureStorageServiceNotCreatedTitle               = "SECURE.STORAGE.SERVICE.NOT.CREATED.TITLE";
		public const string SecureStorageServiceNotCreatedMessage             = "SECURE.STORAGE.SERVICE.NOT.CREATED.MESSAGE";
		public const string ReviewTaskTypeCommandText                         = "REVIEW.TASK.TYPE.COMMAND.TEXT";
		/// <summary>
		/// WRITE.TAG.READY.COMMAND.TEXT is separate from WRITE.TAG.COMMAND.TEXT and adds READY
		/// before COMMAND.
		/// </summary>
		public const string WriteTagReadyCommandText                          = "WRITE.TAG.READY.COMMAND.TEXT";
		public const string ToggleCanReorderCommandText                       = "TOGGLE.CAN.REORDER.COMMAND.TEXT";
		/// <summary>
		/// MOVE.UP and MOVE.DOWN here, with MOVE.TOP and MOVE.BOTTOM further down, are four
		/// separate command keys, distinct from UP.COMMAND.TEXT and DOWN.COMMAND.TEXT.
		/// </summary>
		public const string MoveUpCommandText                                 = "MOVE.UP.COMMAND.TEXT";
		public const string MoveDownCommandText                               = "MOVE.DOWN.COMMAND.TEXT";
		public const string MinCountPlaceholder                               = "MIN.COUNT.PLACEHOLDER";
		public const string MaxCountPlaceholder                               = "MAX.COUNT.PLACEHOLDER";
		public const string DefaultSmartFormDesignerTitle                     = "DEFAULT.SMART.FORM.DESIGNER.TITLE";
		/// <summary>
		/// The visual element titles use VISUAL.ELEMENT.TITLE, and each With*Title variant starts
		/// WITH and ends TITLE. TextBox becomes the single segment TEXTBOX.
		/// </summary>
		public const string TextBoxVisualElementTitle                         = "TEXTBOX.VISUAL.ELEMENT.TITLE";
		public const string WithValidationRuleTitle                           = "WITH.VALIDATION.RULE.TITLE";
		public const string WithMultiLineTitle                                = "WITH.MULTI.LINE.TITLE";
		public const string WithMultiSelectTitle                              = "WITH.MULTI.SELECT.TITLE";
		public const string WithColorToggleListStyleTitle                     = "WITH.COLOR.TOGGLE.LIST.STYLE.TITLE";
		/// <summary>
		/// DateTime becomes DATETIME, one segment, inside the picker type titles, but DATE.TIME,
		/// split, in DATE.TIME.VISUAL.ELEMENT.TITLE and DATE.TIME.PICKER.TYPE.PLACEHOLDER.
		/// </summary>
		public const string WithDateDateTimePickerTypeTitle                   = "WITH.DATE.DATETIME.PICKER.TYPE.TITLE";
		public const string WithTimeDateTimePickerTypeTitle                   = "WITH.TIME.DATETIME.PICKER.TYPE.TITLE";
		public const string WithValidationRuleAndMultiLineTitle               = "WITH.VALIDATION.RULE.AND.MULTI.LINE.TITLE";
		/// <summary>
		/// LISTBOX and COMBOBOX are joined in the list style titles.
		/// COMBO.BOX.LIST.VISUAL.ELEMENT.TITLE splits ComboBox, so the two ComboBox keys differ in
		/// more than their other words.
		/// </summary>
		public const string WithListBoxListStyleTitle                         = "WITH.LISTBOX.LIST.STYLE.TITLE";
		public const string WithComboBoxListStyleTitle                        = "WITH.COMBOBOX.LIST.STYLE.TITLE";
		/// <summary>
		/// AutoComplete becomes AUTOCOMPLETE, one segment. The value carries every word of the name
		/// in order.
		/// </summary>
		public const string WithAutoCompleteListStyleAndLocationPopulationTitle = "WITH.AUTOCOMPLETE.LIST.STYLE.AND.LOCATION.POPULATION.TITLE";
		public const string ListVisualElementTitle                            = "LIST.VISUAL.ELEMENT.TITLE";
		public const string ComboBoxListVisualElementTitle                    = "COMBO.BOX.LIST.VISUAL.ELEMENT.TITLE";
		public const string CheckBoxVisualElementTitle                        = "CHECKBOX.VISUAL.ELEMENT.TITLE";
		public const string SignatureVisualElementTitle                       = "SIGNATURE.VISUAL.ELEMENT.TITLE";
		public const string ImageCaptureVisualElementTitle                    = "IMAGE.CAPTURE.VISUAL.ELEMENT.TITLE";
		public const string VideoCaptureVisualElementTitle                    = "VIDEO.CAPTURE.VISUAL.ELEMENT.TITLE";
		public const string DateTimeVisualElementTitle                        = "DATE.TIME.VISUAL.ELEMENT.TITLE";
		/// <summary>
		/// WHEN.TEXT, EQUALS.TEXT and MAKE.TEXT are three short single-word keys and do not depend
		/// on each other here.
		/// </summary>
		public const string WhenText                                          = "WHEN.TEXT";
		public const string EqualsText                                        = "EQUALS.TEXT";
		public const string MakeText                                          = "MAKE.TEXT";
		/// <summary>
		/// EXPAND.COMMAND.TEXT pairs in wording with COLLAPSE.COMMAND.TEXT further down.
		/// </summary>
		public const string ExpandCommandText                                 = "EXPAND.COMMAND.TEXT";
		public const string CancelStepText                                    = "CANCEL.STEP.TEXT";
		/// <summary>
		/// MULTILINE is one segment here, whereas WITH.MULTI.LINE.TITLE splits it.
		/// </summary>
		public const string MultiLinePlaceholder                              = "MULTILINE.PLACEHOLDER";
		public const string MaxLengthPlaceholder                              = "MAX.LENGTH.PLACEHOLDER";
		/// <summary>
		/// The report and response placeholders that follow (scanned input, report text, blank
		/// response, add to responses, track, parenthesise) each end in PLACEHOLDER with no feature
		/// prefix.
		/// </summary>
		public const string AllowScannedInputPlaceholder                      = "ALLOW.SCANNED.INPUT.PLACEHOLDER";
		public const string ReportTextPlaceholder                             = "REPORT.TEXT.PLACEHOLDER";
		public const string CreateBlankResponsePlaceholder                    = "CREATE.BLANK.RESPONSE.PLACEHOLDER";
		public const string AddToResponsesPlaceholder                         = "ADD.TO.RESPONSES.PLACEHOLDER";
		public const string TrackPlaceholder                                  = "TRACK.PLACEHOLDER";
		/// <summary>
		/// PARENTHESISE uses the -ise spelling, as in the name.
		/// </summary>
		public const string ParenthesisePlaceholder                           = "PARENTHESISE.PLACEHOLDER";
		public const string EditNavigationCommandText                         = "EDIT.NAVIGATION.COMMAND.TEXT";
		/// <summary>
		/// The report category and alert placeholders follow. WebSite becomes WEBSITE, one segment,
		/// here and in the website alert TRUE and FALSE texts.
		/// </summary>
		public const string ReportCategoryPlaceholder                         = "REPORT.CATEGORY.PLACEHOLDER";
		public const string EmailImmediatePlaceholder                         = "EMAIL.IMMEDIATE.PLACEHOLDER";
		public const string WebSiteAlertPlaceholder                           = "WEBSITE.ALERT.PLACEHOLDER";
		/// <summary>
		/// The email alert type name and immediate addresses placeholders both begin EMAIL.
		/// EMAIL.IMMEDIATE.OPTION.PLACEHOLDER further down is a third EMAIL.IMMEDIATE key.
		/// </summary>
		public const string EmailAlertTypeNamePlaceholder                     = "EMAIL.ALERT.TYPE.NAME.PLACEHOLDER";
		public const string EmailImmediateAddressesPlaceholder                = "EMAIL.IMMEDIATE.ADDRESSES.PLACEHOLDER";
		public const string SendResponsesPlaceholder                          = "SEND.RESPONSES.PLACEHOLDER";
		/// <summary>
		/// The admin visible and admin group placeholders share ADMIN, separate from
		/// VISIBLE.PLACEHOLDER.
		/// </summary>
		public const string AdminVisiblePlaceholder                           = "ADMIN.VISIBLE.PLACEHOLDER";
		public const string AdminGroupPlaceholder                             = "ADMIN.GROUP.PLACEHOLDER";
		public const string CheckpointRequiredPlaceholder                     = "CHECKPOINT.REQUIRED.PLACEHOLDER";
		/// <summary>
		/// CLONE.COMMAND.TEXT is one of several CLON* keys: a toggle, errors, completion, a
		/// CLONED.FROM text and the cloneable placeholders.
		/// </summary>
		public const string CloneCommandText                                  = "CLONE.COMMAND.TEXT";
		public const string WebSiteAlertTrueText                              = "WEBSITE.ALERT.TRUE.TEXT";
		public const string WebSiteAlertFalseText                             = "WEBSITE.ALERT.FALSE.TEXT";
		/// <summary>
		/// TASK.TYPE.REVIEW.VIEW.TITLE and TASK.TYPE.REVIEW.TITLE differ from
		/// REVIEW.TASK.TYPE.COMMAND.TEXT in word order, not only in kind.
		/// </summary>
		public const string TaskTypeReviewViewTitle                           = "TASK.TYPE.REVIEW.VIEW.TITLE";
		public const string TaskTypeReviewTitle                               = "TASK.TYPE.REVIEW.TITLE";
		public const string PauseCommandText                                  = "PAUSE.COMMAND.TEXT";
		/// <summary>
		/// LABEL.VISUAL.ELEMENT.TITLE and AUDIT.ELEMENT.VISUAL.ELEMENT.TITLE follow the visual
		/// element title pattern. The audit key repeats ELEMENT because its name does.
		/// </summary>
		public const string LabelVisualElementTitle                           = "LABEL.VISUAL.ELEMENT.TITLE";
		public const string TextValuePlaceholder                              = "TEXT.VALUE.PLACEHOLDER";
		/// <summary>
		/// TEXT.COLOR uses the US spelling, matching the name, unlike the COLOUR background keys.
		/// </summary>
		public const string DefaultSmartFormDesignerTextColor                 = "DEFAULT.SMART.FORM.DESIGNER.TEXT.COLOR";
		public const string AuditElementVisualElementTitle                    = "AUDIT.ELEMENT.VISUAL.ELEMENT.TITLE";
		public const string PopulateCommandText                               = "POPULATE.COMMAND.TEXT";
		public const string ToggleCanSwitchCommandText                        = "TOGGLE.CAN.SWITCH.COMMAND.TEXT";
		public const string MoveTopCommandText                                = "MOVE.TOP.COMMAND.TEXT";
		public const string MoveBottomCommandText                             = "MOVE.BOTTOM.COMMAND.TEXT";
		/// <summary>
		/// REMOVE.ARE.YOU.SURE has its own TITLE and MESSAGE, separate from the logout ARE.YOU.SURE
		/// keys.
		/// </summary>
		public const string RemoveAreYouSureTitle                             = "REMOVE.ARE.YOU.SURE.TITLE";
		public const string RemoveAreYouSureMessage                           = "REMOVE.ARE.YOU.SURE.MESSAGE";
		public const string SwapCommandText                                   = "SWAP.COMMAND.TEXT";
		/// <summary>
		/// PLEASE.SELECT.AN.ELEMENT.TITLE and PLEASE.DOUBLE.CLICK.AN.ELEMENT.TITLE further down are
		/// title-only keys.
		/// </summary>
		public const string PleaseSelectAnElementTitle                        = "PLEASE.SELECT.AN.ELEMENT.TITLE";
		public const string DropHereText                                      = "DROP.HERE.TEXT";
		/// <summary>
		/// Video capture, upload and capture failure mirror the image keys but start with VIDEO.
		/// </summary>
		public const string VideoCaptureCommandText                           = "VIDEO.CAPTURE.COMMAND.TEXT";
		public const string VideoUploadCommandText                            = "VIDEO.UPLOAD.COMMAND.TEXT";
		public const string VideoCaptureFailureTitle                          = "VIDEO.CAPTURE.FAILURE.TITLE";
		public const string VideoCaptureFailureMessage                        = "VIDEO.CAPTURE.FAILURE.MESSAGE";
		/// <summary>
		/// PENDING.HOLIDAYS, COMPLETED.HOLIDAYS, CONFIRMED.ROSTERS and SCHEDULED.ROSTERS TEXT keys
		/// each have a singular twin four entries later, for example PENDING.HOLIDAY.TEXT. Plural
		/// and singular are distinct keys.
		/// </summary>
		public const string PendingHolidaysText                               = "PENDING.HOLIDAYS.TEXT";
		public const string CompletedHolidaysText                             = "COMPLETED.HOLIDAYS.TEXT";
		public const string ConfirmedRostersText                              = "CONFIRMED.ROSTERS.TEXT";
		public const string ScheduledRostersText                              = "SCHEDULED.ROSTERS.TEXT";
		public const string PendingHolidayText                                = "PENDING.HOLIDAY.TEXT";
		public const string CompletedHolidayText                              = "COMPLETED.HOLIDAY.TEXT";
		public const string ConfirmedRosterText                               = "CONFIRMED.ROSTER.TEXT";
		public const string ScheduledRosterText                               = "SCHEDULED.ROSTER.TEXT";
		/// <summary>
		/// DUE.IN.TEXT and PAST.DUE.TEXT are separate due-time texts with no shared segment order.
		/// </summary>
		public const string DueInText                                         = "DUE.IN.TEXT";
		public const string PastDueText                                       = "PAST.DUE.TEXT";
		public const string CollapseCommandText                               = "COLLAPSE.COMMAND.TEXT";
		/// <summary>
		/// NON.EXPORTED.TASK.TYPES has a TITLE and MESSAGE. PENDING.EXPORT.TEXT and
		/// LAST.EXPORTED.TEXT further down are separate.
		/// </summary>
		public const string NonExportedTaskTypesTitle                         = "NON.EXPORTED.TASK.TYPES.TITLE";
		public const string NonExportedTaskTypesMessage                       = "NON.EXPORTED.TASK.TYPES.MESSAGE";
		public const string RemoveTaskTypeCommandText                         = "REMOVE.TASK.TYPE.COMMAND.TEXT";
		/// <summary>
		/// HAVE.TEXT and HAS.TEXT are two single-verb keys.
		/// </summary>
		public const string HaveText                                          = "HAVE.TEXT";
		public const string HasText                                           = "HAS.TEXT";
		public const string PendingExportText                                 = "PENDING.EXPORT.TEXT";
		public const string LastExportedText                                  = "LAST.EXPORTED.TEXT";
		/// <summary>
		/// QUANTITY.TEXT sits apart from QUANTITY.ERROR.TITLE and QUANTITY.ERROR.MESSAGE, which
		/// follow the removal command.
		/// </summary>
		public const string QuantityText                                      = "QUANTITY.TEXT";
		public const string RemoveVisualElementsCommandText                   = "REMOVE.VISUAL.ELEMENTS.COMMAND.TEXT";
		public const string QuantityErrorTitle                                = "QUANTITY.ERROR.TITLE";
		public const string QuantityErrorMessage                              = "QUANTITY.ERROR.MESSAGE";
		/// <summary>
		/// VISUAL.ELEMENT.GROUP has a PLACEHOLDER and a TITLE, with the double-click title between
		/// them.
		/// </summary>
		public const string VisualElementGroupPlaceholder                     = "VISUAL.ELEMENT.GROUP.PLACEHOLDER";
		public const string PleaseDoubleClickAnElementTitle                   = "PLEASE.DOUBLE.CLICK.AN.ELEMENT.TITLE";
		public const string VisualElementGroupTitle                           = "VISUAL.ELEMENT.GROUP.TITLE";
		public const string ValuesSourcePlaceholder                           = "VALUES.SOURCE.PLACEHOLDER";
		/// <summary>
		/// Lookup in the name becomes LOOK.UP in the value. So LOOKUP.KEY.PLACEHOLDER would not
		/// match.
		/// </summary>
		public const string LookupKeyPlaceholder                              = "LOOK.UP.KEY.PLACEHOLDER";
		/// <summary>
		/// The run sheet keys split the name into RUN.SHEET. The two no-connectivity keys further
		/// down are the exception, joining it as RUNSHEET.
		/// </summary>
		public const string RunSheetCommandText                               = "RUN.SHEET.COMMAND.TEXT";
		public const string RunSheetTitle                                     = "RUN.SHEET.TITLE";
		public const string RunSheetJobsTitle                                 = "RUN.SHEET.JOBS.TITLE";
		public const string RunSheetViewTitle                                 = "RUN.SHEET.VIEW.TITLE";
		public const string RunSheetJobViewTitle                              = "RUN.SHEET.JOB.VIEW.TITLE";
		/// <summary>
		/// The site, address and visit type LABEL.TEXT keys begin a set of LABEL.TEXT keys. Each
		/// one names only its field.
		/// </summary>
		public const string SiteLabelText                                     = "SITE.LABEL.TEXT";
		public const string AddressLabelText                                  = "ADDRESS.LABEL.TEXT";
		public const string VisitTypeLabelText                                = "VISIT.TYPE.LABEL.TEXT";
		/// <summary>
		/// The run sheet job info, comments and map titles share RUN.SHEET.JOB and differ only in
		/// the section word.
		/// </summary>
		public const string RunSheetJobInfoTitle                              = "RUN.SHEET.JOB.INFO.TITLE";
		public const string RunSheetJobCommentsTitle                          = "RUN.SHEET.JOB.COMMENTS.TITLE";
		public const string RunSheetJobMapTitle                               = "RUN.SHEET.JOB.MAP.TITLE";
		public const string NavigateCommandText                               = "NAVIGATE.COMMAND.TEXT";
		public const string CallCommandText                                   = "CALL.COMMAND.TEXT";
		public const string DetailsLabelText                                  = "DETAILS.LABEL.TEXT";
		/// <summary>
		/// The dispatch id, reported by, alarm type, alarm description and comments labels continue
		/// the LABEL.TEXT set.
		/// </summary>
		public const string DispatchIdLabelText                               = "DISPATCH.ID.LABEL.TEXT";
		public const string ReportedByLabelText                               = "REPORTED.BY.LABEL.TEXT";
		public const string AlarmTypeLabelText                                = "ALARM.TYPE.LABEL.TEXT";
		public const string AlarmDescriptionLabelText                         = "ALARM.DESCRIPTION.LABEL.TEXT";
		public const string CommentsLabelText                                 = "COMMENTS.LABEL.TEXT";
		/// <summary>
		/// OPEN.TASK.TYPE and OPEN.SMART.DOC command keys use singular DOC and split SMART.DOC.
		/// </summary>
		public const string OpenTaskTypeCommandText                           = "OPEN.TASK.TYPE.COMMAND.TEXT";
		public const string OpenSmartDocCommandText                           = "OPEN.SMART.DOC.COMMAND.TEXT";
		/// <summary>
		/// The two activity type texts share RUN.SHEET.JOB.ACTIVITY.TYPE and end in
		/// ALARM.INSTRUCTION.TEXT or STANDARD.TEXT.
		/// </summary>
		public const string RunSheetJobActivityTypeAlarmInstructionText       = "RUN.SHEET.JOB.ACTIVITY.TYPE.ALARM.INSTRUCTION.TEXT";
		public const string RunSheetJobActivityTypeStandardText               = "RUN.SHEET.JOB.ACTIVITY.TYPE.STANDARD.TEXT";
		/// <summary>
		/// RUN.SHEET.JOBS.TEXT, plural, is separate from RUN.SHEET.JOB.TEXT, singular, further
		/// down, and from RUN.SHEET.JOBS.TITLE.
		/// </summary>
		public const string RunSheetJobsText                                  = "RUN.SHEET.JOBS.TEXT";
		/// <summary>
		/// The employee pay summary keys all start EMPLOYEE.PAY.SUMMARY: command, view title,
		/// title, four RECORD texts, total pay and date range.
		/// </summary>
		public const string EmployeePaySummaryCommandText                     = "EMPLOYEE.PAY.SUMMARY.COMMAND.TEXT";
		public const string EmployeePaySummaryViewTitle                       = "EMPLOYEE.PAY.SUMMARY.VIEW.TITLE";
		public const string EmployeePaySummaryTitle                           = "EMPLOYEE.PAY.SUMMARY.TITLE";
		public const string EmployeePaySummaryRecordLocationText              = "EMPLOYEE.PAY.SUMMARY.RECORD.LOCATION.TEXT";
		public const string EmployeePaySummaryRecordShiftStartText            = "EMPLOYEE.PAY.SUMMARY.RECORD.SHIFT.START.TEXT";
		public const string EmployeePaySummaryRecordShiftEndText              = "EMPLOYEE.PAY.SUMMARY.RECORD.SHIFT.END.TEXT";
		public const string EmployeePaySummaryRecordPaidAmountText            = "EMPLOYEE.PAY.SUMMARY.RECORD.PAID.AMOUNT.TEXT";
		public const string EmployeePaySummaryTotalPayText                    = "EMPLOYEE.PAY.SUMMARY.TOTAL.PAY.TEXT";
		public const string EmployeePaySummaryDateRangeText                   = "EMPLOYEE.PAY.SUMMARY.DATE.RANGE.TEXT";
		/// <summary>
		/// ENTER.PASSWORD.PROMPT is followed by an INVALID.PASSWORD TITLE and MESSAGE pair.
		/// </summary>
		public const string EnterPasswordPrompt                               = "ENTER.PASSWORD.PROMPT";
		public const string InvalidPasswordTitle                              = "INVALID.PASSWORD.TITLE";
		public const string InvalidPasswordMessage                            = "INVALID.PASSWORD.MESSAGE";
		/// <summary>
		/// The date-time sync issue has TEXT, VIEW.TITLE and TITLE keys. The mock geo-location and
		/// dark theme issues repeat this three-key shape.
		/// </summary>
		public const string DateTimeSyncIssueText                             = "DATE.TIME.SYNC.ISSUE.TEXT";
		public const string DateTimeSyncIssueViewTitle                        = "DATE.TIME.SYNC.ISSUE.VIEW.TITLE";
		public const string DateTimeSyncIssueTitle                            = "DATE.TIME.SYNC.ISSUE.TITLE";
		/// <summary>
		/// GeoLocation becomes GEO.LOCATION, two segments.
		/// </summary>
		public const string MockGeoLocationProviderIssueText                  = "MOCK.GEO.LOCATION.PROVIDER.ISSUE.TEXT";
		public const string MockGeoLocationProviderIssueViewTitle             = "MOCK.GEO.LOCATION.PROVIDER.ISSUE.VIEW.TITLE";
		public const string MockGeoLocationProviderIssueTitle                 = "MOCK.GEO.LOCATION.PROVIDER.ISSUE.TITLE";
		/// <summary>
		/// The video call keys cover COMMAND.TEXT, VIEW.TITLE and TITLE, then mute and unmute for
		/// video and audio, four keys, and a camera switch.
		/// </summary>
		public const string VideoCallCommandText                              = "VIDEO.CALL.COMMAND.TEXT";
		public const string VideoCallViewTitle                                = "VIDEO.CALL.VIEW.TITLE";
		public const string VideoCallTitle                                    = "VIDEO.CALL.TITLE";
		public const string MuteVideoCommandText                              = "MUTE.VIDEO.COMMAND.TEXT";
		public const string MuteAudioCommandText                              = "MUTE.AUDIO.COMMAND.TEXT";
		public const string UnmuteVideoCommandText                            = "UNMUTE.VIDEO.COMMAND.TEXT";
		public const string UnmuteAudioCommandText                            = "UNMUTE.AUDIO.COMMAND.TEXT";
		public const string SwitchCameraCommandText                           = "SWITCH.CAMERA.COMMAND.TEXT";
		/// <summary>
		/// TAP.TO.EDIT.TOOL.TIP.TEXT splits ToolTip into TOOL.TIP.
		/// </summary>
		public const string TapToEditToolTipText                              = "TAP.TO.EDIT.TOOL.TIP.TEXT";
		/// <summary>
		/// The template selection texts (PLEASE.SELECT.A.TEMPLATE, OR, CREATE.BLANK.SMART.FORM) are
		/// plain TEXT keys.
		/// </summary>
		public const string PleaseSelectATemplateText                         = "PLEASE.SELECT.A.TEMPLATE.TEXT";
		public const string OrText                                            = "OR.TEXT";
		public const string CreateBlankSmartFormText                          = "CREATE.BLANK.SMART.FORM.TEXT";
		public const string ToggleCanCloneCommandText                         = "TOGGLE.CAN.CLONE.COMMAND.TEXT";
		/// <summary>
		/// CLONING.ERROR.TITLE is shared in name by two messages:
		/// PLEASE.PROVIDE.TITLE.OR.PROMPT.BEFORE.CLONING.MESSAGE here and
		/// CLONING.ERROR.STEP.NOT.CLONEABLE.MESSAGE further down.
		/// </summary>
		public const string CloningErrorTitle                                 = "CLONING.ERROR.TITLE";
		public const string PleaseProvideTitleOrPromptBeforeCloningMessage    = "PLEASE.PROVIDE.TITLE.OR.PROMPT.BEFORE.CLONING.MESSAGE";
		/// <summary>
		/// EDIT.IN.PROGRESS.MESSAGE splits IN.PROGRESS.
		/// </summary>
		public const string EditInProgressMessage                            = "EDIT.IN.PROGRESS.MESSAGE";
		/// <summary>
		/// These designer property placeholders (privacy level, email immediate option, check box
		/// style, date-time picker type, report text type, list style, text restriction, search
		/// here and advanced navigation) all end in PLACEHOLDER.
		/// </summary>
		public const string PrivacyLevelPlaceholder                           = "PRIVACY.LEVEL.PLACEHOLDER";
		public const string EmailImmediateOptionPlaceholder                   = "EMAIL.IMMEDIATE.OPTION.PLACEHOLDER";
		public const string CheckBoxStylePlaceholder                          = "CHECK.BOX.STYLE.PLACEHOLDER";
		public const string DateTimePickerTypePlaceholder                     = "DATE.TIME.PICKER.TYPE.PLACEHOLDER";
		public const string ReportTextTypePlaceholder                         = "REPORT.TEXT.TYPE.PLACEHOLDER";
		public const string ListStylePlaceholder                              = "LIST.STYLE.PLACEHOLDER";
		public const string TextRestrictionPlaceholder                        = "TEXT.RESTRICTION.PLACEHOLDER";
		public const string SearchHerePlaceholder                             = "SEARCH.HERE.PLACEHOLDER";
		public const string AdvancedNavigationPlaceholder                     = "ADVANCED.NAVIGATION.PLACEHOLDER";
		/// <summary>
		/// Cloning and removal outcomes mirror each other: a COMPLETED TITLE and MESSAGE, and an
		/// ERROR TITLE with a STEP.NOT.CLONEABLE or STEP.NOT.REMOVABLE message.
		/// </summary>
		public const string CloningCompletedTitle                             = "CLONING.COMPLETED.TITLE";
		public const string CloningCompletedMessage                           = "CLONING.COMPLETED.MESSAGE";
		public const string ClonedFromText                                    = "CLONED.FROM.TEXT";
		/// <summary>
		/// CLONEABLE.STEPS.PLACEHOLDER and CLONEABLE.PLACEHOLDER are separate keys. The shorter one
		/// is not a prefix of the longer.
		/// </summary>
		public const string CloneableStepsPlaceholder                         = "CLONEABLE.STEPS.PLACEHOLDER";
		public const string CloneablePlaceholder                              = "CLONEABLE.PLACEHOLDER";
		public const string CloningErrorStepNotCloneableMessage               = "CLONING.ERROR.STEP.NOT.CLONEABLE.MESSAGE";
		public const string RemoveTaskTypeStepCommandText                     = "REMOVE.TASK.TYPE.STEP.COMMAND.TEXT";
		public const string RemovalErrorTitle                                 = "REMOVAL.ERROR.TITLE";
		public const string RemovalErrorStepNotRemovableMessage               = "REMOVAL.ERROR.STEP.NOT.REMOVABLE.MESSAGE";
		public const string RemovalCompletedTitle                             = "REMOVAL.COMPLETED.TITLE";
		public const string RemovalCompletedMessage                           = "REMOVAL.COMPLETED.MESSAGE";
		/// <summary>
		/// IMAGE.CAPTURE.VIEW.TITLE and IMAGE.CAPTURE.TITLE are separate from
		/// IMAGE.CAPTURE.VISUAL.ELEMENT.TITLE and the image capture failure keys.
		/// </summary>
		public const string ImageCaptureViewTitle                             = "IMAGE.CAPTURE.VIEW.TITLE";
		public const string ImageCaptureTitle                                 = "IMAGE.CAPTURE.TITLE";
		/// <summary>
		/// THROTTLED.MESSAGE is a lone message with no title.
		/// </summary>
		public const string ThrottledMessage                                  = "THROTTLED.MESSAGE";
		/// <summary>
		/// The face keys pair a MESSAGE with a COLOR for eight states: registered, detection in
		/// progress, detection failure, identification in progress, recognised, unknown detected,
		/// logon attempted and ready. The pairs are not adjacent; for example,
		/// FACE.REGISTERED.MESSAGE comes first and FACE.REGISTERED.COLOR after the five other
		/// colours.
		/// </summary>
		public const string FaceRegisteredMessage                             = "FACE.REGISTERED.MESSAGE";
		public const string RegisterFaceCommandText                           = "REGISTER.FACE.COMMAND.TEXT";
		public const string FaceDetectionInProgressMessage                    = "FACE.DETECTION.IN.PROGRESS.MESSAGE";
		public const string FaceDetectionFailureMessage                       = "FACE.DETECTION.FAILURE.MESSAGE";
		public const string FaceIdentificationInProgressMessage               = "FACE.IDENTIFICATION.IN.PROGRESS.MESSAGE";
		public const string FaceRecognisedMessage                             = "FACE.RECOGNISED.MESSAGE";
		public const string FaceUnknownDetectedMessage                        = "FACE.UNKNOWN.DETECTED.MESSAGE";
		public const string FaceDetectionInProgressColor                      = "FACE.DETECTION.IN.PROGRESS.COLOR";
		public const string FaceDetectionFailureColor                         = "FACE.DETECTION.FAILURE.COLOR";
		public const string FaceIdentificationInProgressColor                 = "FACE.IDENTIFICATION.IN.PROGRESS.COLOR";
		public const string FaceRecognisedColor                               = "FACE.RECOGNISED.COLOR";
		public const string FaceUnknownDetectedColor                          = "FACE.UNKNOWN.DETECTED.COLOR";
		public const string FaceRegisteredColor                               = "FACE.REGISTERED.COLOR";
		/// <summary>
		/// SUCCESSFUL.LOGON.COLOR and FAILED.LOGON.COLOR have no FACE prefix and no MESSAGE
		/// partners. SUCCESSFUL here differs from SUCCESSFULLY in SUCCESSFULLY.LOGON.TITLE.
		/// </summary>
		public const string SuccessfulLogonColor                              = "SUCCESSFUL.LOGON.COLOR";
		public const string FailedLogonColor                                  = "FAILED.LOGON.COLOR";
		public const string FaceLogonAttemptedMessage                         = "FACE.LOGON.ATTEMPTED.MESSAGE";
		public const string FaceLogonAttemptedColor                           = "FACE.LOGON.ATTEMPTED.COLOR";
		public const string FaceReadyMessage                                  = "FACE.READY.MESSAGE";
		public const string FaceReadyColor                                    = "FACE.READY.COLOR";
		/// <summary>
		/// The run sheet job labels continue: activities, name, start and end date-time,
		/// checkpoint, smart form and smart doc. SMARTFORM and SMARTDOC are joined here.
		/// </summary>
		public const string ActivitiesLabelText                               = "ACTIVITIES.LABEL.TEXT";
		public const string NameLabelText                                     = "NAME.LABEL.TEXT";
		public const string StartDateTimeLabelText                            = "START.DATE.TIME.LABEL.TEXT";
		public const string EndDateTimeLabelText                              = "END.DATE.TIME.LABEL.TEXT";
		public const string CheckpointLabelText                               = "CHECKPOINT.LABEL.TEXT";
		public const string SmartFormLabelText                                = "SMARTFORM.LABEL.TEXT";
		public const string SmartDocLabelText                                 = "SMARTDOC.LABEL.TEXT";
		/// <summary>
		/// IN.PROGRESS.COMMAND.TEXT and IN.PROGRESS.RUN.SHEET.JOB.COMMAND.TEXT are separate from
		/// the START and END run sheet job commands around them.
		/// </summary>
		public const string InProgressCommandText                             = "IN.PROGRESS.COMMAND.TEXT";
		public const string ActivityLabelText                                 = "ACTIVITY.LABEL.TEXT";
		public const string RunSheetJobText                                   = "RUN.SHEET.JOB.TEXT";
		public const string EndRunSheetJobCommandText                         = "END.RUN.SHEET.JOB.COMMAND.TEXT";
		public const string StartRunSheetJobCommandText                       = "START.RUN.SHEET.JOB.COMMAND.TEXT";
		public const string InProgressRunSheetJobCommandText                  = "IN.PROGRESS.RUN.SHEET.JOB.COMMAND.TEXT";
		/// <summary>
		/// The Bluetooth device search has the usual COMMAND.TEXT, VIEW.TITLE and TITLE trio.
		/// </summary>
		public const string FindBluetoothDevicesCommandText                   = "FIND.BLUETOOTH.DEVICES.COMMAND.TEXT";
		public const string FindBluetoothDevicesViewTitle                     = "FIND.BLUETOOTH.DEVICES.VIEW.TITLE";
		public const string FindBluetoothDevicesTitle                         = "FIND.BLUETOOTH.DEVICES.TITLE";
		public const string DarkThemeIssueText                                = "DARK.THEME.ISSUE.TEXT";
		public const string DarkThemeIssueViewTitle                           = "DARK.THEME.ISSUE.VIEW.TITLE";
		public const string DarkThemeIssueTitle                               = "DARK.THEME.ISSUE.TITLE";
		/// <summary>
		/// Starting and ending a run sheet job each have a TITLE and MESSAGE, separate from the
		/// matching COMMAND.TEXT keys.
		/// </summary>
		public const string StartRunSheetJobTitle                             = "START.RUN.SHEET.JOB.TITLE";
		public const string StartRunSheetJobMessage                           = "START.RUN.SHEET.JOB.MESSAGE";
		public const string EndRunSheetJobTitle                               = "END.RUN.SHEET.JOB.TITLE";
		public const string EndRunSheetJobMessage                             = "END.RUN.SHEET.JOB.MESSAGE";
		public const string DescriptionLabelText                              = "DESCRIPTION.LABEL.TEXT";
		/// <summary>
		/// NO.RUN.SHEET.JOB.TELEPHONE.NUMBER mirrors the NO.CONTROL.ROOM.TELEPHONE.NUMBER pair.
		/// </summary>
		public const string NoRunSheetJobTelephoneNumberTitle                 = "NO.RUN.SHEET.JOB.TELEPHONE.NUMBER.TITLE";
		public const string NoRunSheetJobTelephoneNumberMessage               = "NO.RUN.SHEET.JOB.TELEPHONE.NUMBER.MESSAGE";
		/// <summary>
		/// PDFS keeps the plural from the name.
		/// </summary>
		public const string PasswordProtectedPdfsNotSupportedMessage          = "PASSWORD.PROTECTED.PDFS.NOT.SUPPORTED.MESSAGE";
		/// <summary>
		/// SOS.COMMAND.TEXT keeps the name part in capitals as one segment.
		/// </summary>
		public const string SOSCommandText                                    = "SOS.COMMAND.TEXT";
		/// <summary>
		/// Accept and reject each have a COMMAND.TEXT, and the run sheet job versions add a TITLE
		/// and MESSAGE pair.
		/// </summary>
		public const string AcceptCommandText                                 = "ACCEPT.COMMAND.TEXT";
		public const string RejectCommandText                                 = "REJECT.COMMAND.TEXT";
		public const string AcceptRunSheetJobTitle                            = "ACCEPT.RUN.SHEET.JOB.TITLE";
		public const string AcceptRunSheetJobMessage                          = "ACCEPT.RUN.SHEET.JOB.MESSAGE";
		public const string RejectRunSheetJobTitle                            = "REJECT.RUN.SHEET.JOB.TITLE";
		public const string RejectRunSheetJobMessage                          = "REJECT.RUN.SHEET.JOB.MESSAGE";
		/// <summary>
		/// A missing reject comment has a TITLE and MESSAGE, and the comment prompt is a separate
		/// PROMPT.TEXT key.
		/// </summary>
		public const string NoRejectCommentProvidedTitle                      = "NO.REJECT.COMMENT.PROVIDED.TITLE";
		public const string NoRejectCommentProvidedMessage                    = "NO.REJECT.COMMENT.PROVIDED.MESSAGE";
		public const string RejectCommentPromptText                           = "REJECT.COMMENT.PROMPT.TEXT";
		/// <summary>
		/// RUNSHEET is one segment here, unlike the RUN.SHEET keys, so a value built from the name
		/// would not match.
		/// </summary>
		public const string RunSheetNoConnectivityTitle                       = "RUNSHEET.NO.CONNECTIVITY.TITLE";
		public const string RunSheetNoConnectivityMessage                     = "RUNSHEET.NO.CONNECTIVITY.MESSAGE";
		/// <summary>
		/// VIDEO.CALL.REQUEST.FAILURE has a TITLE and MESSAGE.
		/// </summary>
		public const string VideoCallRequestFailureTitle                      = "VIDEO.CALL.REQUEST.FAILURE.TITLE";
		public const string VideoCallRequestFailureMessage                    = "VIDEO.CALL.REQUEST.FAILURE.MESSAGE";
		/// <summary>
		/// PASS.EMPTY.CHECKBOX.VALUE.ERROR differs from PASS.FAIL.CHECKBOX.VALUE.ERROR only in its
		/// second segment.
		/// </summary>
		public const string PassEmptyCheckBoxValueError                       = "PASS.EMPTY.CHECKBOX.VALUE.ERROR";
		/// <summary>
		/// The patrol site-safe keys cover a response command, YES and NO response commands, a
		/// prompt TITLE and MESSAGE, and a comment prompt text.
		/// </summary>
		public const string PatrolSiteSafeResponseCommandText                 = "PATROL.SITE.SAFE.RESPONSE.COMMAND.TEXT";
		public const string PatrolSiteSafeResponseYesCommandText              = "PATROL.SITE.SAFE.RESPONSE.YES.COMMAND.TEXT";
		public const string PatrolSiteSafeResponseNoCommandText               = "PATROL.SITE.SAFE.RESPONSE.NO.COMMAND.TEXT";
		public const string PatrolSiteSafePromptTitle                         = "PATROL.SITE.SAFE.PROMPT.TITLE";
		public const string PatrolSiteSafePromptMessage                       = "PATROL.SITE.SAFE.PROMPT.MESSAGE";
		public const string PatrolSiteSafeCommentPromptText                   = "PATROL.SITE.SAFE.COMMENT.PROMPT.TEXT";
		/// <summary>
		/// MAP.VISUAL.ELEMENT.TITLE, MAP.MODE.PLACEHOLDER and WITH.DYNAMIC.MAP.MODE.TITLE are the
		/// map keys. GeoFence becomes GEO.FENCE in the outside-geo-fence pair.
		/// </summary>
		public const string MapVisualElementTitle                             = "MAP.VISUAL.ELEMENT.TITLE";
		public const string PleaseOutsideGeoFenceTitle                        = "PLEASE.OUTSIDE.GEO.FENCE.TITLE";
		public const string PleaseOutsideGeoFenceMessage                      = "PLEASE.OUTSIDE.GEO.FENCE.MESSAGE";
		public const string MapModePlaceholder                                = "MAP.MODE.PLACEHOLDER";
		/// <summary>
		/// PLEASE.SELECT.AN.OPTION.TITLE is title-only. PLEASE.ENTER.A.VALUE has no kind segment at
		/// all.
		/// </summary>
		public const string PleaseSelectAnOptionTitle                         = "PLEASE.SELECT.AN.OPTION.TITLE";
		public const string PleaseEnterAValue                                 = "PLEASE.ENTER.A.VALUE";
		/// <summary>
		/// DEFAULT.TITLE is a bare two-segment key, separate from
		/// DEFAULT.SMART.FORM.DESIGNER.TITLE.
		/// </summary>
		public const string DefaultTitle                                      = "DEFAULT.TITLE";
		public const string WithDynamicMapModeTitle                           = "WITH.DYNAMIC.MAP.MODE.TITLE";
		/// <summary>
		/// The four colour-named designer texts share SMART.FORM.DESIGNER.TEXT and differ only in
		/// the first segment.
		/// </summary>
		public const string RedSmartFormDesignerText                          = "RED.SMART.FORM.DESIGNER.TEXT";
		public const string OrangeSmartFormDesignerText                       = "ORANGE.SMART.FORM.DESIGNER.TEXT";
		public const string AmberSmartFormDesignerText                        = "AMBER.SMART.FORM.DESIGNER.TEXT";
		public const string GreenSmartFormDesignerText                        = "GREEN.SMART.FORM.DESIGNER.TEXT";
		/// <summary>
		/// The pending activities keys mirror the patrol site-safe shape: a response command with
		/// CANCEL and CONFIRM variants, a prompt TITLE and MESSAGE, a comment prompt, and a
		/// missing-comment TITLE and MESSAGE.
		/// </summary>
		public const string PendingActivitiesResponseCommandText              = "PENDING.ACTIVITIES.RESPONSE.COMMAND.TEXT";
		public const string PendingActivitiesResponseCancelCommandText        = "PENDING.ACTIVITIES.RESPONSE.CANCEL.COMMAND.TEXT";
		public const string PendingActivitiesResponseConfirmCommandText       = "PENDING.ACTIVITIES.RESPONSE.CONFIRM.COMMAND.TEXT";
		public const string PendingActivitiesPromptTitle                      = "PENDING.ACTIVITIES.PROMPT.TITLE";
		public const string PendingActivitiesPromptMessage                    = "PENDING.ACTIVITIES.PROMPT.MESSAGE";
		public const string PendingActivitiesCommentPromptText                = "PENDING.ACTIVITIES.COMMENT.PROMPT.TEXT";
		public const string NoPendingActivitiesCommentProvidedTitle           = "NO.PENDING.ACTIVITIES.COMMENT.PROVIDED.TITLE";
		public const string NoPendingActivitiesCommentProvidedMessage         = "NO.PENDING.ACTIVITIES.COMMENT.PROVIDED.MESSAGE";
		/// <summary>
		/// END.RUN.SHEET.COMMAND.TEXT has no JOB segment, unlike END.RUN.SHEET.JOB.COMMAND.TEXT.
		/// </summary>
		public const string EndRunSheetCommandText                            = "END.RUN.SHEET.COMMAND.TEXT";
		/// <summary>
		/// Device location linking has TITLE, MESSAGE and COMMAND.TEXT keys.
		/// </summary>
		public const string DeviceLocationLinkedTitle                         = "DEVICE.LOCATION.LINKED.TITLE";
		public const string DeviceLocationLinkedMessage                       = "DEVICE.LOCATION.LINKED.MESSAGE";
		public const string DeviceLocationLinkedCommandText                   = "DEVICE.LOCATION.LINKED.COMMAND.TEXT";
		/// <summary>
		/// SMART.DOC.DOWNLOAD.ERROR has a TITLE and MESSAGE, with DOC singular and split.
		/// </summary>
		public const string SmartDocDownloadErrorTitle                        = "SMART.DOC.DOWNLOAD.ERROR.TITLE";
		public const string SmartDocDownloadErrorMessage                      = "SMART.DOC.DOWNLOAD.ERROR.MESSAGE";
		/// <summary>
		/// PUSH.NOTIFICATIONS.VIEW.TITLE goes with PUSH.NOTIFICATIONS.TITLE, both plural.
		/// </summary>
		public const string PushNotificationsViewTitle                        = "PUSH.NOTIFICATIONS.VIEW.TITLE";
		public const string RemoveSelectedItemsCommandText                    = "REMOVE.SELECTED.ITEMS.COMMAND.TEXT";
		/// <summary>
		/// Show-in-reports has a PLACEHOLDER and separate TRUE and FALSE toggle command keys,
		/// unlike the single-key TOGGLE.CAN.* commands.
		/// </summary>
		public const string ShowInReportsPlaceholder                          = "SHOW.IN.REPORTS.PLACEHOLDER";
		public const string ToggleCanShowInReportsTrueCommandText             = "TOGGLE.CAN.SHOW.IN.REPORTS.TRUE.COMMAND.TEXT";
		public const string ToggleCanShowInReportsFalseCommandText            = "TOGGLE.CAN.SHOW.IN.REPORTS.FALSE.COMMAND.TEXT";
		/// <summary>
		/// The final entry, WITH.PASS.FAIL.NOT.APPLICABLE.STYLE.TITLE, follows the WITH*TITLE
		/// pattern of the visual element variants. New keys can be appended after it, since the
		/// position of a const here has no effect on its value.
		/// </summary>
		public const string WithPassFailNotApplicableStyleTitle               = "WITH.PASS.FAIL.NOT.APPLICABLE.STYLE.TITLE";

		#endregion
	}
}
