// Stands in for Zebra's Symbol.XamarinEMDK (EMDK for Xamarin): the EMDK service and its barcode
// scanner, a device. EMDKManager.Available (host-settable, default true) says whether the EMDK
// service is there; when it is, the listener is opened on the main thread. The scanner's events
// come, in order, on a thread of their own, as from the EMDK service. Host entry:
// Scanner.Current?.Decode(data) is the imager reading a barcode while a read is pending: the Data
// event carries it, then the scanner goes Idle.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Symbol.XamarinEMDK
{
    public sealed class EMDKManager : Java.Lang.Object
    {
        private Barcode.BarcodeManager _barcodeManager;

        private EMDKManager()
        {
        }

        public static bool Available { get; set; } = true;

        public static EMDKResults GetEMDKManager(Android.Content.Context context, IEMDKListener listener)
        {
            // Nothing in this stub calls OnClosed; the EMDK service calls it when it closes the
            // manager.
            if (!Available)
            {
                return new EMDKResults(EMDKResults.STATUS_CODE.Failure);
            }

            var manager = new EMDKManager();
            Android.OS.Looper.MainLooper.Post(() => listener.OnOpened(manager));
            return new EMDKResults(EMDKResults.STATUS_CODE.Success);
        }

        public Java.Lang.Object GetInstance(FEATURE_TYPE featureType)
        {
            return _barcodeManager ?? (_barcodeManager = new Barcode.BarcodeManager());
        }

        public void Release(FEATURE_TYPE featureType)
        {
            _barcodeManager?.Release();
            _barcodeManager = null;
        }

        public void Release()
        {
            Release(FEATURE_TYPE.Barcode);
        }

        public interface IEMDKListener
        {
            void OnOpened(EMDKManager emdkManager);

            void OnClosed();
        }

        public enum FEATURE_TYPE
        {
            Barcode
        }
    }

    public sealed class EMDKResults : Java.Lang.Object
    {
        internal EMDKResults(STATUS_CODE statusCode)
        {
            StatusCode = statusCode;
        }

        public STATUS_CODE StatusCode { get; }

        /// <summary>
        /// Only two codes here, while the library's STATUS_CODE has more kinds of failure.
        /// </summary>
        public enum STATUS_CODE
        {
            Success,
            Failure
        }
    }
}

namespace Symbol.XamarinEMDK.Barcode
{
    public sealed class BarcodeManager : Java.Lang.Object
    {
        private Scanner _scanner;

        internal BarcodeManager()
        {
        }

        // The built-in scanner is always connected, so this never fires.
#pragma warning disable CS0067
        public event EventHandler<ScannerConnectionEventArgs> Connection;
#pragma warning restore CS0067

        public Scanner GetDevice(DeviceIdentifier deviceIdentifier)
        {
            return _scanner ?? (_scanner = new Scanner());
        }

        internal void Release()
        {
            _scanner?.Release();
            _scanner = null;
        }

        public enum DeviceIdentifier
        {
            Default
        }

        public enum ConnectionState
        {
            Connected,
            Disconnected
        }

        public class ScannerConnectionEventArgs : EventArgs
        {
            public ScannerConnectionEventArgs(ConnectionState p1)
            {
                P1 = p1;
            }

            public ConnectionState P1 { get; }
        }
    }

    public sealed class Scanner : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private Task _events = Task.CompletedTask;
        private ScannerConfig _config = new ScannerConfig();
        private bool _released;

        internal Scanner()
        {
            Current = this;
        }

        /// <summary>The scanner the app holds, until it releases it.</summary>
        public static Scanner Current { get; private set; }

        public event EventHandler<DataEventArgs> Data;

        public event EventHandler<StatusEventArgs> Status;

        public bool IsEnabled { get; private set; }

        public bool IsReadPending { get; private set; }

        /// <summary>
        /// This is stored but never read: a pending Read waits for Decode whatever the trigger
        /// type, while on a device SoftOnce starts the imager at once without the hardware trigger.
        /// </summary>
        public TriggerTypes TriggerType { get; set; }

        public void Enable()
        {
            Check();
            IsEnabled = true;
            RaiseStatus(StatusData.ScannerStates.Idle);
        }

        public void Disable()
        {
            IsEnabled = false;
            IsReadPending = false;
            RaiseStatus(StatusData.ScannerStates.Disabled);
        }

        public void Read()
        {
            Check();
            if (!IsEnabled || IsReadPending)
            {
                throw new ScannerException(IsEnabled ? "A read is already pending" : "The scanner is not enabled");
            }

            IsReadPending = true;
            RaiseStatus(StatusData.ScannerStates.Waiting);
        }

        public void CancelRead()
        {
            IsReadPending = false;
        }

        public void Release()
        {
            IsEnabled = false;
            IsReadPending = false;
            _released = true;
            if (Current == this)
            {
                Current = null;
            }
        }

        public ScannerConfig GetConfig()
        {
            Check();
            return _config.Copy();
        }

        public void SetConfig(ScannerConfig config)
        {
            Check();
            _config = config.Copy();
        }

