/*
 * Emptiness tests for Guid, where empty means equal to Guid.Empty.
 */
using System;

namespace DFe.Util.Extensions
{
    internal static class GuidExtension
    {
        public static bool isEmpty(this Guid value)
        {
            return value.Equals(Guid.Empty);
        }

        public static bool isNotEmpty(this Guid value)
        {
            return !value.isEmpty();
        }
    }
}
