/*
 * A Guid counts as valid exactly when it differs from Guid.Empty.
 */
using System;

namespace ApiDroid.Util {
    public static class GuidExtension {
        public static bool isValid(this Guid ide) => ide!=Guid.Empty;
        public static bool isNotValid(this Guid ide) => !isValid(ide);
    }
}
