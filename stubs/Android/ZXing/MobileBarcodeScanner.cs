// Stands in for ZXing.Net.Mobile's MobileBarcodeScanner. The scanning screen and camera are a
// device; decoding is handed on to ZXing.Net. While Scan() waits, MobileBarcodeScanner.Active is
// the scanner on screen; host entries: Active.PresentImage(path) shows the camera an image file
// (true when a barcode in it was read, which ends the scan with it) and Active.Cancel() leaves
// the screen (the scan ends with null).
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        private TaskCompletionSource<Result> _scan;

        public static MobileBarcodeScanner Active { get; private set; }

        public static void Initialize(Android.App.Application app)
        {
        }

        public Task<Result> Scan()
        {
            Active?.Cancel();
            _scan = new TaskCompletionSource<Result>();
            Active = this;
            return _scan.Task;
        }

        public bool PresentImage(string path)
        {
            Result result;
            using (var image = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(path))
            {
                result = new BarcodeReader().Decode(image);
            }

            if (result == null)
            {
                return false;
            }

            End(result);
            return true;
        }

        public void Cancel()
        {
            End(null);
        }

        private void End(Result result)
        {
            if (Active == this)
            {
                Active = null;
            }

            _scan?.TrySetResult(result);
        }
    }
}
