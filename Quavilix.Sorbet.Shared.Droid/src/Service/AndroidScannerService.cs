/*
 * Scans a barcode with the ZXing mobile scanner after asking for camera permission. It also keeps
 * a UseNativeScanner flag whose changes are announced through UseNativeScannerChanged. Scan turns
 * every outcome that yields no code into null, so callers need to check only for null.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using ZXing.Mobile;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidScannerService : IScannerService
    {
	    private readonly IAnalyticsService _analyticsService;
	    private readonly IExtendedPermissionRequester _permissionRequester;
	    private bool _useNativeScanner;

	    #region Public Members
		
	    public static Context CurrentContext { get; set; }

		public AndroidScannerService(IAnalyticsService analyticsService, IExtendedPermissionRequester permissionRequester)
	    {
		    _analyticsService = analyticsService;
		    _permissionRequester = permissionRequester;
		    // The field starts false, so this assignment passes the equality check and changes it.
		    // No handler can be attached yet, so the null-conditional invoke raises nothing.
		    UseNativeScanner = true;
		}

		public event Action UseNativeScannerChanged;

		public async Task<ScanResult> Scan()
	    {
		    try
		    {
			    var access = await _permissionRequester.RequestCameraPermission();

				// A denied permission and a null scan result both fall through to return null.
				// Only a non-null result produces a ScanResult carrying its text.
				if (access)
				{
					var scanner = new MobileBarcodeScanner();

					var result = await scanner.Scan();

					if (result != null)
					{
						return new ScanResult(result.Text);
					}
				}

				return null;
			}
			catch (Exception exception)
		    {
			    // Failures are reported to analytics under the tag "Scan" and swallowed, giving
			    // the same null as a scan with no result.
			    _analyticsService.TagException(exception, "Scan");
			    return null;
		    }
	    }

	    public void TriggerScanner(TriggerOrigin triggerOrigin)
	    {
		}

	    public void AttachScanEventHandler(ScanEventHandler scanEventHandler)
	    {
	    }

	    public void DetachScanEventHandler(ScanEventHandler scanEventHandler)
	    {
		}

	    public bool UseNativeScanner {
		    get => _useNativeScanner;
		    set
		    {
				// Setting the current value again is ignored, so the event fires only on a real
				// change.
				if(_useNativeScanner == value)
					return;

			    _useNativeScanner = value;
			    UseNativeScannerChanged?.Invoke();
			}
	    }

		public ScanEventHandler ScanEventHandler { get; set; }
		
		public IScanCommander ScanCommander { get; set; }

		#endregion

		public void OnDestroy()
		{
		}

		public void OnPause()
		{
		}

		public void OnResume()
		{
		}

		public void OnCreate()
		{
		}

		public void Enable()
		{
		}

		public void Disable()
		{
		}

		public void AttachScanEventHandler(IScanCommander scanCommander)
		{
		}

		public void DetachScanEventHandler(IScanCommander scanCommander)
		{
		}
	}
}
