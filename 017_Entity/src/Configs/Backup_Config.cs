/*
 * Holds backup settings as a mutable property bag. The constructor gives each property a starting
 * value so no string is null after construction, and TELA is a public field rather than a
 * property.
 */
namespace Entity.Configs
{
    /// <summary>
    /// Configurações do Backup
    /// </summary>
    public class Backup_Config
    {
        public string TELA = "BACKUP_CONFIG";

        /// <summary>
        /// Construtor de <see cref="Backup_Config"/>.
        /// </summary>
        public Backup_Config()
        {
            this.CaminhoBackup = string.Empty;
            this.CaminhoBackupAlternativo = string.Empty;
            // The backup time starts at midnight on 1 January 1900.
            this.HoraBackup = new System.DateTime(1900, 1, 1);
            this.DiasSemana = 0;
            this.EstadoInicializacao = string.Empty;
            this.DiaSemanaLocal1 = false;
            this.DiaSemanaLocal2 = false;
        }

        public string CaminhoBackup { get; set; }
        public string CaminhoBackupAlternativo { get; set; }
        public System.DateTime HoraBackup { get; set; }
        public int DiasSemana { get; set; }
        public string EstadoInicializacao { get; set; }
        public bool DiaSemanaLocal1 { get; set; }
        public bool DiaSemanaLocal2 { get; set; }
        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        public bool CompactarArquivo { get; set; }
    }
}
