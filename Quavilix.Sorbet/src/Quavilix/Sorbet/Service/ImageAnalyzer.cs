using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// One camera image sent to the face service (through FaceServiceHelper's client): the faces
    /// it shows, the persons they belong to, and the registration of its face to a person.
    /// </summary>
    public class ImageAnalyzer
    {
        private readonly byte[] _image;

        public ImageAnalyzer(byte[] image)
        {
            _image = image ?? throw new ArgumentNullException(nameof(image));
        }

        /// <summary>
        /// Only person groups whose user data equals this are searched when identifying.
        /// </summary>
        public static string PeopleGroupsUserDataFilter { get; set; }

        /// <summary>
        /// Empty until DetectFacesAsync has run.
        /// </summary>
        public IEnumerable<DetectedFace> DetectedFaces { get; private set; } = new List<DetectedFace>();

        /// <summary>
        /// Empty until IdentifyFacesAsync has run.
        /// </summary>
        public IEnumerable<IdentifiedPerson> IdentifiedPersons { get; private set; } = new List<IdentifiedPerson>();

        /// <summary>
        /// Face attributes and landmarks are asked for by the two flags; the face client used here
        /// returns neither, and nothing reads them.
        /// </summary>
        public async Task DetectFacesAsync(bool detectFaceAttributes = false, bool detectFaceLandmarks = false)
        {
            using (var image = new MemoryStream(_image))
            {
                DetectedFaces = (await FaceServiceHelper.Client.Face.DetectWithStreamAsync(image)).ToList();
            }
        }

        /// <summary>
        /// Looks the detected faces up in each person group of PeopleGroupsUserDataFilter and keeps
        /// the best candidate of each face. A group that has never been trained knows no one.
        /// </summary>
        public async Task IdentifyFacesAsync()
        {
            var identifiedPersons = new List<IdentifiedPerson>();
            var faceIds = DetectedFaces.Where(f => f.FaceId.HasValue).Select(f => f.FaceId.Value).ToList();

            if (faceIds.Count > 0)
            {
                var client = FaceServiceHelper.Client;
                var groups = (await client.PersonGroup.ListAsync()).Where(g => g.UserData == PeopleGroupsUserDataFilter).ToList();

                foreach (var group in groups)
                {
                    IList<IdentifyResult> results;
                    try
                    {
                        results = await client.Face.IdentifyAsync(faceIds, group.PersonGroupId);
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }

                    var personIds = results
                        .Select(r => r.Candidates.OrderByDescending(c => c.Confidence).FirstOrDefault())
                        .Where(c => c != null)
                        .Select(c => c.PersonId)
                        .ToList();

                    if (personIds.Count > 0)
                    {
                        var persons = await client.PersonGroupPerson.ListAsync(group.PersonGroupId);
                        identifiedPersons.AddRange(personIds
                            .Distinct()
                            .Select(id => persons.FirstOrDefault(p => p.PersonId == id))
                            .Where(p => p != null)
                            .Select(p => new IdentifiedPerson { Person = p }));
                    }
                }
            }

            IdentifiedPersons = identifiedPersons;
        }

        /// <summary>
        /// Adds the face this image shows to the person.
        /// </summary>
        public async Task RegisterFaceAsync(string personGroupId, Guid personId)
        {
            using (var image = new MemoryStream(_image))
            {
                await FaceServiceHelper.Client.PersonGroupPerson.AddFaceFromStreamAsync(personGroupId, personId, image);
            }
        }
    }
}
