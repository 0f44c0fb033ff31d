/*
 * Adapts a managed Action to the Estimote BeaconManager service-ready callback, so that action
 * runs when the SDK reports its service ready.
 */
using System;
using EstimoteSdk.Service;

namespace Quavilix.Sorbet.Shared.Droid.Estimotes
{
    public class ServiceReadyCallbackImpl : Java.Lang.Object, BeaconManager.IServiceReadyCallback
    {
        private readonly Action callback;

        public ServiceReadyCallbackImpl(Action callback)
        {
            this.callback = callback;
        }

        public void OnServiceReady()
        {
            this.callback();
        }
    }
}
