using System;
using System.Data.SqlClient;
using System.IO;
using ProgramaBackup.BLL;
using Tests.SqlServer;
using Xunit;

namespace Tests.ProgramaBackup
{
    /// <summary>
    /// A backup made by ProgramaBackup (zipped, with its copy) and restored brings the same rows
    /// back, on the SQL Server stand-in through ArqID.txt as the program reads it.
    /// </summary>
    [Collection("ArqID.txt")]
    public class BackupRestoreTests
    {
        static int contar(string sql)
        {
            using (var c = new SqlConnection(SqlServerFixture.Con))
            {
                c.Open();
                return Convert.ToInt32(new SqlCommand(sql, c).ExecuteScalar());
            }
        }

        [Fact]
        public void a_restored_backup_brings_back_the_rows_of_its_time()
        {
            Tests.DAL.ArqIDLocal.write();
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(global::Entity.Connection).Assembly.Location), "ArqID.txt"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArqID.txt"), true);
            contar("IF OBJECT_ID('TesteBackup') IS NULL CREATE TABLE TesteBackup (Id INT); DELETE FROM TesteBackup; INSERT INTO TesteBackup (Id) VALUES (1); SELECT 0");

            var pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                string arquivo = Path.Combine(pasta, "MibeVio.zip"), copia = Path.Combine(pasta, "copia.zip");
                ProgramaBackupBLL.gerarBackup(arquivo, copia, true);
                Assert.True(File.Exists(copia));
                Assert.False(File.Exists(Path.ChangeExtension(arquivo, ".bak")));

                contar("INSERT INTO TesteBackup (Id) VALUES (2); SELECT 0");
                System.IO.Compression.ZipFile.ExtractToDirectory(arquivo, pasta);
                ProgramaBackupBLL.restaurarBackup(Path.ChangeExtension(arquivo, ".bak"));

                Assert.Equal(1, contar("SELECT COUNT(*) FROM TesteBackup"));
            }
            finally
            {
                SqlConnection.ClearAllPools();
                Directory.Delete(pasta, true);
            }
        }
    }
}
