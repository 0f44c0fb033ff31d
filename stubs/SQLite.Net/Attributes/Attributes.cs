// Stands in for the attributes of SQLite.Net-PCL (SQLite.Net.Attributes). sqlite-net honours
// IgnoreAttribute subclasses itself; the key attributes are handed on by KeyMapping.cs.
using System;

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    public class IgnoreAttribute : global::SQLite.IgnoreAttribute
    {
    }
}
