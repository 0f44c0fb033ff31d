// Stands in for Mono.Android's Android.Net.Uri: an immutable URI reference (content://, http://...).
namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        /// <summary>The part before the first ':' ("content", "http"); null if none.</summary>
        public string Scheme
        {
            get
            {
                var colon = _text.IndexOf(':');
                return colon > 0 ? _text.Substring(0, colon) : null;
            }
        }

        /// <summary>The authority's host ("ext" in vnd.android.nfc://ext/path); null if none.</summary>
        internal string Host
        {
            get
            {
                var authority = Authority;
                if (authority == null)
                {
                    return null;
                }

                var colon = authority.IndexOf(':');
                // Any user info before '@' stays in the host here; Android's Uri drops it.
                return colon >= 0 ? authority.Substring(0, colon) : authority;
            }
        }

        /// <summary>The path after the authority, starting with '/'; null if none.</summary>
        internal string Path
        {
            get
            {
                var start = _text.IndexOf("://", System.StringComparison.Ordinal);
                if (start < 0)
                {
                    return null;
                }

                var slash = _text.IndexOf('/', start + 3);
                // Any query or fragment stays in this path and escapes are not decoded; Android's
                // path ends before '?' or '#' and is decoded.
                return slash >= 0 ? _text.Substring(slash) : null;
            }
        }

        private string Authority
        {
            get
            {
                var start = _text.IndexOf("://", System.StringComparison.Ordinal);
                if (start < 0)
                {
                    return null;
                }

                var slash = _text.IndexOf('/', start + 3);
                return slash >= 0 ? _text.Substring(start + 3, slash - start - 3) : _text.Substring(start + 3);
            }
        }

        public override string ToString()
        {
            return _text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }
    }
}
