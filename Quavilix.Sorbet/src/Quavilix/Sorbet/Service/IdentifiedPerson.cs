using Microsoft.Azure.CognitiveServices.Vision.Face.Models;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// A person of a person group whom the face service recognised in an image.
    /// </summary>
    public class IdentifiedPerson
    {
        public Person Person { get; set; }
    }
}
