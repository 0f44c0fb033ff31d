/*
 * Declares comparing two images given as strings, completing with a double.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IFacialRecognitionService
    {
        Task<double> Verify(string image1, string image2);
    }
}
