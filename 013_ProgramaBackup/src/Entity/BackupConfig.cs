using System;

namespace ProgramaBackup.Entity
{
    /// <summary>
    /// Settings of the backup, kept in the database (Configuracao, Tela BACKUP_CONFIG). The same
    /// fields as Entity.Configs.Backup_Config; ProgramaBackup keeps its own copy because it runs on
    /// while Patrol replaces the other programs' files.
    /// </summary>
    public class BackupConfig
    {
        public BackupConfig()
        {
            CaminhoBackup = string.Empty;
            CaminhoBackupAlternativo = string.Empty;
            HoraBackup = new DateTime(1900, 1, 1);
            DiasSemana = 0;
            EstadoInicializacao = string.Empty;
        }

        /// <summary>
        /// Folders only: the file name is made by date (and weekday) at each backup.
        /// </summary>
        public string CaminhoBackup { get; set; }
        public string CaminhoBackupAlternativo { get; set; }
        /// <summary>
        /// Only the time of day is used.
        /// </summary>
        public DateTime HoraBackup { get; set; }
        /// <summary>
        /// Weekday mask: Monday is 0x1, doubling through Sunday at 0x40.
        /// </summary>
        public int DiasSemana { get; set; }
        /// <summary>
        /// "0" normal, "1" minimised to the tray.
        /// </summary>
        public string EstadoInicializacao { get; set; }
        public bool DiaSemanaLocal1 { get; set; }
        public bool DiaSemanaLocal2 { get; set; }
        public bool CompactarArquivo { get; set; }
    }
}
