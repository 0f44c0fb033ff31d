/*
 * Decides whether a value counts as set, so ShouldSerialize methods can leave defaults out of the
 * XML. ShouldSerialize tests the runtime type in order and sends each kind to a private check or
 * an inline rule.
 */
using System;
using System.Collections;

namespace Mango.Domain.Xml
{
    public static class Helpers
    {
        public static bool ShouldSerialize<T>(T item)
        {
            // Collections are tested first, so a list is judged by its count. A null reference
            // fails every type test and falls through to the last line, which returns true.
            if (item is ICollection)
            {
                return ShouldSerializeList((ICollection)(object)item);
            }

            if (item is DateTime)
            {
                return ShouldSerializeDateTime((DateTime)(object)item);
            }

            if (item is short)
            {
                return ShouldSerializeShort((short)(object)item);
            }

            if (item is int)
            {
                return ShouldSerializeInt((int)(object)item);
            }

            if (item is bool)
            {
                // A bool is written only when it is true.
                return (bool)(object)item;
            }

            if (item is Guid)
            {
                return (Guid)(object)item != Guid.Empty;
            }

            var valuePair = item as ValuePair;
            if (valuePair != null)
            {
                return !string.IsNullOrEmpty(valuePair.Key) && !string.IsNullOrEmpty(valuePair.Value);
            }

            var itemAsString = item as string;
            if (itemAsString != null)
            {
                return itemAsString != string.Empty;
            }

            // Any other type counts as set. A double counts only when non-zero, so 0.0 gives false
            // and 51.5 gives true.
            return !(item is double) || ShouldSerializeDouble((double)(object)item);
        }

        private static bool ShouldSerializeList(ICollection list)
        {
            return list != null && list.Count != 0;
        }

        private static bool ShouldSerializeDateTime(DateTime dateTime)
        {
            return dateTime != DateTime.MinValue;
        }

        private static bool ShouldSerializeShort(short currentShort)
        {
            return currentShort != default(short);
        }

        private static bool ShouldSerializeInt(int currentInt)
        {
            return currentInt != default(int);
        }

        private static bool ShouldSerializeDouble(double currentDouble)
        {
            return currentDouble != default(double);
        }
    }
}
