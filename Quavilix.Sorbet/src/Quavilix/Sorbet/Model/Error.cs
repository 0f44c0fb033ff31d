/*
 * Plain carrier for an error's numeric code, short message and longer description.
 */
namespace Quavilix.Sorbet.Model
{
    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
    }
}
