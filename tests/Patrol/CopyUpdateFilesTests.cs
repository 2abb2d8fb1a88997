extern alias UpdateServiceCopies;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UpdateServiceCopies::UpdateService.BLL;
using Xunit;

namespace Tests.Patrol
{
    /// <summary>
    /// Patrol's copy of an extracted package (copyAlreadyExtractedFiles, as PrincipalUI calls it):
    /// the package's MibeVio version against the installed one, then the files it may replace.
    /// </summary>
    public class CopyUpdateFilesTests : IDisposable
    {
        private static readonly string versao13 = typeof(Newtonsoft.Json.JsonConvert).Assembly.Location;
        private static readonly string versao2 = typeof(Xunit.Abstractions.ITestOutputHelper).Assembly.Location;
        private static readonly string[] naoCopiados = { "ArqID.txt", "ArqIDServidor.txt", "MibeVio.mdf", "MibeVio_log.ldf", "Patrol.exe", "UpdateService.exe" };

        private readonly string pacote = UpdateServiceBLL.DownloadPath + UpdateServiceBLL.StableFileName;
        private readonly string mibeVioInstalado = UpdateServiceBLL.MibevioFullPath;
        private readonly EventLog log = new EventLog { Source = "Patrol" };

        private void extrairPacote(string mibeVioBaixado, string mibeVioInstalado)
        {
            Directory.CreateDirectory(pacote);
            foreach (var arquivo in naoCopiados.Concat(new[] { "leia.txt" }))
                File.WriteAllText(Path.Combine(pacote, arquivo), arquivo);
            // The path the version check reads.
            File.Copy(mibeVioBaixado, pacote + @"\Mibevio.exe", true);
            UpdateServiceBLL.MibevioFullPath = mibeVioInstalado;
        }

        [Fact]
        public void a_newer_package_replaces_the_programs_but_not_the_data_or_patrol()
        {
            extrairPacote(versao13, versao2);

            var erro = Assert.ThrowsAny<Exception>(() => UpdateServiceBLL.copyAlreadyExtractedFiles(log));

            Assert.True(File.Exists(UpdateServiceBLL.LocalPath + "leia.txt"));
            Assert.All(naoCopiados, arquivo => Assert.False(File.Exists(UpdateServiceBLL.LocalPath + arquivo)));
            Assert.False(Directory.Exists(pacote));
            // Last, the AutoUpdate setting goes to the database, which this machine lacks.
            Assert.Contains("ArqID.txt", erro.Message);
        }

        [Fact]
        public void a_package_folder_the_install_lacks_is_created_and_copied()
        {
            extrairPacote(versao13, versao2);
            string pasta = Path.Combine(pacote, "PastaNova");
            Directory.CreateDirectory(pasta);
            File.WriteAllText(Path.Combine(pasta, "rel.txt"), "rel");
            // Where copyFilesRecurive puts the folder (on Linux the package's own name comes with it).
            string nova = pasta.Substring(pasta.LastIndexOf(@"\") + 1);
            string copia = Path.GetFullPath(UpdateServiceBLL.LocalPath + nova + @"\");
            try
            {
                var erro = Assert.ThrowsAny<Exception>(() => UpdateServiceBLL.copyAlreadyExtractedFiles(log));

                Assert.True(File.Exists(copia + "rel.txt"));
                Assert.Contains("ArqID.txt", erro.Message);
            }
            finally
            {
                if (Directory.Exists(UpdateServiceBLL.LocalPath + nova.Split('/')[0]))
                    Directory.Delete(UpdateServiceBLL.LocalPath + nova.Split('/')[0], true);
            }
        }

        [Fact]
        public void an_older_package_is_discarded_without_copying()
        {
            extrairPacote(versao2, versao13);

            UpdateServiceBLL.copyAlreadyExtractedFiles(log);

            Assert.False(File.Exists(UpdateServiceBLL.LocalPath + "leia.txt"));
            Assert.False(Directory.Exists(pacote));
        }

        /// <summary>
        /// The update check of MibeVio's windows (App.checkForAutoUpdate): the built MibeVio.exe
        /// carries the version of the schema it ships with, so none starts on a new database; on a
        /// database a version ahead it starts Patrol (not beside the tests: refused).
        /// </summary>
        [Fact]
        public void mibevio_at_the_schemas_version_starts_no_update_and_a_database_ahead_starts_it()
        {
            // ArqID.txt where UpdateService's Connection reads it.
            string arqID = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + @"\ArqID.txt");
            Tests.DAL.ArqIDLocal.write();
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(global::Entity.Connection).Assembly.Location), "ArqID.txt"), arqID, true);
            UpdateServiceBLL.MibevioFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MibeVio.exe");
            global::Entity.Login.get.DebugMode = false;
            var versao = new global::Entity.Configuracao { Filial = 0, Tela = "GERAL", Config = "Version", Valor = "707" };
            try
            {
                MibeVio.App.checkForAutoUpdate();
                global::BLL.ConfiguracaoBLL.save(versao);
                Assert.Contains("Patrol", Assert.ThrowsAny<Exception>(() => MibeVio.App.checkForAutoUpdate()).Message);
            }
            finally
            {
                versao.Valor = "706";
                global::BLL.ConfiguracaoBLL.save(versao);
                File.Delete(arqID);
            }
        }

        public void Dispose()
        {
            UpdateServiceBLL.MibevioFullPath = mibeVioInstalado;
            File.Delete(pacote + @"\Mibevio.exe");
            File.Delete(UpdateServiceBLL.LocalPath + "leia.txt");
            if (Directory.Exists(pacote))
                Directory.Delete(pacote, true);
        }
    }
}
