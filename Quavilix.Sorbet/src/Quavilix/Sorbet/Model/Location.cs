using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Shared by several parent types, so a parent is identified by ParentId and ParentType
    /// together.
    /// </summary>
    public class Location
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// ParentId + ParentType represent a composite key against the relevant parent table.
        ///
        /// Not possible to link this property explicitly with a table such as Shifts, Tasks and Job due to Location being used
        /// across these entities.
        /// </summary>
        public int ParentId { get; set; }

        public LocationParentType ParentType { get; set; }

        public string XmlId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Address and Coordinate are [Ignore] and stored in their own tables.
        /// </summary>
        [Ignore]
        public Address Address { get; set; }

        [Ignore]
        public Coordinate Coordinate { get; set; }

        public string TelephoneNumber { get; set; }
        public int StepOrder { get; set; }

        public int LocationSin { get; set; }
    }
}
