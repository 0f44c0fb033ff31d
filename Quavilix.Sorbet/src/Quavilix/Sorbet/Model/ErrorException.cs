using System;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Carries an Error returned by the server, so the view models can show its message and
    /// description.
    /// </summary>
    public class ErrorException : Exception
    {
        public ErrorException(Error error) : base(error.Message)
        {
            Error = error;
        }

        public Error Error { get; }
    }
}
