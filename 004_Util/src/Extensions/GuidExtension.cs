/*
 * Guid helpers for emptiness tests, generating a value when empty, and string forms.
 */
using System;
using System.Numerics;

namespace Util.Extensions
{
    public static class GuidExtension
    {
        public static String toString(this Guid value)
        {
            // The 16 bytes from ToByteArray are read as a little-endian signed integer, so the
            // result is a decimal number that may be negative.
            var bigInteger = new BigInteger(value.ToByteArray());
            return bigInteger.ToString();
        }

        public static string stringEmptyIfGuidEmpty(this Guid value)
        {
            return value.isNotEmpty() ? value.ToString() : string.Empty;
        }

        public static bool isEmpty(this Guid ide)
        {
            return ide.Equals(Guid.Empty);
        }

        public static bool isNotEmpty(this Guid ide)
        {
            return !ide.isEmpty();
        }

        public static bool isNotEquals(this Guid ide, Guid compareGuid)
        {
            return !ide.Equals(compareGuid);
        }

        public static Guid genGuidIfEmpty(this Guid ide)
        {
            return ide.isEmpty() ? Guid.NewGuid() : ide;
        }

        public static string emptyStringIfEmpty(this Guid value)
        {
            return value.isEmpty() ? string.Empty : value.ToString();
        }

        public static string getFirstPart(this Guid ide)
        {
            // Returns the first hyphen-separated group, which is the leading eight hex digits of
            // the default format.
            return ide.ToString().Split('-')[0];
        }
    }
}
