/*
 * Looks up display terms by key and prefers a variant for the device's OS. Populate fills a
 * case-insensitive dictionary once, and later calls do nothing until Reset clears it. Resolve
 * falls back to a default, and an image name becomes a placeholder when no match exists.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quavilix.Sorbet.Service
{
    public class TermResolver : IResolver
    {
        readonly IClientDevice _clientDevice;

        private Dictionary<string, Term> _terms;

        public TermResolver(IClientDevice clientDevice)
        {
            _clientDevice = clientDevice;
        }

        public void Populate(List<Term> terms)
        {
            if (!Populated)
            {
                // This handles duplicates even though it should really be a data issue. 
                // We take the first value in the list arbitrarily since there are known 
                // duplicates of some items.
                _terms = terms.GroupBy(term => term.Key, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

                Populated = true;
            }
        }

        public void Reset()
        {
            _terms = null;
            Populated = false;
        }

        /// <summary>
        /// Guards Populate; setting it true by hand while _terms is null leaves Resolve on
        /// defaults.
        /// </summary>
        public bool Populated { get; set; }

        public string Resolve(string input, string defaultValue)
        {
            if (_terms != null)
            {
                // For input "Title" the OS key is "Title." plus the OS name in upper case; the
                // comparer ignores case, so the upper-casing does not change which key matches.
                string osTerm = $"{input}.{_clientDevice.OS.ToString().ToUpper()}";
                if (_terms.ContainsKey(osTerm))
                {
                    return _terms[osTerm].Value;
                }
                else if (_terms.ContainsKey(input))
                {
                    return _terms[input].Value;
                }
                else
                {
                    return GetUnresolvedDefaultValue(defaultValue);
                }
            }

            // No terms
            return GetUnresolvedDefaultValue(defaultValue);
        }

        private string GetUnresolvedDefaultValue(string defaultValue)
        {
            // A populated but empty dictionary returns the default as given. With no dictionary or
            // a missing key, a default ending in .png in any case, such as "logo.Png", becomes
            // "unresolved.png", and any other default is returned unchanged.
            if (_terms != null && _terms.Count == 0)
            {
                return defaultValue;
            }
            else if (defaultValue.ToUpper().EndsWith(".PNG"))
            {
                return "unresolved.png";
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
