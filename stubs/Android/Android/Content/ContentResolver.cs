// Stands in for Mono.Android's Android.Content.ContentResolver: rows of content providers (e.g. the
// contacts data table) held in memory. The host hands rows in with Insert; Query selects them with
// a selection of "column = value" terms joined by AND, where value is '?' (the next argument), a
// quoted string or a number.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;

namespace Android.Content
{
    public sealed class ContentResolver : Java.Lang.Object
    {
        private readonly Dictionary<string, List<Dictionary<string, object>>> _tables =
            new Dictionary<string, List<Dictionary<string, object>>>();

        private ContentResolver()
        {
        }

        internal static ContentResolver App { get; } = new ContentResolver();

        /// <summary>Adds a row; an "_id" is given when the values carry none. Returns the row's URI.</summary>
        public Android.Net.Uri Insert(Android.Net.Uri uri, IDictionary<string, object> values)
        {
            lock (_tables)
            {
                var rows = Table(uri);
                var row = new Dictionary<string, object>(values);
                if (!row.ContainsKey("_id"))
                {
                    row["_id"] = rows.Count == 0 ? 1L : rows.Max(r => Convert.ToInt64(r["_id"])) + 1;
                }

                rows.Add(row);
                return Android.Net.Uri.Parse(uri + "/" + row["_id"]);
            }
        }

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            lock (_tables)
            {
                var terms = ParseSelection(selection, selectionArgs);
                IEnumerable<Dictionary<string, object>> rows = Table(uri)
                    .Where(row => terms.All(t => row.TryGetValue(t.Key, out var v) && Equals(Convert.ToString(v), t.Value)));
                if (!string.IsNullOrEmpty(sortOrder))
                {
                    // Only the first word of sortOrder counts, compared as ordinal strings and
                    // always ascending. "_id DESC" over ids 1, 2 and 10 gives 1, 10, 2, where
                    // SQLite would give 10, 2, 1.
                    var column = sortOrder.Split(' ')[0];
                    rows = rows.OrderBy(r => r.TryGetValue(column, out var v) ? Convert.ToString(v) : null, StringComparer.Ordinal);
                }

                var columns = projection ?? Table(uri).SelectMany(r => r.Keys).Distinct().ToArray();
                var result = rows.Select(r => columns.Select(c => r.TryGetValue(c, out var v) ? v : null).ToArray()).ToList();
                return new RowCursor(columns, result);
            }
        }

        private List<Dictionary<string, object>> Table(Android.Net.Uri uri)
        {
            var key = uri.ToString();
            if (!_tables.TryGetValue(key, out var rows))
            {
                rows = new List<Dictionary<string, object>>();
                _tables[key] = rows;
            }

            return rows;
        }

        private static List<KeyValuePair<string, string>> ParseSelection(string selection, string[] selectionArgs)
        {
            var terms = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrWhiteSpace(selection))
            {
                return terms;
            }

            var argument = 0;
            foreach (var term in System.Text.RegularExpressions.Regex.Split(selection, @"\s+AND\s+",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                var parts = term.Split(new[] { '=' }, 2);
                if (parts.Length != 2)
                {
                    // A term with no '=' at all, such as one using LIKE or IN, is rejected here.
                    // On Android the whole selection goes to the provider.
                    throw new ArgumentException("Unsupported selection: " + selection);
                }

                var value = parts[1].Trim();
                if (value == "?")
                {
                    value = selectionArgs[argument++];
                }
                else if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }

                terms.Add(new KeyValuePair<string, string>(parts[0].Trim(), value));
            }

            return terms;
        }
    }
}
