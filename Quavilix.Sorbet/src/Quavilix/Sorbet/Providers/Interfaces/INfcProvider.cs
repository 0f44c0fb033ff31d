/*
 * Declares NFC availability, a parameterless change event and a settable NfcMode.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface INfcProvider
    {
        bool HasNfc { get; set; }

        event Action HasNfcChanged;

        NfcMode NfcMode { get; set; }
    }
}
