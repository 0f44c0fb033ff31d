// Stands in for Mono.Android's Android.Database.ICursor: the rows a ContentResolver query returns.
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor
    {
        bool IsClosed { get; }

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        long GetLong(int columnIndex);

        void Close();
    }

    /// <summary>A cursor over rows held in memory.</summary>
    internal sealed class RowCursor : ICursor
    {
        private readonly string[] _columns;
        private readonly List<object[]> _rows;
        private int _position = -1;

        public RowCursor(string[] columns, List<object[]> rows)
        {
            _columns = columns;
            _rows = rows;
        }

        public bool IsClosed { get; private set; }

        public bool MoveToNext()
        {
            if (_position < _rows.Count)
            {
                _position++;
            }

            return _position < _rows.Count;
        }

        public int GetColumnIndex(string columnName)
        {
            return System.Array.IndexOf(_columns, columnName);
        }

        public long GetLong(int columnIndex)
        {
            return System.Convert.ToInt64(_rows[_position][columnIndex] ?? 0L);
        }

        public void Close()
        {
            // Closing only sets the flag here, and the rows can still be read afterwards; on
            // Android, reading a closed cursor throws.
            IsClosed = true;
        }
    }
}
