/*
 * Returns the first array index matching a name via StringExtension.equalsIgnoreCaseAccents, or -1
 * if none matches.
 */
using System;

namespace Util.Extensions
{
    public static class ArrayExtension
    {
        public static int getIndex(this string[] arrayList, string campoNome)
        {
            return Array.FindIndex(arrayList, i => StringExtension.equalsIgnoreCaseAccents(i, campoNome));
        }
    }
}
