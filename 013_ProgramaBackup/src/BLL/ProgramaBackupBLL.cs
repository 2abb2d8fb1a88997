using ProgramaBackup.DAL;
using ProgramaBackup.Util;
using System;
using System.IO;
using System.IO.Compression;

namespace ProgramaBackup.BLL
{
    public class ProgramaBackupBLL
    {
        private static readonly string[] nomesDiaSemana = { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" };

        /// <summary>
        /// Backs the database up to destino (zipped when compactar, destino then naming the .zip),
        /// then copies the file to destinoAlternativo when one is given.
        /// </summary>
        public static void gerarBackup(string destino, string destinoAlternativo, bool compactar)
        {
            string arquivoBak = compactar ? Path.ChangeExtension(destino, ".bak") : destino;
            ProgramaBackupDAL.backup(arquivoBak);

            if (compactar)
            {
                File.Delete(destino);
                using (ZipArchive zip = ZipFile.Open(destino, ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(arquivoBak, Path.GetFileName(arquivoBak));
                File.Delete(arquivoBak);
            }

            if (!destinoAlternativo.isEmptyForBackup())
                File.Copy(destino, destinoAlternativo, true);
        }

        public static void restaurarBackup(string arquivo)
        {
            ProgramaBackupDAL.restore(arquivo);
        }

        public static string getFileExtension(bool compactar) => compactar ? ".zip" : ".bak";

        public static string getFilterWindow(bool compactar) =>
            compactar ? "Backup compactado (*.zip)|*.zip" : "Backup SQL (*.bak)|*.bak";

        /// <summary>
        /// Today's file name, e.g. "MibeVio_2024-05-06", with the weekday when diaSemana
        /// ("MibeVio_2024-05-06_Segunda"). It begins with the directory separator so that it can
        /// follow a folder; the extension comes from getFileExtension.
        /// </summary>
        public static string getFileNameSemExtensao(bool compactar, bool diaSemana)
        {
            DateTime hoje = DateTime.Now;
            return Path.DirectorySeparatorChar + Connection.Database + "_" + hoje.ToString("yyyy-MM-dd")
                + (diaSemana ? "_" + nomesDiaSemana[(int)hoje.DayOfWeek] : string.Empty);
        }

        public static string changeExtensionFile(string caminho, bool compactar) =>
            caminho.isEmptyForBackup() ? caminho : Path.ChangeExtension(caminho, getFileExtension(compactar));
    }
}
