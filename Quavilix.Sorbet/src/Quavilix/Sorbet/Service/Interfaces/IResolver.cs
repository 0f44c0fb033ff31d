/*
 * Populate takes a list of Term objects, and Resolve takes an input string and a default string. A
 * settable Populated flag sits alongside a Reset call.
 */
using System.Collections.Generic;
using ModelService = Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IResolver
    {
        string Resolve(string input, string defaultValue);
        void Populate(List<ModelService.Term> terms);
        void Reset();

        bool Populated { get; set; }
    }
}