        /// <summary>The imager reads a barcode; false when no read is pending.</summary>
        public bool Decode(string data)
        {
            if (!IsEnabled || !IsReadPending)
            {
                return false;
            }

            IsReadPending = false;
            var collection = new ScanDataCollection(ScannerResults.Success, new List<ScanDataCollection.ScanData> { new ScanDataCollection.ScanData(data) });
            Raise(() => Data?.Invoke(this, new DataEventArgs(collection)));
            RaiseStatus(StatusData.ScannerStates.Idle);
            return true;
        }

        private void Check()
        {
            if (_released)
            {
                throw new ScannerException("The scanner has been released");
            }
        }

        private void RaiseStatus(StatusData.ScannerStates state)
        {
            var status = new StatusData(state);
            Raise(() => Status?.Invoke(this, new StatusEventArgs(status)));
        }

        private void Raise(Action action)
        {
            lock (_gate)
            {
                _events = _events.ContinueWith(_ => action(), TaskScheduler.Default);
            }
        }

        public class DataEventArgs : EventArgs
        {
            public DataEventArgs(ScanDataCollection p0)
            {
                P0 = p0;
            }

            public ScanDataCollection P0 { get; }
        }

        public class StatusEventArgs : EventArgs
        {
            public StatusEventArgs(StatusData p0)
            {
                P0 = p0;
            }

            public StatusData P0 { get; }
        }

        public enum TriggerTypes
        {
            Hard,
            SoftOnce
        }
    }

    public sealed class ScanDataCollection : Java.Lang.Object
    {
        private readonly IList<ScanData> _scanData;

        internal ScanDataCollection(ScannerResults result, IList<ScanData> scanData)
        {
            Result = result;
            _scanData = scanData;
        }

        public ScannerResults Result { get; }

        public IList<ScanData> GetScanData()
        {
            return _scanData;
        }

        public sealed class ScanData : Java.Lang.Object
        {
            internal ScanData(string data)
            {
                Data = data;
            }

            public string Data { get; }
        }
    }

    public enum ScannerResults
    {
        Success,
        Failure
    }

    public sealed class StatusData : Java.Lang.Object
    {
        internal StatusData(ScannerStates state)
        {
            State = state;
        }

        public ScannerStates State { get; }

        /// <summary>
        /// There are only three states here. The library also reports Scanning and Error, so in
        /// this stub a read goes from Waiting straight to Idle when Decode delivers the data.
        /// </summary>
        public enum ScannerStates
        {
            Disabled,
            Idle,
            Waiting
        }
    }

    public class ScannerException : Exception
    {
        public ScannerException(string message) : base(message)
        {
        }
    }

    /// <summary>The scanner settings Quavilix.Sorbet.Shared.Droid changes: imager beam time and two decoders.</summary>
    public sealed class ScannerConfig : Java.Lang.Object
    {
        public ReaderParameters ReaderParams { get; private set; } = new ReaderParameters();

        public DecoderParameters DecoderParams { get; private set; } = new DecoderParameters();

        internal ScannerConfig Copy()
        {
            return new ScannerConfig
            {
                ReaderParams = new ReaderParameters
                {
                    ReaderSpecific = new ReaderParameters.ReaderSpecificParameters
                    {
                        ImagerSpecific = new ReaderParameters.ImagerSpecificParameters { BeamTimer = ReaderParams.ReaderSpecific.ImagerSpecific.BeamTimer }
                    }
                },
                DecoderParams = new DecoderParameters
                {
                    CodaBar = new DecoderParameters.CodaBarParameters { NotisEditing = DecoderParams.CodaBar.NotisEditing },
                    I2of5 = new DecoderParameters.I2of5Parameters
                    {
                        Enabled = DecoderParams.I2of5.Enabled,
                        Length1 = DecoderParams.I2of5.Length1,
                        Length2 = DecoderParams.I2of5.Length2
                    }
                }
            };
        }

        public sealed class ReaderParameters
        {
            public ReaderSpecificParameters ReaderSpecific { get; internal set; } = new ReaderSpecificParameters();

            public sealed class ReaderSpecificParameters
            {
                public ImagerSpecificParameters ImagerSpecific { get; internal set; } = new ImagerSpecificParameters();
            }

            public sealed class ImagerSpecificParameters
            {
                /// <summary>
                /// Nothing here applies the beam time: a pending read waits for Decode however long
                /// it takes, whereas the device's imager stops after BeamTimer milliseconds without
                /// a decode.
                /// </summary>
                public int BeamTimer { get; set; } = 3000;
            }
        }

        public sealed class DecoderParameters
        {
            public CodaBarParameters CodaBar { get; internal set; } = new CodaBarParameters();

            public I2of5Parameters I2of5 { get; internal set; } = new I2of5Parameters();

            public sealed class CodaBarParameters
            {
                public bool NotisEditing { get; set; }
            }

            public sealed class I2of5Parameters
            {
                public bool Enabled { get; set; }

                public int Length1 { get; set; } = 14;

                public int Length2 { get; set; } = 10;
            }
        }
    }
}
