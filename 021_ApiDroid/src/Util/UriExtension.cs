/*
 * Turns a Uri's query string into a NameValueCollection, keeping only the pieces that split into
 * exactly one key and one value.
 */
using System;
using System.Collections.Specialized;

namespace ApiDroid.Util {
    public static class UriExtension {
        public static NameValueCollection toNameValueCollection(this Uri uri) {
            var nameValueTable = new NameValueCollection();
            // The whole query is unescaped before splitting. "?a=1%262" therefore becomes
            // "?a=1&2", giving the pieces "?a=1" and "2"; the lone "2" is then dropped.
            var params_ = Uri.UnescapeDataString(uri.Query).Split('&');
            foreach (string i in params_) {
                var param = i.Split('=');
                if (param.Length == 2) {
                    // Trimming removes the leading "?" from the first key. Repeated keys are added
                    // as multiple values under the same name.
                    var key = param[0].Trim(new char[] { '?', ' ' });
                    var value = param[1].Trim();
                    nameValueTable.Add(key, value);
                }
            }
            return nameValueTable;
        }
    }
}
