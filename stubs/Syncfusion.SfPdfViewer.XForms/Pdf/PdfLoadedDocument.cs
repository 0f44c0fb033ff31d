// Stand-in for Syncfusion's PdfLoadedDocument: reads a PDF from a stream, handing the parsing on
// to PdfPig, and keeps the text of each page.
using System;
using System.Collections.Generic;
using System.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument
    {
        /// <summary>
        /// Reads the whole stream from its current position, then puts a seekable stream back
        /// there, so the same stream can be loaded again (SmartDocContentPage does so). Throws
        /// PdfException when the data is not a readable PDF.
        /// </summary>
        public PdfLoadedDocument(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var start = stream.CanSeek ? stream.Position : 0;
            byte[] data;
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                data = buffer.ToArray();
            }

            if (stream.CanSeek)
            {
                stream.Position = start;
            }

            try
            {
                using (var document = PdfDocument.Open(data))
                {
                    var pageTexts = new List<string>();
                    for (var pageNumber = 1; pageNumber <= document.NumberOfPages; pageNumber++)
                    {
                        pageTexts.Add(ContentOrderTextExtractor.GetText(document.GetPage(pageNumber)));
                    }

                    PageTexts = pageTexts;
                }
            }
            catch (Exception ex)
            {
                throw new PdfException("The document could not be read as a PDF: " + ex.Message, ex);
            }
        }

        internal IReadOnlyList<string> PageTexts { get; }
    }
}
