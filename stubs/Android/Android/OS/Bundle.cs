// Stands in for Mono.Android's Android.OS.Bundle: a map of named values carried by intents.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        /// <summary>The value stored under the key, of whatever type it was put as; null if none.</summary>
        public object Get(string key)
        {
            return _values.TryGetValue(key, out var value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            _values[key] = value;
        }

        internal void PutAll(Bundle other)
        {
            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>Marks the objects that intents can carry as extras.</summary>
    public interface IParcelable
    {
    }

    /// <summary>A window token (View.WindowToken).</summary>
    public interface IBinder
    {
    }

    internal sealed class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>How IntentFilter.AddDataPath matches a path.</summary>
    public enum Pattern
    {
        Literal = 0,
        Prefix = 1,
        SimpleGlob = 2
    }
}
