// Stands in for the Azure Face client (Microsoft.Azure.CognitiveServices.Vision.Face): FaceClient
// and its PersonGroup, PersonGroupPerson and Face operations, over one service whose person groups,
// persons and faces are kept in a file of the app's private files folder (the Personal folder), as
// the real service keeps them across restarts of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using Newtonsoft.Json;

namespace Microsoft.Azure.CognitiveServices.Vision.Face
{
    public class ApiKeyServiceClientCredentials
    {
        public ApiKeyServiceClientCredentials(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }
    }

    /// <summary>
    /// A client of the face service. The service is one for the process (every client sees the
    /// same groups and persons) and keeps them in a file, so no endpoint is called. An image with
    /// content (any bytes) shows one face, and the same image bytes are the same face: a face is
    /// identified as the person whose registered image is the same image. A call without an API
    /// key is refused.
    /// </summary>
    public class FaceClient
    {
        internal static readonly FaceStore Store = FaceStore.Read();

        public FaceClient(ApiKeyServiceClientCredentials credentials)
        {
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
            PersonGroup = new PersonGroupOperations(this);
            PersonGroupPerson = new PersonGroupPersonOperations(this);
            Face = new FaceOperations(this);
        }

        public ApiKeyServiceClientCredentials Credentials { get; }
        public string Endpoint { get; set; }
        public PersonGroupOperations PersonGroup { get; }
        public PersonGroupPersonOperations PersonGroupPerson { get; }
        public FaceOperations Face { get; }

        internal void CheckKey()
        {
            if (string.IsNullOrEmpty(Credentials.ApiKey))
                throw new UnauthorizedAccessException("Access denied due to invalid subscription key.");
        }
    }

    public class PersonGroupOperations
    {
        private readonly FaceClient _client;

        internal PersonGroupOperations(FaceClient client)
        {
            _client = client;
        }

        public Task CreateAsync(string personGroupId, string name = null, string userData = null)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                if (string.IsNullOrEmpty(personGroupId))
                    throw new ArgumentNullException(nameof(personGroupId));
                if (FaceClient.Store.Groups.ContainsKey(personGroupId))
                    throw new InvalidOperationException($"Person group '{personGroupId}' already exists.");

