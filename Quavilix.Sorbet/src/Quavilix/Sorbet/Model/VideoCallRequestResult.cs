/*
 * Outcome of a video call request: a success flag plus error messages.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    public class VideoCallRequestResult
    {
        public bool Success { get; set; }
        public List<string> Errors { get; set; }
    }
}
