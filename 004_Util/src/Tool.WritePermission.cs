using System;
using System.IO;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// True when a file can be created in the folder: a temporary file is created there and
        /// deleted on close. A missing folder or a refused write gives false.
        /// </summary>
        public static bool hasWritePermission(string path)
        {
            try
            {
                using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch (UnauthorizedAccessException) { return false; }
            catch (IOException) { return false; }
        }
    }
}
