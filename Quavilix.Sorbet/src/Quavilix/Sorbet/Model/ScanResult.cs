namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A barcode read by a scanner. Success is true unless the scanner says otherwise.
    /// </summary>
    public class ScanResult
    {
        public ScanResult(string barcode)
        {
            Barcode = barcode;
            Success = true;
        }

        public string Barcode { get; private set; }

        public bool Success { get; set; }
    }
}
