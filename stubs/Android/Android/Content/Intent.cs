// Stands in for Mono.Android's Android.Content.Intent and IntentFilter: plain data naming what to
// start or tell (action, target class, data, type, package, extras) and which intents a receiver
// or activity takes (action, then data scheme, authority and path as Android matches them).
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, System.Type type)
        {
            Component = new ComponentName(packageContext.PackageName, type.FullName);
            ComponentType = type;
        }

        public string Action { get; set; }

        public ComponentName Component { get; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>The extras put so far; null if none.</summary>
        public Bundle Extras => _extras;

        internal System.Type ComponentType { get; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Data = null;
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, long value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            return Put(name, value);
        }

        public Intent PutExtras(Bundle extras)
        {
            if (_extras == null)
            {
                _extras = new Bundle();
            }

            _extras.PutAll(extras);
            return this;
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return _extras?.Get(name) as Java.Lang.Object;
        }

        internal Intent Put(string name, object value)
        {
            if (_extras == null)
            {
                _extras = new Bundle();
            }

            _extras.Put(name, value);
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();
        private readonly List<string> _schemes = new List<string>();
        private readonly List<KeyValuePair<string, string>> _authorities = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, Pattern>> _paths = new List<KeyValuePair<string, Pattern>>();

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        public void AddDataScheme(string scheme)
        {
            _schemes.Add(scheme);
        }

        public void AddDataAuthority(string host, string port)
        {
            _authorities.Add(new KeyValuePair<string, string>(host, port));
        }

        public void AddDataPath(string path, Pattern type)
        {
            _paths.Add(new KeyValuePair<string, Pattern>(path, type));
        }

        /// <summary>A filter with no scheme takes only intents without data; otherwise the data's
        /// scheme, then host (if authorities were added), then path (if paths were added) must
        /// match.</summary>
        internal bool Matches(string action, Android.Net.Uri data)
        {
            if (!_actions.Contains(action))
            {
                return false;
            }

            // The intent's Type is never checked. On Android a filter without data types takes
            // only intents with no type, so an intent built with SetType("text/plain") would not
            // reach this filter there.
            if (_schemes.Count == 0)
            {
                return data == null;
            }

            if (data == null || !_schemes.Contains(data.Scheme))
            {
                return false;
            }

            // Only the host is compared, and it must be equal. The port given to AddDataAuthority
            // is ignored. Android also requires the URI's port to match when one was given, and
            // treats a host starting with "*" as a suffix match.
            if (_authorities.Count > 0 && !_authorities.Any(a => a.Key == data.Host))
            {
                return false;
            }

            return _paths.Count == 0 || _paths.Any(p => PathMatches(p.Key, p.Value, data.Path ?? string.Empty));
        }

        private static bool PathMatches(string pattern, Pattern type, string path)
        {
            switch (type)
            {
                case Pattern.Literal:
                    return path == pattern;
                case Pattern.Prefix:
                    return path.StartsWith(pattern, System.StringComparison.Ordinal);
                default:
                    var regex = System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\.", ".").Replace("\\*", "*");
                    return System.Text.RegularExpressions.Regex.IsMatch(path, "^" + regex + "$");
            }
        }
    }
}
