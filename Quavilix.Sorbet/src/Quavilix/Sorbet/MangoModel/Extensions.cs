/*
 * Decides whether a value is worth serializing. A false flag always wins; otherwise the value's
 * runtime type picks a test that treats empty, zero or minimum values as "leave out". Each branch
 * casts through object first because a generic T cannot be cast straight to a value type.
 */
using System;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    public static class Extensions
    {
        public static bool ShouldSerialize<T>(this T item, bool specified) 
        {
            if (!specified)
            {
                return false;
            }

            if (item is System.Collections.ICollection) 
            {
                return ShouldSerializeList(item as System.Collections.ICollection);
            }

            if (item is DateTime)
            {
                return ShouldSerializeDateTime((DateTime)(object) item);
            }
            
            if (item is short) 
            {
                return ShouldSerializeShort((short)(object) item);
            }

            if (item is int)
            {
                return ShouldSerializeInt((int)(object) item);
            }

            // A bool is its own answer, so false is left out.
            if (item is bool)
            {
                return (bool) (object) item;
            }

            if (item is Guid)
            {
                return (Guid) (object) item != Guid.Empty;
            }

            // A ValuePair needs both Key and Value non-empty; one blank side drops the pair.
            var vp = item as ValuePair;

            if (vp != null) 
            {
                return !string.IsNullOrEmpty(vp.Key) && !string.IsNullOrEmpty(vp.Value);
            }

            var str = item as string;

            if (str != null)
            {
                return str != string.Empty;
            }

            // Anything else reaches here, null included, and gives true unless it is a double. For
            // example, ShouldSerialize((object)null, true) is true, while ShouldSerialize(0.0,
            // true) is false.
            return !(item is double) || ShouldSerializeDouble((double) (object) item);
        }

        static bool ShouldSerializeList(System.Collections.ICollection list) 
        {
            return list != null && list.Count != 0;
        }

        static bool ShouldSerializeDateTime(DateTime dateTime) 
        {
            return dateTime != DateTime.MinValue;
        }

        static bool ShouldSerializeShort(short currentShort) 
        {
            return currentShort != 0;
        }

        static bool ShouldSerializeInt(int currentInt) 
        {
            return currentInt != 0;
        }

        static bool ShouldSerializeDouble(double currentDouble)
        {
            return currentDouble != 0.0;
        }
    }
}
