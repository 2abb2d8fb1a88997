namespace ProgramaBackup.Entity
{
    /// <summary>
    /// Settings kept in a file beside the program, read before the database is reached.
    /// </summary>
    public class BackupConfigFile
    {
        /// <summary>
        /// Minutes to wait after the program starts before the database is used.
        /// </summary>
        public int Delay { get; set; }
    }
}
