using ProgramaBackup.BLL;
using ProgramaBackup.Entity;
using ProgramaBackup.Util;
using System;
using System.IO;
using Xunit;

namespace Tests.ProgramaBackup
{
    public class BackupRulesTests
    {
        [Fact]
        public void the_file_is_named_by_date_and_weekday_where_set()
        {
            var hoje = DateTime.Now;
            var nome = Path.DirectorySeparatorChar + "MibeVio_" + hoje.ToString("yyyy-MM-dd");
            var dia = new[] { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" }[(int)hoje.DayOfWeek];

            Assert.Equal(nome, ProgramaBackupBLL.getFileNameSemExtensao(false, false));
            Assert.Equal(nome + "_" + dia, ProgramaBackupBLL.getFileNameSemExtensao(true, true));
            Assert.Equal("/b/MibeVio.zip", ProgramaBackupBLL.changeExtensionFile("/b/MibeVio.bak", true));
            Assert.Equal("/b/MibeVio.bak", ProgramaBackupBLL.changeExtensionFile("/b/MibeVio.zip", false));
            Assert.Equal(string.Empty, ProgramaBackupBLL.changeExtensionFile(string.Empty, true));
        }

        [Fact]
        public void the_backup_fires_on_a_checked_weekday_in_the_set_minute()
        {
            var config = new BackupConfig
            {
                HoraBackup = new DateTime(1900, 1, 1, 22, 30, 0),
                DiasSemana = ToolProgramaBackup.getFlagDiaSemanaForBackup(false, true, false, false, false, false, false, true)
            };

            // The bits the window reads back: Monday 0x1, Sunday 0x40.
            Assert.Equal(0x41, config.DiasSemana);
            Assert.True(BackupConfigBLL.isTimeBackup(config, new DateTime(2024, 5, 6, 22, 30, 40)));
            Assert.True(BackupConfigBLL.isTimeBackup(config, new DateTime(2024, 5, 12, 22, 30, 0)));
            Assert.False(BackupConfigBLL.isTimeBackup(config, new DateTime(2024, 5, 7, 22, 30, 0)));
            Assert.False(BackupConfigBLL.isTimeBackup(config, new DateTime(2024, 5, 6, 22, 31, 0)));
            Assert.False(BackupConfigBLL.isTimeBackup(config, new DateTime(2024, 5, 6, 21, 30, 0)));
        }
    }
}
