using System;
using System.Linq.Expressions;

namespace Quavilix.Sorbet.ViewModel.Helpers
{
    public static class PropertyNameHelper
    {
        /// <summary>
        /// The name of the property that the expression reads, for example "CanEdit" for
        /// () => CanEdit.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}
