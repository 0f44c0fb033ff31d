namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The types of messages that the UserInterfaceInterpreter supports. This should be synced to the same definition in any app that uses the <see cref="Quavilix.Sorbet.Model.NavigationInterpreter"/> system.
    /// </summary>
    public enum NavigationMessageType
    {
        /// <summary>
        /// A catch all or a poison pill type.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Navigation backwards by a single page.
        /// </summary>
        GoBack = 1,

        /// <summary>
        /// Navigation backwards by two pages.
        /// </summary>
        GoBackTwice = 2,

        /// <summary>
        /// Navigation backwards by three pages.
        /// </summary>
        GoBackThrice = 3,

        /// <summary>
        /// Show an information dimissable message (pres okay to continue)
        /// </summary>
        Message = 4,

        /// <summary>
        /// Show a two state message that requires an okay cancel response (e.g cancel logoff)
        /// </summary>
        OkCancelMessageRequiringResponse = 5,

        /// <summary>
        /// Show a single state message that requires an okay response to continue (blocking)
        /// </summary>
        OkMessageRequiringResponse = 6,

        /// <summary>
        /// The user wants to logon
        /// </summary>
        Logon = 7,

        /// <summary>
        /// Request the device info page by the user via touching the no connection image
        /// </summary>
        DeviceInfo = 8,

        /// <summary>
        /// The message type should navigate to the task list with optional behaviours
        /// </summary>
        TaskList = 9,

        /// <summary>
        /// The message type should navigate to the smart forms list with optional behaviours
        /// </summary>
        SmartForms = 10,

        /// <summary>
        /// The message should type should nagivate to the task type review page with
        /// optional behaviours
        /// </summary>
        TaskType = 11,

        /// <summary>
        /// The message type should navigate to a notification
        /// </summary>
        Notification = 12,

        /// <summary>
        /// The message type should navigate to the 'complete shift manually page' to allow
        /// the user to take manual action
        /// </summary>
        ManuallyCompleteShift = 13,

        /// <summary>
        /// The message type should navigate to the 'tag writer' page.  This page is accessed
        /// by an authorised user by pressing the 'firestick' button on the main screen, and
        /// opens a list of possible tag types/configuration options.  Tagwriting goes straight
        /// from the selection list to the writing page.
        /// </summary>
        TagWriter = 14,

        /// <summary>
        /// The message type is a more specifc write for a tag which indicates all configuration details
        /// are already available (e.g a quick access page in main list where we know we're writing
        /// a tag of type A).
        /// </summary>
        WriteTag = 15,

        /// <summary>
        /// The message type should navigate to the 'secondary logon' page.  This page should then
        /// initiate the process of logging on the a secondary account.
        /// </summary>
        SecondaryLogon = 16,

        /// <summary>
        /// The message type is a request to show shift data to the user.  This message type is
        /// usually generated in response to a 'ACS' type request, hence the NPC message term.
        ///
        /// Note that this navigatino message is ONLY used on iOS at the moment because of the
        /// differences between how iOS 'instant scan' works against the nfcndef non-instant method
        /// used on Android.  On Android we hook the shift data dialog through the existing Checkpoint
        /// response flow whereas on iOS it's necessary to invoke it from outside on the 10thHD
        /// due to the difference in hardware triggering/races.
        /// </summary>
        ShiftData = 17,

        /// <summary>
        /// The message type should navigate to the work load options page
        /// </summary>
        WorkloadOptions = 18,

        /// <summary>
        /// The message type should navigate to the smart docs list page
        /// </summary>
        SmartDocs = 19,

        /// <summary>
        /// This message should navigate to the DOLs home page.
        /// </summary>
        DOLEntryList = 20,

        /// <summary>
        /// This message should navigate to the main DOL entry page.
        /// </summary>
        DOLEntry = 21,

        /// <summary>
        /// This message should navigate to the Estimote management page.
        /// </summary>
        Estimotes = 22,

        /// <summary>
        /// This message part of a deep link into the profile it checkpoints
        /// that will send the user straight to the smart form related to
        /// the task provided
        /// </summary>
        TaskListByPassToSmartForms = 23,

        /// <summary>
        /// The messaage type should navigate the the smart doc page
        /// </summary>
        SmartDoc = 24,

        /// <summary>
        /// This messages type should navigate to the my rosters (Rosters) page
        /// </summary>
        Rosters = 25,

        /// <summary>
        /// This message type should navigate to the home page
        /// </summary>
        Home = 26,

        /// <summary>
        /// This message type should navigate to the absenses (my absense) page.
        /// </summary>
        Absences = 27,

        /// <summary>
        /// This message type shuld navigate to the roster
        /// </summary>
        Roster = 28,

        /// <summary>
        /// This message type should navigate to the absence
        /// </summary>
        Absence = 29,

        /// <summary>
        /// This message should navigate to the task type review page with additional
        /// behaviour options based on whether it's from a background scan (affecting the back behaviour)
        /// and/or the navigation mode (single, looping)
        /// </summary>
        TaskTypeReview = 30,

        /// <summary>
        /// This message should navigate to the run sheet job page
        /// </summary>
        RunSheetJob = 31,

        /// <summary>
        /// This message should navigate to the employee pay summary page
        /// </summary>
        EmployeePaySummary = 32,

        /// <summary>
        /// This message should navigate to the datetime sync issue page
        /// </summary>
        DateTimeSyncIssue = 33,

        /// <summary>
        /// This message should navigate to the mock location provider issue page
        /// </summary>
        MockGeoLocationProviderIssue = 34,

        /// <summary>
        /// This message should initiate a 'video call' with the user.
        /// </summary>
        VideoCall = 35,

        /// <summary>
        /// This message should instigate an image capture navigation with the user.
        /// </summary>
        ImageCapture = 36,

        /// <summary>
        /// This message should navigate to the bluetooth page to find bluetooth
        /// devices.
        /// </summary>
        FindBluetoothDevices = 37,

        /// <summary>
        /// This message should navigate to the dark theme issue page.
        /// </summary>
        DarkThemeIssue = 38,

        /// <summary>
        /// This page should navigate to the run sheet job centric page.
        /// </summary>
        RunSheet_JobCentric = 39,

        /// <summary>
        /// The message type is part of a deep link into checkpoint types while
        /// also falling back to the home page as well.
        /// </summary>
        HomeByPassToSmartForms = 40,

        /// <summary>
        /// This message should navigate the user to the Push Notifications page.
        /// </summary>
        PushNotifications = 41
    }
}
