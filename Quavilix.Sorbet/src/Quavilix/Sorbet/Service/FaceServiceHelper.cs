using Microsoft.Azure.CognitiveServices.Vision.Face;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// The face service calls that LiveCamHelper makes, through one face client built from ApiKey
    /// and ApiEndpoint (rebuilt when either changes). Set both (LiveCamHelper.Init) before any
    /// call; the service refuses calls without a key.
    /// </summary>
    public static class FaceServiceHelper
    {
        private static readonly object Gate = new object();
        private static string _apiKey;
        private static string _apiEndpoint;
        private static FaceClient _client;

        public static string ApiKey
        {
            get { return _apiKey; }
            set { lock (Gate) { _apiKey = value; _client = null; } }
        }

        public static string ApiEndpoint
        {
            get { return _apiEndpoint; }
            set { lock (Gate) { _apiEndpoint = value; _client = null; } }
        }

        /// <summary>
        /// For a caller to show that the service is holding calls back, and that it no longer
        /// does. The face client used here never holds calls back, so neither is raised.
        /// </summary>
        public static event Action Throttled;
        public static event Action ClearThrottled;

        internal static FaceClient Client
        {
            get
            {
                lock (Gate)
                {
                    return _client ?? (_client = new FaceClient(new ApiKeyServiceClientCredentials(_apiKey)) { Endpoint = _apiEndpoint });
                }
            }
        }

        /// <summary>
        /// Null when there is no group of that id.
        /// </summary>
        public static Task<PersonGroup> GetPersonGroupAsync(string personGroupId)
        {
            return Client.PersonGroup.GetAsync(personGroupId);
        }

        public static Task CreatePersonGroupAsync(string personGroupId, string name, string userData)
        {
            return Client.PersonGroup.CreateAsync(personGroupId, name, userData);
        }

        public static async Task<IEnumerable<Person>> GetPersonsAsync(string personGroupId)
        {
            return await Client.PersonGroupPerson.ListAsync(personGroupId);
        }

        public static Task<Person> CreatePersonAsync(string personGroupId, string name, string userData)
        {
            return Client.PersonGroupPerson.CreateAsync(personGroupId, name, userData);
        }

        public static Task UpdatePersonAsync(string personGroupId, Guid personId, string name, string userData)
        {
            return Client.PersonGroupPerson.UpdateAsync(personGroupId, personId, name, userData);
        }

        /// <summary>
        /// Identification sees a group's persons and faces as they are at its last training.
        /// </summary>
        public static Task TrainPersonGroupAsync(string personGroupId)
        {
            return Client.PersonGroup.TrainAsync(personGroupId);
        }
    }
}
