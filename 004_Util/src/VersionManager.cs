/*
 * Version numbers compiled into the program as text: MibeVioVersion joins major, minor and build
 * as 37.35.531, and MibeVioVersionDb puts the database version before build, giving 37.35.706.531.
 */
namespace Util
{
    public class VersionManager
    {
        public const string dbVersion = "706";
        public const string majorVersion = "37";
        public const string minorVersion = "35";
        public const string buildVersion = "531";

        public const string MibeVioVersion = majorVersion + "." + minorVersion + "." + buildVersion;
        public const string MibeVioVersionDb = majorVersion + "." + minorVersion + "." + dbVersion + "." + buildVersion;
        public const string MibeVioVersionCodeName = "Jaygarcia Saturn";

        public const string GourmetDroidVersion = "54";
        public const string GourmetDroidMinVersion = "53";

        public const string MibeVioMobileVersion = "1";
    }
}
