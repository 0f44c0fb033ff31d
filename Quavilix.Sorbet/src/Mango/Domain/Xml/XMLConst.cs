/*
 * Holds the XML namespace URI that StripNamepsace removes from serialized text.
 */
namespace Mango.Domain.Xml {
    public class XMLConst {
        public const string Namespace = @"http://www.quavilix.co.uk/Tasking";
    }
}
