/*
 * Runs the upgrade loop end to end against a database of its own on SQL Server. criarBanco
 * rebuilds that database from the base schema script, stamps the stored version and writes the
 * ArqID.txt the program connects through. rodar then drives the window's private work method and
 * returns its log, and consultar and esquema read the outcome back. Each test calls criarBanco
 * first, because every test shares the one database name and the one ArqID.txt file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Entity;
using Entity.Configs;
using Newtonsoft.Json;
using UpdateAutomatic;
using UpdateAutomatic.BLL;
using Xunit;

namespace Tests.UpdateAutomatic
{
    /// <summary>
    /// UpdateAutomatic's upgrade loop (UpdateAutomaticUI.work, what the window's Atualizar runs)
    /// on a database of its own, made through the SQL Server stand-in (stubs/SqlServer/start.sh;
    /// SQLSERVER_CONNECTION overrides the address) from the base schema at version 706 and set
    /// back. The program's connection (ArqID.txt) reaches it as an attached file.
    /// </summary>
    [Collection("ArqID.txt")]
    public class UpgradeLoopTests
    {
        /// <summary>
        /// Names both the database dropped and created on master and the .mdf file the program
        /// attaches, so the tests run one after another on the same database.
        /// </summary>
        private const string Banco = "UpdateAutomaticTeste";

        /// <summary>
        /// Read once for the class: the SQLSERVER_CONNECTION environment variable wins, otherwise
        /// the local default. Its catalog stays empty and conexao sets it per call.
        /// </summary>
        private static readonly SqlConnectionStringBuilder servidor = new SqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION") ?? "Data Source=127.0.0.1,14330;User ID=sa;Password=Erp#Local1");

        /// <summary>
        /// Copies servidor's string into a new builder before setting the catalog, so the shared
        /// builder is never changed and master and Banco can be reached in turn.
        /// </summary>
        private static string conexao(string banco) => new SqlConnectionStringBuilder(servidor.ConnectionString) { InitialCatalog = banco }.ConnectionString;

        /// <summary>
        /// Runs any SQL batch and returns each row as its fields' text joined by "|", e.g. a row
        /// (2, 'x') becomes "2|x". A statement that returns no rows gives an empty list, and a NULL
        /// field gives an empty string.
        /// </summary>
        private static List<string> consultar(string banco, string sql)
        {
            var linhas = new List<string>();
            // The 600-second timeout leaves room for the whole base schema script, which is sent
            // here as one command.
            using (var con = new SqlConnection(conexao(banco)))
            using (var cmd = new SqlCommand(sql, con) { CommandTimeout = 600 })
            {
                con.Open();
                using (var dr = cmd.ExecuteReader())
                    while (dr.Read())
                        linhas.Add(string.Join("|", Enumerable.Range(0, dr.FieldCount).Select(i => dr[i].ToString())));
            }
            return linhas;
        }

        private static void criarBanco(int versao)
        {
            // The program's pooled connections to the database go first, as the server asks.
            SqlConnection.ClearAllPools();
            // Dropping and recreating gives each test the base schema with no rows or changes left
            // by an earlier test.
            consultar("master", "DROP DATABASE " + Banco);
            consultar("master", "CREATE DATABASE " + Banco);
            var baseSql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "UpdateAutomatic.sql");
            consultar(Banco, File.ReadAllText(baseSql));
            // Sets the stored version the loop starts from: with 640, the steps from 641 up run.
            consultar(Banco, "UPDATE Configuracao SET Valor = '" + versao + "' WHERE Filial = 0 AND Tela = 'GERAL' AND Config = 'Version'");

            // Points the program's connection file, beside the assembly that holds Connection, at
            // the same server and at Banco's data file. It is written only after the database
            // exists.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt"), JsonConvert.SerializeObject(new
            {
                servidor.DataSource,
                User = servidor.UserID,
                servidor.Password,
                AttachFile = Banco + ".mdf",
                Timeout = 30
            }));
        }

        /// <summary>
        /// Runs one pass of the loop and returns its log lines. gerarBackup goes into the window's
        /// private field before work reads it.
        /// </summary>
        private static List<string> rodar(bool gerarBackup = false)
        {
            // The log is static: without clearing it, lines from an earlier pass would show up in
            // this pass's assertions.
            UpdateAutomaticUI.logHistory.Clear();
            UpdateAutomaticUI.strHistory = string.Empty;
            // The window is made without running any constructor, so no form is built and only the
            // field set here holds a value.
            var janela = FormatterServices.GetUninitializedObject(typeof(UpdateAutomaticUI));
            typeof(UpdateAutomaticUI).GetField("gerarBackup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(janela, gerarBackup);
            // An exception escaping work comes out of Invoke as a TargetInvocationException and
            // fails the test. A failing step is instead expected as an "Erro" line in the log.
            typeof(UpdateAutomaticUI).GetMethod("work", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { new Progress<int>() });
            // Copied, so that the next pass's Clear leaves the list a test still holds untouched.
            return UpdateAutomaticUI.logHistory.ToList();
        }

        /// <summary>
        /// Snapshot of columns with their types, nullability and defaults, of index names and of
        /// every Configuracao row. Each part is ordered, so two snapshots compare element by
        /// element.
        /// </summary>
        private static List<string> esquema() =>
            consultar(Banco, @"SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, IS_NULLABLE, COLUMN_DEFAULT FROM INFORMATION_SCHEMA.COLUMNS ORDER BY TABLE_NAME, COLUMN_NAME")
                .Concat(consultar(Banco, "SELECT name FROM sys.indexes ORDER BY name"))
                .Concat(consultar(Banco, "SELECT Filial, Tela, Config, Valor FROM Configuracao ORDER BY Filial, Tela, Config")).ToList();

        [Fact]
        public void the_steps_above_the_stored_version_run_then_a_second_run_changes_nothing()
        {
            // Starting at 640 makes 641 the first step. Dropping the table and the column lets the
            // assertions show that the steps recreate them.
            criarBanco(640);
            consultar(Banco, "DROP TABLE HistoricoDescricaoProduto");
            consultar(Banco, "ALTER TABLE Budget DROP COLUMN Filial__Codigo");

            var log = rodar();

            Assert.DoesNotContain(log, l => l.Contains("Erro"));
            Assert.Contains(log, l => l.Contains("Concluída atualização versão 641"));
            // The stored version's own step must not run again.
            Assert.DoesNotContain(log, l => l.Contains("versão 640"));
            Assert.Equal(706, Version_UABLL.getLastVersionDB);
            // Exactly one Filial__Codigo column on Budget: the column is recreated and not added
            // twice.
            Assert.Equal(new[] { "1" }, consultar(Banco, "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Budget' AND COLUMN_NAME = 'Filial__Codigo'"));
            Assert.Equal(new[] { "0" }, consultar(Banco, "SELECT COUNT(*) FROM HistoricoDescricaoProduto"));

            // With the database at the last version, a second pass must start no step and leave
            // the snapshot unchanged.
            var depois = esquema();
            log = rodar();

            Assert.DoesNotContain(log, l => l.Contains("Erro") || l.Contains("Atualizando banco para versão"));
            Assert.Equal(depois, esquema());
        }

        /// <summary>
        /// -a (MibeVio, Patrol) checks the backup: the database's backup is zipped into the
        /// program's folder, named by the day, before the steps run.
        /// </summary>
        [Fact]
        public void the_automatic_update_zips_the_backup_into_the_programs_folder()
        {
            criarBanco(706);
            // The zip is named by today's date. Deleting it first keeps a zip from an earlier run
            // from passing the test.
            var zip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup_" + DateTime.Now.Date.ToString("yyyy-MM-dd") + ".zip");
            File.Delete(zip);

            var log = rodar(gerarBackup: true);

            Assert.DoesNotContain(log, l => l.Contains("Erro"));
            // The archive must hold a single entry, the .bak named like the zip, e.g.
            // Backup_<date>.zip holds Backup_<date>.bak.
            using (var arquivo = System.IO.Compression.ZipFile.OpenRead(zip))
                Assert.Equal(Path.ChangeExtension(Path.GetFileName(zip), ".bak"), Assert.Single(arquivo.Entries).Name);
            File.Delete(zip);
        }

        /// <summary>
        /// Version 648 folds the old settings rows into one JSON row per branch: a bridge interval
        /// stored empty reads as 0, and a branch keeps the defaults of what it doesn't set.
        /// </summary>
        [Fact]
        public void version_648_folds_an_empty_bridge_interval_and_each_branchs_client_settings_on_their_own()
        {
            // 647 makes 648 the first step that runs.
            criarBanco(647);
            // Old-style rows: branch 0's bridge settings with an empty interval, and one client
            // setting set to true on branch 1 and a different one on branch 2.
            consultar(Banco, @"INSERT INTO Configuracao (Filial, Tela, Config, Valor) VALUES
                (0, 'BRIDGE_CONFIG', 'Matriz', '1'), (0, 'BRIDGE_CONFIG', 'IntervaloAtualizacaoBridge', ''),
                (1, 'CLI_FOR_CONFIG', 'ObrigatorioFantasia', 'true'), (2, 'CLI_FOR_CONFIG', 'ObrigatorioSexo', 'true')");

            var log = rodar();

            Assert.DoesNotContain(log, l => l.Contains("Erro"));
            // Single fails the test unless exactly one row matches, so each query also checks that
            // one JSON row was written for it.
            Func<string, string> json = sql => consultar(Banco, "SELECT Valor FROM Configuracao WHERE " + sql).Single();
            Assert.Equal(1, JsonConvert.DeserializeObject<Bridge_Config>(json("Config = 'Bridge_Config'")).Matriz);
            var filial1 = JsonConvert.DeserializeObject<CliForConfig>(json("Filial = 1 AND Config = 'CliForConfig'"));
            var filial2 = JsonConvert.DeserializeObject<CliForConfig>(json("Filial = 2 AND Config = 'CliForConfig'"));
            // Each branch keeps only its own true setting: branch 1 has Fantasia true and Sexo
            // false, branch 2 the reverse, so neither branch took the other's value.
            Assert.Equal(new[] { true, false, false, true }, new[] { filial1.ObrigatorioFantasia, filial1.ObrigatorioSexo, filial2.ObrigatorioFantasia, filial2.ObrigatorioSexo });
        }

        /// <summary>
        /// Version 218 gives each item of a movement whose stock posting was reversed the user who
        /// reversed it; version 470 points each environment's NFe download at its own address.
        /// </summary>
        [Fact]
        public void the_steps_fill_the_reversal_author_and_the_test_environments_download_address()
        {
            criarBanco(706);
            // GUID literals already quoted for SQL; m is the movement's id, and the item inserted
            // below points at it.
            const string z = "'00000000-0000-0000-0000-000000000000'", m = "'33333333-3333-3333-3333-333333333333'";
            // A movement reversed (Desefetivado = 1) by the 2222… user, whose stock was posted by
            // the 1111… user. Step 218 must pick the reverser.
            consultar(Banco, @"INSERT INTO Movimento (Ide, Cli_For__Ide, Observacao, Transp_Complemento, Peso_Liquido, Peso_Bruto, EfetivadoEstoqueData, EfetivadoFinanceiroData, Transferencia__Ide, SincronizadoScanntech,
                EntregaEndereco__Ide, CobrancaEndereco__Ide, PessoaContatoRecebedor__Ide, PessoaContato__Ide, ConferidoPor__Ide, Efetivado_Estoque_Por__Ide, Desefetivado, Desefetivado_Data, Desefetivado_Machine_Name, Desefetivado_Machine_Mac, Desefetivado_Versao, Desefetivado_Por__Ide)
                VALUES (" + m + ", " + z + ", '', '', 0, 0, GETDATE(), GETDATE(), " + z + ", 0, " + z + ", " + z + ", " + z + ", " + z + ", " + z + ", '11111111-1111-1111-1111-111111111111', 1, GETDATE(), '', '', '', '22222222-2222-2222-2222-222222222222')");
            consultar(Banco, "INSERT INTO Movimento_Produto (Ide, Movimento__Ide, Tipo, IssProcessoSuspensao, MovimentoDevolvido__Ide) VALUES (NEWID(), " + m + ", 'S', '', " + z + ")");

            // The two steps are called directly, not through rodar, on the database stamped at
            // 706.
            Update.upVersion218();
            Update.upVersion470();

            Assert.Equal(new[] { "22222222-2222-2222-2222-222222222222" }, consultar(Banco, "SELECT Desefetivado_Estoque_Por FROM Movimento_Produto"));
            // Rows ordered by Ambiente: environments 1 and 2 for SP each carry their own download
            // address.
            Assert.Equal(new[] { "1|https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx", "2|https://hom1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx" },
                consultar(Banco, "SELECT Ambiente, URL FROM NFe_WebServices WHERE UF = 'SP' AND Servico = 'DownloadNFe' ORDER BY Ambiente"));
        }

        [Fact]
        public void a_failing_step_keeps_the_version_of_the_last_step_done_and_the_next_run_resumes_there()
        {
            // Without Budget, the pass records 704 and then fails, so step 705 is the one that
            // breaks.
            criarBanco(703);
            consultar(Banco, "DROP TABLE Budget");

            var log = rodar();

            Assert.Contains(log, l => l.Contains("Erro"));
            Assert.Equal(704, Version_UABLL.getLastVersionDB);
            // The failed pass writes no AutoUpdate row.
            Assert.Empty(consultar(Banco, "SELECT Valor FROM Configuracao WHERE Config = 'AutoUpdate'"));

            // A bare Budget holding only its key lets step 705 go through on the next pass.
            consultar(Banco, "CREATE TABLE Budget (Ide UNIQUEIDENTIFIER NOT NULL PRIMARY KEY)");
            log = rodar();

            // Step 704 isn't repeated; the pass resumes at 705 and reaches 706.
            Assert.DoesNotContain(log, l => l.Contains("Erro") || l.Contains("versão 704"));
            Assert.Contains(log, l => l.Contains("Concluída atualização versão 705"));
            Assert.Equal(706, Version_UABLL.getLastVersionDB);
        }
    }
}
