// Stands in for Mono.Android's Java.Lang and Java.Lang.Reflect bindings: the Java base object and
// the reflection calls Quavilix.Sorbet.Shared.Droid makes on it (Class.GetDeclaredField, Field.SetBoolean), done with .NET
// reflection over the stand-in's own types.
using System.Reflection;

namespace Java.Lang
{
    public class Object
    {
        public Class Class => new Class(GetType());
    }

    public sealed class Class : Object
    {
        private readonly System.Type _type;

        internal Class(System.Type type)
        {
            _type = type;
        }

        /// <summary>Finds a field declared on this class itself, static or not, public or not.</summary>
        public Reflect.Field GetDeclaredField(string name)
        {
            var field = _type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static
                | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field == null)
            {
                throw new NoSuchFieldException(name);
            }

            return new Reflect.Field(field);
        }
    }

    public class NoSuchFieldException : System.Exception
    {
        public NoSuchFieldException(string name) : base(name)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Object
    {
        private readonly FieldInfo _field;

        internal Field(FieldInfo field)
        {
            _field = field;
        }

        /// <summary>Java checks access on private fields unless this is set.</summary>
        public bool Accessible { get; set; }

        public void SetBoolean(Object target, bool value)
        {
            if (!_field.IsPublic && !Accessible)
            {
                throw new System.FieldAccessException(_field.Name);
            }

            _field.SetValue(_field.IsStatic ? null : target, value);
        }
    }
}
