/*
 * A ShiftItemResponse subtype that declares no members of its own.
 */
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    public class SmartDocShiftItemResponse : ShiftItemResponse
    {
        
    }
}