                FaceClient.Store.Groups[personGroupId] = new FaceStore.Group
                {
                    Info = new PersonGroup { PersonGroupId = personGroupId, Name = name, UserData = userData }
                };
                FaceClient.Store.Save();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The group, or null when there is none of that id.
        /// </summary>
        public Task<PersonGroup> GetAsync(string personGroupId)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                FaceClient.Store.Groups.TryGetValue(personGroupId ?? string.Empty, out var group);
                return Task.FromResult(group == null ? null : FaceStore.Copy(group.Info));
            }
        }

        public Task<IList<PersonGroup>> ListAsync()
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                IList<PersonGroup> groups = FaceClient.Store.Groups.Values.Select(g => FaceStore.Copy(g.Info)).ToList();
                return Task.FromResult(groups);
            }
        }

        /// <summary>
        /// Identification sees the persons and faces as they are at the last training.
        /// </summary>
        public Task TrainAsync(string personGroupId)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                var group = FaceClient.Store.GetGroup(personGroupId);
                group.Trained = group.Faces.ToDictionary(f => f.Key, f => f.Value);
                FaceClient.Store.Save();
            }
            return Task.CompletedTask;
        }
    }

    public class PersonGroupPersonOperations
    {
        private readonly FaceClient _client;

        internal PersonGroupPersonOperations(FaceClient client)
        {
            _client = client;
        }

        public Task<Person> CreateAsync(string personGroupId, string name = null, string userData = null)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                var person = new Person { PersonId = Guid.NewGuid(), Name = name, UserData = userData };
                FaceClient.Store.GetGroup(personGroupId).Persons.Add(person);
                FaceClient.Store.Save();
                return Task.FromResult(FaceStore.Copy(person));
            }
        }

        public Task<IList<Person>> ListAsync(string personGroupId)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                IList<Person> persons = FaceClient.Store.GetGroup(personGroupId).Persons.Select(FaceStore.Copy).ToList();
                return Task.FromResult(persons);
            }
        }

        public Task UpdateAsync(string personGroupId, Guid personId, string name = null, string userData = null)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                var person = FaceClient.Store.GetPerson(personGroupId, personId);
                if (name != null)
                    person.Name = name;
                if (userData != null)
                    person.UserData = userData;
                FaceClient.Store.Save();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds the face the image shows to the person; an empty image is refused.
        /// </summary>
        public Task<PersistedFace> AddFaceFromStreamAsync(string personGroupId, Guid personId, Stream image)
        {
            _client.CheckKey();
            var key = FaceStore.FaceOf(image);
            lock (FaceClient.Store)
            {
                var group = FaceClient.Store.GetGroup(personGroupId);
                var person = FaceClient.Store.GetPerson(personGroupId, personId);
                if (key == null)
                    throw new InvalidOperationException("There is no face in the image.");

                var face = new PersistedFace { PersistedFaceId = Guid.NewGuid() };
                person.PersistedFaceIds.Add(face.PersistedFaceId);
                group.Faces[key] = personId;
                FaceClient.Store.Save();
                return Task.FromResult(face);
            }
        }
    }

    public class FaceOperations
    {
        private readonly FaceClient _client;

        internal FaceOperations(FaceClient client)
        {
            _client = client;
        }

        /// <summary>
        /// One face for an image with content, none for an empty one.
        /// </summary>
        public Task<IList<DetectedFace>> DetectWithStreamAsync(Stream image, bool? returnFaceId = true)
        {
            _client.CheckKey();
            var key = FaceStore.FaceOf(image);
            IList<DetectedFace> faces = new List<DetectedFace>();
            lock (FaceClient.Store)
            {
                if (key != null)
                {
                    var faceId = Guid.NewGuid();
                    FaceClient.Store.DetectedFaces[faceId] = key;
                    faces.Add(new DetectedFace { FaceId = returnFaceId == false ? null : faceId });
                }
            }
            return Task.FromResult(faces);
        }

        /// <summary>
        /// For each detected face, the person of the trained group that holds the same face
        /// (confidence 1), or no candidate. An untrained group is refused.
        /// </summary>
        public Task<IList<IdentifyResult>> IdentifyAsync(IList<Guid> faceIds, string personGroupId = null)
        {
            _client.CheckKey();
            if (faceIds == null)
                throw new ArgumentNullException(nameof(faceIds));

            lock (FaceClient.Store)
            {
                var group = FaceClient.Store.GetGroup(personGroupId);
                if (group.Trained == null)
                    throw new InvalidOperationException($"Person group '{personGroupId}' is not trained.");

                IList<IdentifyResult> results = new List<IdentifyResult>();
                foreach (var faceId in faceIds)
                {
                    if (!FaceClient.Store.DetectedFaces.TryGetValue(faceId, out var key))
                        throw new KeyNotFoundException($"Face '{faceId}' was not detected.");

                    var result = new IdentifyResult { FaceId = faceId };
                    if (group.Trained.TryGetValue(key, out var personId))
                        result.Candidates.Add(new IdentifyCandidate { PersonId = personId, Confidence = 1 });
                    results.Add(result);
                }
                return Task.FromResult(results);
            }
        }

        /// <summary>
        /// Whether two detected faces are the same person's: the same face (confidence 1) or not
        /// (confidence 0).
        /// </summary>
        public Task<VerifyResult> VerifyFaceToFaceAsync(Guid faceId1, Guid faceId2)
        {
            _client.CheckKey();
            lock (FaceClient.Store)
            {
                if (!FaceClient.Store.DetectedFaces.TryGetValue(faceId1, out var key1))
                    throw new KeyNotFoundException($"Face '{faceId1}' was not detected.");
                if (!FaceClient.Store.DetectedFaces.TryGetValue(faceId2, out var key2))
                    throw new KeyNotFoundException($"Face '{faceId2}' was not detected.");

                var identical = key1 == key2;
                return Task.FromResult(new VerifyResult { IsIdentical = identical, Confidence = identical ? 1 : 0 });
            }
        }
    }

    internal class FaceStore
    {
        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".faceservice");

        public readonly Dictionary<Guid, string> DetectedFaces = new Dictionary<Guid, string>();
        public Dictionary<string, Group> Groups = new Dictionary<string, Group>();

        public class Group
        {
            public PersonGroup Info;
            public readonly List<Person> Persons = new List<Person>();
            public readonly Dictionary<string, Guid> Faces = new Dictionary<string, Guid>();
            public Dictionary<string, Guid> Trained;
        }

        /// <summary>
        /// The groups kept in the file (detected faces are not kept), or none when there is no file.
        /// </summary>
        public static FaceStore Read()
        {
            var store = new FaceStore();
            if (File.Exists(FilePath))
                store.Groups = JsonConvert.DeserializeObject<Dictionary<string, Group>>(File.ReadAllText(FilePath));
            return store;
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Groups));
        }

        public Group GetGroup(string personGroupId)
        {
            if (personGroupId == null || !Groups.TryGetValue(personGroupId, out var group))
                throw new KeyNotFoundException($"Person group '{personGroupId}' is not found.");
            return group;
        }

        public Person GetPerson(string personGroupId, Guid personId)
        {
            return GetGroup(personGroupId).Persons.FirstOrDefault(p => p.PersonId == personId)
                ?? throw new KeyNotFoundException($"Person '{personId}' is not found.");
        }

        /// <summary>
        /// The face an image shows, as a key of its bytes; null for an empty image.
        /// </summary>
        public static string FaceOf(Stream image)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            using (var copy = new MemoryStream())
            using (var sha = SHA256.Create())
            {
                image.CopyTo(copy);
                return copy.Length == 0 ? null : Convert.ToBase64String(sha.ComputeHash(copy.ToArray()));
            }
        }

        public static PersonGroup Copy(PersonGroup group)
        {
            return new PersonGroup { PersonGroupId = group.PersonGroupId, Name = group.Name, UserData = group.UserData };
        }

        public static Person Copy(Person person)
        {
            return new Person
            {
                PersonId = person.PersonId,
                Name = person.Name,
                UserData = person.UserData,
                PersistedFaceIds = person.PersistedFaceIds.ToList()
            };
        }
    }
}
