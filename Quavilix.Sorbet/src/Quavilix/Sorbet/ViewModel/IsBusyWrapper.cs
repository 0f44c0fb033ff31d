/*
 * Marks an IBusyHandler as busy for the lifetime of a using block: the constructor sets IsBusy and
 * Dispose clears it.
 */
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;

namespace Quavilix.Sorbet.ViewModel
{
    public class IsBusyWrapper : IDisposable
    {
        #region fields
        private readonly IBusyHandler _busyHandler;
        #endregion

        #region constructors
        public IsBusyWrapper(IBusyHandler busyHandler)
        {
            _busyHandler = busyHandler;

            if (busyHandler != null) busyHandler.IsBusy = true;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            // IsBusy is set to false instead of being restored to its earlier value. With a null
            // handler, nothing happens.
            if (_busyHandler != null) _busyHandler.IsBusy = false;
        }
        #endregion
    }
}
