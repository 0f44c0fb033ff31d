/*
 * Supplies barcode scans from a Zebra device's built-in scanner through EMDK, or from the camera
 * through ZXing, depending on UseNativeScanner. OnCreate requests the EMDK manager. OnOpened
 * stores it, acquires the barcode manager and builds the scanner, and InitScanner turns
 * UseNativeScanner on once a device is found. Hardware-trigger reads arrive in Scanner_Data and
 * are passed to ProcessScan on the main thread, while Scanner_Status re-arms a read each time the
 * scanner goes idle. OnPause, OnResume, OnDestroy, OnClosed and the connection handler share
 * _scanner and _barcodeManager, tearing them down or rebuilding them so listeners are detached
 * before they are attached again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Symbol.XamarinEMDK;
using Symbol.XamarinEMDK.Barcode;
using Xamarin.Forms;
using ZXing.Mobile;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class ZebraEMDKScannerService : Java.Lang.Object, IScannerService, EMDKManager.IEMDKListener
    {
        public event Action UseNativeScannerChanged;

        private readonly IAnalyticsService _analyticsService;

        public ScanEventHandler ScanEventHandler { get; set; }

        private EMDKManager _emdkManager;
        private BarcodeManager _barcodeManager;
        private Scanner _scanner;
        private bool _useNativeScanner;
        /// <summary>
        /// This is the task source handed out by the native Scan path; each new native scan
        /// completes the previous one with null before replacing it.
        /// </summary>
        private TaskCompletionSource<ScanResult> _scanResult;

        public ZebraEMDKScannerService(IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;
        }

        public void AttachScanEventHandler(ScanEventHandler scanEventHandler)
        {
            // Attaching a plain handler clears ScanCommander, but a commander attached earlier
            // stays subscribed until it is detached.
            ScanCommander = null;

            // Removing before adding means a handler attached twice is still invoked once per
            // event; removing a handler that is not subscribed has no effect.
            ScanEventHandler -= scanEventHandler;
            ScanEventHandler += scanEventHandler;
        }

        public void DetachScanEventHandler(ScanEventHandler scanEventHandler)
        {
            ScanEventHandler -= scanEventHandler;
        }

        public void AttachScanEventHandler(IScanCommander scanCommander)
        {
            ScanCommander = scanCommander;

            // This uses the same remove-then-add pattern, keyed on the commander's ExecuteScan
            // delegate, which compares equal for the same commander instance.
            ScanEventHandler -= scanCommander.ExecuteScan;
            ScanEventHandler += scanCommander.ExecuteScan;
        }

        public void DetachScanEventHandler(IScanCommander scanCommander)
        {
            ScanEventHandler -= scanCommander.ExecuteScan;
        }


        public void Enable()
        {
            try
            {
                // If no scanner has been created yet, the resulting exception is caught and only
                // logged, so Enable never throws.
                _scanner.Enable();
            }
            catch (ScannerException e)
            {
                _analyticsService.TagException(e, nameof(Enable));
            }
            catch (Exception e)
            {
                _analyticsService.TagException(e, nameof(Enable));
            }	
        }

        public void Disable()
        {
            try
            {
                _scanner.Disable();
            }
            catch (ScannerException e)
            {
                _analyticsService.TagException(e, nameof(Disable));
            }
            catch (Exception e)
            {
                _analyticsService.TagException(e, nameof(Disable));
            }
        }

        /// <summary>
        /// This is the full teardown: the scanner first, then the connection listener, then the
        /// whole EMDK manager. After it, OnResume does nothing until OnCreate obtains a new manager
        /// through OnOpened.
        /// </summary>
        public void OnDestroy()
        {
            // De-Initialize scanner
            DeInitScanner();

            // Remove connection listener
            if (_barcodeManager != null)
            {
                _barcodeManager.Connection -= barcodeManager_Connection;
                _barcodeManager = null;
            }

            // Release all the resources
            if (_emdkManager != null)
            {
                _emdkManager.Release();
                _emdkManager = null;
            }
        }

        public void OnPause()
        {
            // De-Initialize scanner
            DeInitScanner();

            if (_barcodeManager != null)
            {
                _barcodeManager.Connection -= barcodeManager_Connection;
                _barcodeManager = null;
            }

            // Release all the resources
            if (_emdkManager != null)
            {
                // Only the barcode feature is released and _emdkManager is kept, so OnResume can
                // ask the same manager for a barcode manager again.
                _emdkManager.Release(EMDKManager.FEATURE_TYPE.Barcode);
            }
        }

        public void OnResume()
        {
            // Acquire the barcode manager resources
            if (_emdkManager != null)
            {
                try
                {
                    _barcodeManager = (BarcodeManager)_emdkManager.GetInstance(EMDKManager.FEATURE_TYPE.Barcode);

                    // Add connection listener
                    if (_barcodeManager != null)
                    {
                        _barcodeManager.Connection += barcodeManager_Connection;
                        // DeInitScanner runs first so any scanner left from before has its
                        // listeners detached; InitScanner does nothing while _scanner is non-null.
                        DeInitScanner();
                        InitScanner();
                        SetTrigger();
                        SetDecoders();
                    }
                }
                catch (Exception e)
                {
                    _analyticsService.TagException(e, nameof(OnResume));
                }
            }
        }

        public async Task<ScanResult> Scan()
        {
            // The built-in scanner is used once InitScanner has found a device; otherwise the
            // camera scan runs.
            if (UseNativeScanner)
                return await PerformNativeScan();

            return await PerformAndroidScan();
        }

        private Task<ScanResult> PerformNativeScan()
        {
            // This stays false unless Read was reached without throwing, and it decides below
            // whether the returned task completes at once.
            var readStarted = false;

            try
            {
                // The scanner is created on demand when EMDK is open but no device has been set up
                // yet, for example after a disconnect.
                if (_scanner == null)
                {
                    InitScanner();
                    SetTrigger();
                    SetDecoders();
                }

                if (_scanner != null)
                {
                    // Submit a new read.
                    try
                    {
                        // Cancel the pending read.
                        if (_scanner.IsReadPending)
                        {
                            _scanner.CancelRead();
                        }
                    }
                    catch (ScannerException e)
                    {
                        _analyticsService.TagException(e, nameof(PerformNativeScan));
                    }
                    catch (Exception e)
                    {
                        _analyticsService.TagException(e, nameof(PerformNativeScan));
                    }

                    SetSoftTrigger();

                    try
                    {
                        // If the cancel has not taken effect yet, no second Read is issued, but
                        // readStarted is still set.
                        if (!_scanner.IsReadPending)
                        {
                            _scanner.Read();
                        }

                        readStarted = true;
                    }
                    catch (ScannerException e)
                    {
                        _analyticsService.TagException(e, nameof(PerformNativeScan));
                    }
                    catch (Exception e)
                    {
                        _analyticsService.TagException(e, nameof(PerformNativeScan));
                    }
                }
            }
            catch (ScannerException e)
            {
                _analyticsService.TagException(e, nameof(PerformNativeScan));
            }
            catch (Exception e)
            {
                _analyticsService.TagException(e, nameof(PerformNativeScan));
            }

            // Anyone still awaiting an earlier native scan gets null before its source is
            // replaced, so that task does not stay pending here.
            _scanResult?.TrySetResult(null);
            _scanResult = new TaskCompletionSource<ScanResult>();
            // If no read started, the new task completes with null at once and the caller does not
            // wait.
            if (!readStarted)
                _scanResult.TrySetResult(null);
            return _scanResult.Task;
        }

        private async Task<ScanResult> PerformAndroidScan()
        {
            try
            {
                var scanner = new MobileBarcodeScanner();

                // A null ZXing result gives null, and any exception is logged and also gives null,
                // so callers only need a null check.
                var scanResult = await scanner.Scan();

                if (scanResult != null)
                {
                    var barcode = scanResult.Text;

                    // Only the scan goes to analytics, not the decoded text, which may hold a logon.
                    _analyticsService.TagEvent(GetType().Name);

                    return new ScanResult(barcode);
                }

                return null;
            }
            catch (Exception e)
            {
                _analyticsService.TagException(e, nameof(PerformAndroidScan));

                return null;
            }
        }

        public void TriggerScanner(TriggerOrigin triggerOrigin)
        {
            //Do nothing
        }

        /// <summary>
        /// Nothing shown sets this back to false; InitScanner sets it true whenever it creates a
        /// scanner.
        /// </summary>
        public bool UseNativeScanner
        {
            get
            {
                return _useNativeScanner;
            }

            set
            {
                // The event fires only on a real change, so repeated InitScanner calls after
                // reconnects raise it at most once.
                if (_useNativeScanner != value)
                {
                    _useNativeScanner = value;
                    UseNativeScannerChanged?.Invoke();
                }
            }
        }

        public IScanCommander ScanCommander { get; set; }


        public void OnCreate()
        {
            // The manager itself is delivered to OnOpened through this listener. The returned
            // status only says whether the request was accepted, and a failure is logged as a
            // warning.
            var results = EMDKManager.GetEMDKManager(Android.App.Application.Context, this);

            if (results.StatusCode != EMDKResults.STATUS_CODE.Success)
            {
                _analyticsService.TagWarning(new Exception("EMDKManager Request Failed"), nameof(OnCreate));
            }
        }

        public void OnClosed()
        {
            // Release all the resources
            if (_emdkManager != null)
            {
                // Remove connection listener
                if (_barcodeManager != null)
                {
                    _barcodeManager.Connection -= barcodeManager_Connection;

                    _barcodeManager = null;
                }

                _emdkManager.Release();
                _emdkManager = null;
            }

            // This is always logged, even when no manager was held.
            _analyticsService.TagWarning(new Exception("Status: EMDK closed unexpectedly! Please close and restart the application."), nameof(OnClosed));
        }

        public void OnOpened(EMDKManager emdkManagerInstance)
        {
            // The manager is stored before GetInstance, so OnPause and OnDestroy can release it
            // even if acquiring the barcode manager throws.
            _emdkManager = emdkManagerInstance;

            try
            {
                // Acquire the barcode manager resources
                _barcodeManager = (BarcodeManager)_emdkManager.GetInstance(EMDKManager.FEATURE_TYPE.Barcode);

                // Add connection listener
                if (_barcodeManager != null)
                {
                    _barcodeManager.Connection += barcodeManager_Connection;

                    // This uses the same reset-then-rebuild order as OnResume, so reopening never
                    // stacks a second pair of Data and Status handlers.
                    DeInitScanner();
                    InitScanner();
                    SetTrigger();
                    SetDecoders();
                }
            }
            catch (Exception e)
            {
                _analyticsService.TagException(e, nameof(OnOpened));
            }
        }

        private void InitScanner()
        {
            if (_scanner == null)
            {
                if (_barcodeManager != null)
                {
                    // The default device is requested; a null result is logged as a warning
                    // instead of throwing.
                    _scanner = _barcodeManager.GetDevice(BarcodeManager.DeviceIdentifier.Default);

                    if (_scanner != null)
                    {
                        // Attach Data and Status listeners
                        _scanner.Data += Scanner_Data;
                        _scanner.Status += Scanner_Status;

                        // Enable the scanner
                        try
                        {
                            // A failure to enable is logged, but configuration continues and the
                            // scanner is still treated as available.
                            _scanner.Enable();
                        }
                        catch (ScannerException e)
                        {
                            _analyticsService.TagException(e, nameof(InitScanner));
                        }
                        catch (Exception e)
                        {
                            _analyticsService.TagException(e, nameof(InitScanner));
                        }

                        //Configure the scanner's settings
                        SetDecoders();

                        UseNativeScanner = true;
                    }
                    else
                    {
                        _analyticsService.TagWarning(new Exception("Status: Failed to initialize the scanner device."), nameof(InitScanner));
                    }
                }
                else
                {
                    _analyticsService.TagWarning(new Exception("Status: Failed to get device from barcode manager."), nameof(InitScanner));

                    // With no barcode manager, EMDK is requested again; any new manager arrives
                    // later through OnOpened, not within this call.
                    OnCreate();
                }
            }
        }

        /// <summary>
        /// The read is cancelled and the scanner disabled before its listeners are detached and it
        /// is released. Each failure is only logged, so the later steps and the reset to null still
        /// run.
        /// </summary>
        private void DeInitScanner()
        {
            if (_scanner != null)
            {
                try
                {
                    // Release the scanner
                    _scanner.CancelRead();
                    _scanner.Disable();
                }
                catch (ScannerException e)
                {
                    _analyticsService.TagException(e, nameof(DeInitScanner));
                }
                catch (Exception e)
                {
                    _analyticsService.TagException(e, nameof(DeInitScanner));
                }

                _scanner.Data -= Scanner_Data;
                _scanner.Status -= Scanner_Status;

                try
                {
                    _scanner.Release();
                }
                catch (ScannerException e)
                {
                    _analyticsService.TagException(e, nameof(DeInitScanner));
                }
                catch (Exception e)
                {
                    _analyticsService.TagException(e, nameof(DeInitScanner));
                }

                _scanner = null;
            }
        }

        private void barcodeManager_Connection(object sender,
            BarcodeManager.ScannerConnectionEventArgs e)
        {
            var status = e.P1;

            // Connected rebuilds the scanner only if none exists; Disconnected drops it so the
            // next Connected or native Scan creates a fresh one.
            if (status == BarcodeManager.ConnectionState.Connected)
            {
                InitScanner();
                SetTrigger();
                SetDecoders();
            }

            if (status == BarcodeManager.ConnectionState.Disconnected)
            {
                DeInitScanner();
            }
        }

        /// <summary>
        /// Handles the Data event of the Scanner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Scanner.DataEventArgs"/> instance containing the event data.</param>
        private void Scanner_Data(object sender, Scanner.DataEventArgs e)
        {
            var scanDataCollection = e.P0;
            if (scanDataCollection != null && scanDataCollection.Result == ScannerResults.Success)
            {
                // Only the first decoded item is used; a successful result with no items is
                // ignored.
                var decodedData = scanDataCollection.GetScanData().FirstOrDefault();
                if (decodedData != null)
                {
                    var barcode = decodedData.Data;

                    // ProcessScan is queued on the Xamarin.Forms main thread rather than run on
                    // the thread that raised the Data event.
                    Device.BeginInvokeOnMainThread(() => this.ProcessScan(barcode));
                }
            }
        }

        /// <summary>
        /// Handles the Status event of the Scanner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Scanner.StatusEventArgs"/> instance containing the event data.</param>
        private void Scanner_Status(object sender, Scanner.StatusEventArgs e)
        {
            var state = e.P0.State;

            // On Idle the trigger is set back to Hard, which undoes the SoftOnce set by a native
            // Scan, and a new read is armed so the hardware trigger keeps working.
            if (state == StatusData.ScannerStates.Idle)
            {
                try
                {
                    try
                    {
                        // This pauses the thread that raised the status event for 100 ms before
                        // re-arming.
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.StackTrace);
                    }

                    SetTrigger();

                    // A read is issued only on an enabled scanner with none already pending, so
                    // two reads are never outstanding from this handler.
                    if (_scanner != null && _scanner.IsEnabled && !_scanner.IsReadPending)
                        _scanner.Read();
                }
                catch (ScannerException e1)
                {
                    _analyticsService.TagException(e1, nameof(Scanner_Status));
                }
                catch (NullReferenceException e1)
                {
                    _analyticsService.TagException(e1, nameof(Scanner_Status));
                }
                catch (Exception e1)
                {
                    _analyticsService.TagException(e1, nameof(Scanner_Status));
                }
            }
        }

        private void SetTrigger()
        {
            //Boolean for the type of trigger by which to trigger the scanner - set to HARD trigger by default
            if (_scanner != null)
                _scanner.TriggerType = Scanner.TriggerTypes.Hard;
        }

        private void SetSoftTrigger()
        {
            // SoftOnce is set just before PerformNativeScan calls Read; the Idle handler restores
            // Hard afterwards.
            if (_scanner != null)
                _scanner.TriggerType = Scanner.TriggerTypes.SoftOnce;
        }

        private void SetDecoders()
        {
            // The scanner may be created here, so SetDecoders also works as a lazy initializer.
            if (_scanner == null)
            {
                InitScanner();
            }

            if (_scanner != null)
            {
                try
                {
                    // If the read is pending, cancel it as not to hold up setting the configuration
                    if (_scanner.IsReadPending)
                    {
                        _scanner.CancelRead();
                    }

                    //Get the current config
                    var config = _scanner.GetConfig();
                    config.ReaderParams.ReaderSpecific.ImagerSpecific.BeamTimer = 6000;

                    config.DecoderParams.CodaBar.NotisEditing = true;

                    // Enable I2o0f5
                    config.DecoderParams.I2of5.Enabled = true;

                    // Set the min/max lengths
                    config.DecoderParams.I2of5.Length1 = 10;
                    config.DecoderParams.I2of5.Length2 = 16;

                    //Set the new config
                    _scanner.SetConfig(config);
                }
                catch (ScannerException e)
                {
                    _analyticsService.TagException(e, nameof(SetDecoders));
                }
                catch (Exception e)
                {
                    _analyticsService.TagException(e, nameof(SetDecoders));
                }
            }
        }
    }
}
