/*
 * Holds two constant MIME type strings, which the compiler copies into callers as literals.
 */
namespace Quavilix.Sorbet.Providers
{
    public class MimeTypes
    {

        public const string Logon = "com.quavilix.smarttask:log";
        public const string Checkpoint = "com.quavilix.smarttask:chk";
    }
}
