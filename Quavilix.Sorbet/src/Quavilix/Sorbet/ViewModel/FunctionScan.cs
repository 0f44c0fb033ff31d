/*
 * Holds one string-returning expression tree as a settable property.
 */
using System;
using System.Linq.Expressions;

namespace Quavilix.Sorbet.ViewModel
{
    public class FunctionScan
    {
        public Expression<Func<string>> Expression { get; set; }
    }
}
