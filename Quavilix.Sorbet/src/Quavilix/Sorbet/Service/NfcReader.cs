/*
 * Declares a delegate for handlers that receive a single ScanResult.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service
{
    public delegate void ScanEventHandler(ScanResult scanResult);
}
