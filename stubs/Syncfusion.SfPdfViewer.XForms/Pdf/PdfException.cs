// Stand-in for Syncfusion's PdfException: a document that cannot be read as a PDF (damaged, or
// protected by a password).
using System;

namespace Syncfusion.Pdf
{
    public class PdfException : Exception
    {
        public PdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
