/*
 * Runs a face-based logon and registration flow over shared static state. Init stores the face API
 * credentials and workspace filters, and then each captured video frame goes to
 * ProcessCameraCapture. That method detects faces and identifies them against the person group in
 * GroupId. Depending on Mode, it either reads a recognised face back as a Logon from the person's
 * JSON user data, or it creates or updates a person from the current Logon and retrains the group.
 * Progress and outcome are reported only through the optional Action callbacks, and a null
 * callback is skipped.
 */
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    public static class LiveCamHelper
    {
        #region Public Properties
        public static bool IsInitialized { get; set; }
        public static string WorkspaceKey { get; set; }
        public static Action FaceRegisteredCallback { get; set; }
        public static Action FaceDetectionInProgressCallback { get; set; }
        public static Action FaceDetectionFailureCallback { get; set; }
        public static Action FaceIdentificationInProgressCallback { get; set; }
        public static Action FaceUnknownDetectedCallback { get; set; }
        public static Action FaceRecognisedCallback { get; set; }
        /// <summary>
        /// Receives the Logon deserialized from the recognised person's user data, and is not
        /// invoked when that yields null.
        /// </summary>
        public static Action<Logon> FaceLogonAttemptedCallback { get; set; }
        public static string GroupId { get; set; }
        public static LiveCamHelperMode Mode { get; set; }
        /// <summary>
        /// The credentials enrolled in Register mode. Its Username becomes the person name and its
        /// JSON the person's user data, so it must be set before a Register-mode capture.
        /// </summary>
        public static Logon Logon { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the specified API key - this should always be called before any other method on LiveCamHelper
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        /// <param name="apiEndpoint">The API endpoint.</param>
        /// <param name="throttled">The throttled.</param>
        /// <param name="clearThrottled">The clear throttled.</param>
        public static void Init(string apiKey, string apiEndpoint, Action throttled = null, Action clearThrottled = null)
        {
            if (Guid.TryParse("00000000-0000-0000-0000-000000000000", out Guid groupId))
            {
                GroupId = groupId.ToString();
            }

            if (Guid.TryParse("00000000-0000-0000-0000-000000000000", out Guid workspaceKey))
            {
                WorkspaceKey = workspaceKey.ToString();
            }

            FaceServiceHelper.ApiKey = apiKey;
            FaceServiceHelper.ApiEndpoint = apiEndpoint;
            if (throttled != null)
            {
                // Handlers are added with +=, so each further Init call subscribes the same
                // delegates again.
                FaceServiceHelper.Throttled += throttled;
            }
            if (clearThrottled != null)
            {
                FaceServiceHelper.ClearThrottled += clearThrottled;
            }

            // Both filters read WorkspaceKey, so it must be assigned first. The same key is the
            // user data given to any person group created in Register mode.
            ImageAnalyzer.PeopleGroupsUserDataFilter = WorkspaceKey;
            FaceListManager.FaceListsUserDataFilter = WorkspaceKey;

            IsInitialized = true;
        }

        /// <summary>
        /// Processes the specified image analyzer captured from the current video frame.
        /// </summary>
        /// <param name="imageAnalyzer">The image analyzer.</param>
        public static async Task ProcessCameraCapture(ImageAnalyzer imageAnalyzer)
        {
            FaceDetectionInProgressCallback?.Invoke();

            // With no detected faces the frame ends with FaceDetectionFailureCallback and no
            // identification call.
            await imageAnalyzer.DetectFacesAsync(false, false);

            if (imageAnalyzer.DetectedFaces.Any())
            {
                FaceIdentificationInProgressCallback?.Invoke();

                await imageAnalyzer.IdentifyFacesAsync();

                if (imageAnalyzer.IdentifiedPersons.Any())
                {
                    FaceRecognisedCallback?.Invoke();

                    if (Mode == LiveCamHelperMode.Logon)
                    {
                        var logon = GetLogonFromFace(imageAnalyzer);

                        if (logon != null)
                        {
                            FaceLogonAttemptedCallback?.Invoke(logon);
                        }
                    }
                    else if (Mode == LiveCamHelperMode.Register)
                    {
                        // A recognised face in Register mode needs an existing group. The first
                        // identified person is renamed and its user data replaced with the current
                        // Logon, and then the group is retrained. A null group means no update and
                        // no callback.
                        var group = await FaceServiceHelper.GetPersonGroupAsync(GroupId);

                        if (group != null)
                        {
                            var identifiedPerson = imageAnalyzer.IdentifiedPersons.FirstOrDefault();

                            if (identifiedPerson != null)
                            {
                                await FaceServiceHelper.UpdatePersonAsync(GroupId, identifiedPerson.Person.PersonId, Logon.Username, JsonConvert.SerializeObject(Logon));
                            }

                            await FaceServiceHelper.TrainPersonGroupAsync(GroupId);

                            FaceRegisteredCallback?.Invoke();
                        }
                    }
                }
                else
                {
                    // For an unrecognised face in Register mode, the group is created if missing.
                    // A person already named Logon.Username is reused, or a new one is created
                    // with this frame's face attached. Then the group is retrained.
                    if (Mode == LiveCamHelperMode.Register)
                    {
                        var group = await FaceServiceHelper.GetPersonGroupAsync(GroupId);

                        if (group == null)
                        {
                            await FaceServiceHelper.CreatePersonGroupAsync(GroupId, "Xamarin", WorkspaceKey);
                        }

                        // Matching is by exact name. An existing person gets no face from this
                        // frame, only the retrain.
                        Person person = (await FaceServiceHelper.GetPersonsAsync(GroupId)).FirstOrDefault(p => p.Name == Logon.Username);

                        if (person == null)
                        {
                            person = await FaceServiceHelper.CreatePersonAsync(GroupId, Logon.Username, JsonConvert.SerializeObject(Logon));

                            await imageAnalyzer.RegisterFaceAsync(GroupId, person.PersonId);
                        }

                        await FaceServiceHelper.TrainPersonGroupAsync(GroupId);

                        FaceRegisteredCallback?.Invoke();
                    }
                    else if (Mode == LiveCamHelperMode.Logon)
                    {
                        FaceUnknownDetectedCallback?.Invoke();
                    }
                }
            }
            else
            {
                FaceDetectionFailureCallback?.Invoke();
            }
        }
        #endregion

        #region Private Methods - General
        /// <summary>
        /// Only the first identified person is used, so with several recognised faces the logon
        /// comes from whichever IdentifiedPersons lists first.
        /// </summary>
        private static Logon GetLogonFromFace(ImageAnalyzer imageAnalyzer)
        {
            var identifiedPerson = imageAnalyzer.IdentifiedPersons.FirstOrDefault();

            if (identifiedPerson == null)
            {
                return null;
            }

            var logon = GetLogon(identifiedPerson);

            return logon;
        }

        private static Logon GetLogon(IdentifiedPerson identifiedPerson)
        {
            var logon = JsonConvert.DeserializeObject<Logon>(identifiedPerson.Person.UserData);
            return logon;
        }
        #endregion
    }
}
