/*
 * Wrapper around a list of Term objects; the list stays null until it is assigned.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    public class ListOfTerms
    {
        public List<Term> Terms { get; set; }
    }
}
