// Stands in for Mono.Android's Android.App.AlarmManager: the alarms set are kept as plain data for
// the host to read (Alarms); setting an alarm for an equal PendingIntent replaces the earlier one,
// as on Android. Host entry: Fire(alarm) removes it and sends its PendingIntent.
using System.Collections.Generic;

namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        private readonly List<Alarm> _alarms = new List<Alarm>();

        private AlarmManager()
        {
        }

        internal static AlarmManager System { get; } = new AlarmManager();

        public IReadOnlyList<Alarm> Alarms
        {
            get
            {
                lock (_alarms)
                {
                    return _alarms.ToArray();
                }
            }
        }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (_alarms)
            {
                _alarms.RemoveAll(a => a.Operation == operation);
                _alarms.Add(new Alarm(type, triggerAtMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
            {
                _alarms.RemoveAll(a => a.Operation == operation);
            }
        }

        public void Fire(Alarm alarm)
        {
            lock (_alarms)
            {
                if (!_alarms.Remove(alarm))
                {
                    return;
                }
            }

            alarm.Operation.Send();
        }

        public sealed class Alarm
        {
            internal Alarm(AlarmType type, long triggerAtMillis, PendingIntent operation)
            {
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                Operation = operation;
            }

            public AlarmType Type { get; }

            /// <summary>On the SystemClock.ElapsedRealtime() clock for AlarmType.ElapsedRealtime.</summary>
            public long TriggerAtMillis { get; }

            public PendingIntent Operation { get; }
        }
    }

    public enum AlarmType
    {
        ElapsedRealtime = 3
    }
}
