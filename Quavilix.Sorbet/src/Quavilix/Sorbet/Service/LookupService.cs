/*
 * Resolves configuration values by name from key/value pairs loaded through the model service for
 * the configured lookup id. The dictionary is built on first use and cached until Reset clears it,
 * and the next read then reloads it. Get<T> maps the calling member's name to a key and converts
 * the stored string to Guid or string.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Quavilix.Sorbet.Service
{
    public class LookupService : ILookupService, IResettable
    {
        #region Public Constructors
        public LookupService(IModelService modelService, IConfigurationService configurationService)
        {
            _modelService = modelService;
            _configurationService = configurationService;
        }
        #endregion

        #region Private Fields
        private readonly IModelService _modelService;
        private readonly IConfigurationService _configurationService;

        private Dictionary<string, string> _lookup;
        #endregion

        #region Private Properties
        private Dictionary<string, string> Lookup => _lookup ?? (_lookup = Populate(_configurationService.LookupXmlId));
        #endregion

        #region Private Methods
        /// <summary>
        /// If loading throws, which includes duplicate keys in ToDictionary, the empty dictionary
        /// is returned and cached. No reload happens before Reset.
        /// </summary>
        private Dictionary<string, string> Populate(Guid lookupXmlId)
        {
            var results = new Dictionary<string, string>();

            try
            {
                results = _modelService.GetValuePairs(lookupXmlId, null).ToDictionary(vp => vp.Key, vp => vp.Value);
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return results;
        }

        /// <summary>
        /// With CallerMemberName, a property named Title calling Get&lt;string&gt;() uses "Title".
        /// If a public static field TitleKey exists, that field's value becomes the key instead.
        /// Missing or empty entries, types other than Guid or string, and unparsable Guids all give
        /// default(T).
        /// </summary>
        private T Get<T>([CallerMemberName] string key = null)
        {
            object result = default(T);

            try
            {
                var field = typeof(LookupService).GetField($"{key}Key");
                if (field != null)
                {
                    key = field.GetValue(null).ToString();
                }

                if (Lookup.TryGetValue(key, out string stringResult) && !string.IsNullOrEmpty(stringResult))
                {
                    if (typeof(T) == typeof(Guid))
                    {
                        result = Guid.Parse(stringResult);
                    }
                    else if (typeof(T) == typeof(string))
                    {
                        result = stringResult;
                    }
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return (T)result;
        }
        #endregion

        #region Public Methods
        public void Reset()
        {
            _lookup = null;
        }
        #endregion
    }
}
