/*
 * Supplies GUIDs through IGuidProvider; both properties call Guid.NewGuid on every read, so
 * reading the same property twice never gives the same value.
 */
using System;
using Quavilix.Sorbet.Providers.Interfaces;

namespace Quavilix.Sorbet.Providers
{
    public class GuidProvider : IGuidProvider
    {
        public Guid CurrentGuid
        {
            get { return Guid.NewGuid(); }
        }

        //e.g. Location SignatureValue
        public Guid SignatureValueGuid
        {
            get { return Guid.NewGuid(); }
        }
    }
}
