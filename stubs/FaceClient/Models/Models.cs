// Stands in for Microsoft.Azure.CognitiveServices.Vision.Face.Models: the person groups,
// persons, detected faces and identification results of the Azure Face client.
using System;
using System.Collections.Generic;

namespace Microsoft.Azure.CognitiveServices.Vision.Face.Models
{
    public class PersonGroup
    {
        public string PersonGroupId { get; set; }
        public string Name { get; set; }
        public string UserData { get; set; }
    }

    public class Person
    {
        public Guid PersonId { get; set; }
        public string Name { get; set; }
        public string UserData { get; set; }
        /// <summary>
        /// Empty list here; the Azure Face model leaves it null.
        /// </summary>
        public IList<Guid> PersistedFaceIds { get; set; } = new List<Guid>();
    }

    public class PersistedFace
    {
        public Guid PersistedFaceId { get; set; }
    }

    public class DetectedFace
    {
        public Guid? FaceId { get; set; }
    }

    public class IdentifyResult
    {
        public Guid FaceId { get; set; }
        /// <summary>
        /// Empty list here; the Azure Face model leaves it null.
        /// </summary>
        public IList<IdentifyCandidate> Candidates { get; set; } = new List<IdentifyCandidate>();
    }

    public class IdentifyCandidate
    {
        public Guid PersonId { get; set; }
        public double Confidence { get; set; }
    }

    public class VerifyResult
    {
        public bool IsIdentical { get; set; }
        public double Confidence { get; set; }
    }
}
