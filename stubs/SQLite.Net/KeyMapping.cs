// Part of the SQLite.Net stand-in: sqlite-net takes only its own PrimaryKey and AutoIncrement
// attributes, so the key marked with this library's attributes is handed to it as CreateFlags.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace SQLite.Net
{
    internal static class KeyMapping
    {
        private static readonly ConcurrentDictionary<Type, global::SQLite.CreateFlags> Flags =
            new ConcurrentDictionary<Type, global::SQLite.CreateFlags>();

        /// <summary>
        /// sqlite-net keeps one mapping per type for every connection; this makes it the keyed one
        /// before sqlite-net builds a plain one of its own.
        /// </summary>
        internal static void Map(global::SQLite.SQLiteConnection connection, Type type)
        {
            connection.GetMapping(type, FlagsFor(type));
        }

        internal static global::SQLite.CreateFlags FlagsFor(Type type)
        {
            return Flags.GetOrAdd(type, FindFlags);
        }

        /// <summary>
        /// sqlite-net can take a key given by flags only when it is named Id (as every model's is).
        /// </summary>
        private static global::SQLite.CreateFlags FindFlags(Type type)
        {
            var keys = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => Attribute.IsDefined(p, typeof(Attributes.PrimaryKeyAttribute)))
                .ToList();

            if (keys.Count == 0)
            {
                return global::SQLite.CreateFlags.None;
            }

            if (keys.Count > 1 || !string.Equals(keys[0].Name, "Id", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(type.FullName + ": only a primary key named Id is supported.");
            }

            return Attribute.IsDefined(keys[0], typeof(Attributes.AutoIncrementAttribute))
                ? global::SQLite.CreateFlags.ImplicitPK | global::SQLite.CreateFlags.AutoIncPK
                : global::SQLite.CreateFlags.ImplicitPK;
        }
    }
}
