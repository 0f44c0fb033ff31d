// Stands in for Mono.Android's Android.Content.Res.Resources and Configuration. Resource ids are the
// int fields of the app's generated-style `Resource` classes (Resource.Drawable.Icon, ...); each
// names a file under Resources/<kind>[-qualifier]/ next to the program (Resources/drawable/Icon.png),
// as in an Android project. The configuration (night mode, smallest width) is host-settable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        private Resources()
        {
        }

        internal static Resources App { get; } = new Resources();

        public Configuration Configuration { get; } = new Configuration();

        public Stream OpenRawResource(int id)
        {
            return File.OpenRead(ResourceTable.FindFile(id));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public UiMode UiMode { get; set; } = UiMode.NightNo;

        /// <summary>Dp width of the screen's shorter side; 600 and up is a tablet.</summary>
        public int SmallestScreenWidthDp { get; set; } = 360;
    }

    [Flags]
    public enum UiMode
    {
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30
    }

    /// <summary>Maps resource ids to the kind and name they were declared under, and to files.</summary>
    internal static class ResourceTable
    {
        public static string FindFile(int id)
        {
            foreach (var entry in Entries().Where(e => e.Id == id))
            {
                var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
                if (!Directory.Exists(root))
                {
                    break;
                }

                var kind = entry.Kind.ToLowerInvariant();
                var file = Directory.GetDirectories(root)
                    .Where(d => Path.GetFileName(d).ToLowerInvariant() == kind || Path.GetFileName(d).ToLowerInvariant().StartsWith(kind + "-"))
                    .SelectMany(Directory.GetFiles)
                    .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), entry.Name, StringComparison.OrdinalIgnoreCase));
                if (file != null)
                {
                    return file;
                }
            }

            throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        /// <summary>The id of Resource.{kind}.{name}, as layouts name it (@+id/name); 0 if none.</summary>
        public static int FindId(string kind, string name)
        {
            return Entries().FirstOrDefault(e => string.Equals(e.Kind, kind, StringComparison.OrdinalIgnoreCase)
                && string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)).Id;
        }

        private static IEnumerable<Entry> Entries()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(t => t != null).ToArray();
                }

                foreach (var resource in types.Where(t => t.Name == "Resource" && !t.IsNested))
                {
                    foreach (var kind in resource.GetNestedTypes())
                    {
                        foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            yield return new Entry { Kind = kind.Name, Name = field.Name, Id = (int)field.GetValue(null) };
                        }
                    }
                }
            }
        }

        private struct Entry
        {
            public string Kind;
            public string Name;
            public int Id;
        }
    }
}
