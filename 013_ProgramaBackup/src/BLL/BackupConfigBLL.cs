/*
 * Reads and writes the backup settings, which BackupConfigDAL stores as JSON. Each getter calls
 * get() again, so every call queries the database and returns the values saved at that moment;
 * nothing is cached. Backup file paths join a saved folder with the name and extension from
 * ProgramaBackupBLL. isTimeBackup matches the current weekday and minute against the schedule.
 */
using ProgramaBackup.DAL;
using ProgramaBackup.Entity;
using ProgramaBackup.Util;
using System;
using Util.CustomClasses;

namespace ProgramaBackup.BLL
{
    public class BackupConfigBLL
    {
        public static void saveConfiguracoes(BackupConfig config)
        {
            BackupConfigDAL.save(JsonSerializer.Serialize(config));
        }

        public static BackupConfig get()
        {
            string valor = BackupConfigDAL.get();
            // When nothing is saved yet (empty or whitespace), a BackupConfig with its constructor
            // defaults is returned instead of being deserialised.
            return valor.isEmptyForBackup() ? new BackupConfig() : JsonSerializer.Deserialize<BackupConfig>(valor);
        }

        public static string getEstadoInicializacao() => get().EstadoInicializacao ?? string.Empty;

        public static DateTime getHoraBackup() => get().HoraBackup;

        public static int getDiasSemana() => get().DiasSemana;

        public static bool getDiaSemanaLocal1() => get().DiaSemanaLocal1;

        public static bool getDiaSemanaLocal2() => get().DiaSemanaLocal2;

        public static bool getCompactarArquivo() => get().CompactarArquivo;

        /// <summary>
        /// The file of today's backup in the saved folder; empty when no folder is saved.
        /// </summary>
        public static string loadCaminhoBackupPrincipal()
        {
            BackupConfig config = get();
            return getCaminhoArquivo(config.CaminhoBackup, config.DiaSemanaLocal1, config.CompactarArquivo);
        }

        public static string loadCaminhoBackupAlternativo()
        {
            BackupConfig config = get();
            return getCaminhoArquivo(config.CaminhoBackupAlternativo, config.DiaSemanaLocal2, config.CompactarArquivo);
        }

        private static string getCaminhoArquivo(string pasta, bool diaSemana, bool compactar)
        {
            if (pasta.isEmptyForBackup())
                return string.Empty;
            // Trailing separators are trimmed because the file name starts with one. For example,
            // D:\Bkp\ plus \MibeVio_2024-05-06 plus .zip gives D:\Bkp\MibeVio_2024-05-06.zip.
            return pasta.TrimEnd('\\', '/') + ProgramaBackupBLL.getFileNameSemExtensao(compactar, diaSemana) + ProgramaBackupBLL.getFileExtension(compactar);
        }

        public static bool isTimeBackup() => isTimeBackup(get(), DateTime.Now);

        /// <summary>
        /// True in the minute of HoraBackup on a weekday of DiasSemana (the window's timer asks
        /// once a minute).
        /// </summary>
        public static bool isTimeBackup(BackupConfig config, DateTime agora)
        {
            // DayOfWeek counts Sunday as 0. Adding 6 and taking mod 7 moves Monday to bit 0 and
            // Sunday to bit 6, matching the DiasSemana mask. Wednesday (3) gives (3+6)%7 = 2,
            // which is bit 0x4.
            int dia = 1 << (((int)agora.DayOfWeek + 6) % 7);
            return (config.DiasSemana & dia) > 0
                && agora.Hour == config.HoraBackup.Hour
                && agora.Minute == config.HoraBackup.Minute;
        }
    }
}
