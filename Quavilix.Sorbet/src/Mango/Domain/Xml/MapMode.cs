/*
 * Map modes numbered implicitly: NotSet 0, Static 1, Dynamic 2.
 */
namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.SerializableAttribute()]
    public enum MapMode {
        NotSet,
        Static,
        Dynamic,
    }
}
