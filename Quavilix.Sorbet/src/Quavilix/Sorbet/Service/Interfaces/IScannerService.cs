/*
 * Declares a scanner contract with an awaitable Scan that returns a ScanResult and a trigger call
 * tagged with its origin. It also has lifecycle hooks for create, pause, resume and destroy,
 * enable and disable calls, and a UseNativeScanner flag with a change event.
 */
using System;
using System.Threading.Tasks;
using ViewModelInterfacesCommanders = Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using ModelService = Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IScannerService
	{
		Task<ModelService.ScanResult> Scan();

		void TriggerScanner(TriggerOrigin triggerOrigin);

		void AttachScanEventHandler(ScanEventHandler scanEventHandler);
		void DetachScanEventHandler(ScanEventHandler scanEventHandler);

		bool UseNativeScanner { get; set; }
		event Action UseNativeScannerChanged;

        void OnPause();
		void OnResume();

		void OnDestroy();

		void OnCreate();

		void Enable();
		void Disable();

        /// <summary>
        /// A handler can be attached either as a ScanEventHandler or as an IScanCommander; each
        /// attach and detach pair differs only by argument type.
        /// </summary>
        void AttachScanEventHandler(ViewModelInterfacesCommanders.IScanCommander scanCommander);
        void DetachScanEventHandler(ViewModelInterfacesCommanders.IScanCommander scanCommander);

        ScanEventHandler ScanEventHandler { get; set; }

        ViewModelInterfacesCommanders.IScanCommander ScanCommander { get; set; }
    }
}
