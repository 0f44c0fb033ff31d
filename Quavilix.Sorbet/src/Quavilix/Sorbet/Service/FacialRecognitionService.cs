using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Compares faces through the face service that FaceServiceHelper is set up for
    /// (LiveCamHelper.Init).
    /// </summary>
    public class FacialRecognitionService : IFacialRecognitionService
    {
        /// <summary>
        /// The images are Base64 strings, as the camera and gallery services give them. The result
        /// is the service's confidence (0 to 1) that the first face of each image is the same
        /// person's; 0 when either image shows no face.
        /// </summary>
        public async Task<double> Verify(string image1, string image2)
        {
            var faceId1 = await DetectFirstFace(image1);
            var faceId2 = await DetectFirstFace(image2);

            if (faceId1 == null || faceId2 == null)
            {
                return 0;
            }

            var result = await FaceServiceHelper.Client.Face.VerifyFaceToFaceAsync(faceId1.Value, faceId2.Value);
            return result.Confidence;
        }

        private static async Task<Guid?> DetectFirstFace(string imageAsBase64String)
        {
            using (var image = new MemoryStream(Convert.FromBase64String(imageAsBase64String)))
            {
                var faces = await FaceServiceHelper.Client.Face.DetectWithStreamAsync(image);
                return faces.Select(f => f.FaceId).FirstOrDefault(id => id.HasValue);
            }
        }
    }
}
