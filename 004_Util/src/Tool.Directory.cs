using System.IO;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// Creates the folder (and its parents) when it does not exist yet; used for the log folders.
        /// </summary>
        public static void createDirectory(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
