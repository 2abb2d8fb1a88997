/*
 * Holds the name, date, size text and version of one remote update package from the version
 * service.
 */
namespace Patrol.Util
{ 
    public class FileInfoAdapter
    {
        public string FileName { get; set; }
        public string LastWriteTime { get; set; }
        /// <summary>
        /// Text such as 42MB; only its digits are used when sizes are added.
        /// </summary>
        public string Size { get; set; }
        public string Version { get; set; }
        public FileInfoAdapter(string fileName, string lastWriteTime, string size, string version)
        {
            this.FileName = fileName;
            this.LastWriteTime = lastWriteTime;
            this.Size = size;
            this.Version = version;
        }
    }
}
