using ProgramaBackup.Entity;
using System;
using System.IO;
using Util.CustomClasses;

namespace ProgramaBackup.BLL
{
    /// <summary>
    /// The settings file BackupConfig.json beside the program.
    /// </summary>
    public class BackupConfigFileBLL
    {
        private static readonly string arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupConfig.json");
        private static BackupConfigFile instance;

        /// <summary>
        /// Read from the file once; a missing file gives the defaults.
        /// </summary>
        public static BackupConfigFile Instance =>
            instance ?? (instance = File.Exists(arquivo) ? JsonSerializer.Deserialize<BackupConfigFile>(File.ReadAllText(arquivo)) : new BackupConfigFile());

        public static void writeBackupConfigFile()
        {
            File.WriteAllText(arquivo, JsonSerializer.Serialize(Instance));
        }
    }
}
