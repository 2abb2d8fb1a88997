/*
 * Standalone string extension methods with no shared state.
 */
using Newtonsoft.Json;
using System;

namespace ApiDroid.Util {
    public static class StringExtension {
        /// <summary>
        /// Cuts the string to at most max_lenght characters, so "abcdef" with 3 gives "abc"; null
        /// or empty input is returned unchanged, and a negative limit throws from Substring.
        /// </summary>
        public static string formatMaxLenght(this string valor, int max_lenght) {
            if (!String.IsNullOrEmpty(valor)) {
                return valor.Length > max_lenght ? valor.Substring(0, max_lenght) : valor;
            } else {
                return valor;
            }
        }
        /// <summary>
        /// A null string yields a new T from its parameterless constructor instead of being parsed;
        /// invalid JSON throws.
        /// </summary>
        public static T toObject<T>(this string json) => json != null ? JsonConvert.DeserializeObject<T>(json) : Activator.CreateInstance<T>();
        /// <summary>
        /// Null or unparseable input gives Guid.Empty.
        /// </summary>
        public static Guid toGuid(this string str) => System.Guid.TryParse(str, out Guid ide) ? ide : Guid.Empty;
        public static bool isValid(this string str) => !String.IsNullOrEmpty(str);
        public static string convertToStrikethrough(this string stringToChange) {
            string newString = "";
            foreach (char c in stringToChange) {
                // Adds the combining character U+0336 after every character, so "ab" becomes four
                // characters; a null input throws.
                newString += string.Format("{0}\u0336", c);
            }
            return newString; // scribble over message
        }
    }
}
