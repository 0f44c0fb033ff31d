/*
 * Holds captured points, lines as arrays of points, a signature name and a clear flag, all
 * settable, and builds a Model.XmlSignature from them.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface ISignatureCapturer
    {
        List<Model.Point> Points { get; set; }

        List<Model.Point[]> Lines { get; set; }

        string SignatureName { get; set; }

        bool IsClear { get; set; }

        Model.XmlSignature GetXmlSignature();
    }
}
