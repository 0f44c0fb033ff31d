/*
 * Marks an IUploader as uploading for the lifetime of a using block: the constructor sets
 * IsUploading and Dispose clears it.
 */
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;

namespace Quavilix.Sorbet.ViewModel
{
    public class IsUploadingWrapper : IDisposable
    {
        #region fields
        private readonly IUploader _uploader;
        #endregion

        #region constructors
        public IsUploadingWrapper(IUploader uploader)
        {
            _uploader = uploader;

            if (uploader != null) uploader.IsUploading = true;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            // IsUploading is set to false instead of being restored to its earlier value. With a
            // null uploader, nothing happens.
            if (_uploader != null) _uploader.IsUploading = false;
        }
        #endregion
    }
}
