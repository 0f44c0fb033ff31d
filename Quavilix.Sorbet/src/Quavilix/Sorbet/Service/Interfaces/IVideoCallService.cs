/*
 * Starts a video call to a named person and awaits a VideoCallResult.
 */
using System.Threading.Tasks;
using Quavilix.Sorbet.View.Controls;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IVideoCallService
    {
        Task<VideoCallResult> Call(string name);
    }
}
