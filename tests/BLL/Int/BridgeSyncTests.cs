/*
 * Runs single tables of the Bridge copy between two SQL Server databases: the local one and a
 * server database that is dropped and rebuilt from the schema script before each copy test.
 * criarBancoServidor writes ArqIDServidor.txt beside the DAL assembly, and
 * Connection.Instance.changeToBridge and changeToLocal then switch between the two databases. Rows
 * are seeded on one side, a sync class or BridgeBLL.runSyncBridge runs, and the other side is
 * read. BridgeBLL's static TAKE, DateRangeToSync and errorHistory, and Login.get, are shared by
 * every test, so each test sets what it needs and restores TAKE and IsSyncBridge in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using BLL;
using BLL.Bridge;
using BLL.Configs;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators.MibeVioEnumerators;
using Newtonsoft.Json;
using Tests.BLL.Core;
using Tests.DAL;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// One table of the Bridge copy as BridgeBLL runs it, between two databases of the SQL Server
    /// stand-in: the local one (ArqID.txt) and the Bridge server's (ArqIDServidor.txt, a database
    /// made here from the base schema and reached as an attached file).
    /// </summary>
    public class BridgeSyncTests
    {
        /// <summary>
        /// Name of the server-side database. The attach file name in the settings file is also
        /// derived from it.
        /// </summary>
        const string BancoServidor = "BridgeServidorTeste";

        /// <summary>
        /// The SQLSERVER_CONNECTION environment variable overrides the built-in string. Its data
        /// source and credentials are reused for the server settings file.
        /// </summary>
        static readonly SqlConnectionStringBuilder servidor = new SqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION") ?? "Data Source=127.0.0.1,14330;User ID=sa;Password=Erp#Local1");

        /// <summary>
        /// Opens a fresh connection to the named database on each call and runs one batch. The
        /// 600-second timeout leaves room for the full schema script.
        /// </summary>
        static void executar(string banco, string sql)
        {
            using (var con = new SqlConnection(new SqlConnectionStringBuilder(servidor.ConnectionString) { InitialCatalog = banco }.ConnectionString))
            using (var cmd = new SqlCommand(sql, con) { CommandTimeout = 600 })
            {
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        static void criarBancoServidor()
        {
            // Pooled connections are cleared first, because an open connection to the database
            // would block DROP DATABASE.
            SqlConnection.ClearAllPools();
            executar("master", "DROP DATABASE " + BancoServidor);
            executar("master", "CREATE DATABASE " + BancoServidor);
            // The schema script is read from the Schema folder under the test output directory and
            // runs as a single batch.
            executar(BancoServidor, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "UpdateAutomatic.sql")));
            // The settings file is written as JSON next to the assembly that holds Connection. It
            // carries the same server and login, with the new database's .mdf as its attach file.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqIDServidor.txt"), JsonConvert.SerializeObject(new
            {
                servidor.DataSource,
                User = servidor.UserID,
                servidor.Password,
                AttachFile = BancoServidor + ".mdf",
                Timeout = 30
            }));
        }

        /// <summary>
        /// Reads one Cest by Ide from whichever database Connection points at, using an Ide filter
        /// bound to a uniqueidentifier parameter.
        /// </summary>
        static Cest lerCest(Guid ide)
        {
            var db = new CestDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// The Bridge's start (PrincipalUI.startModuloBridge, run when its window loads) on a new
        /// process: its settings are read first, then the first activation, or once a sync has run
        /// the login, logs in, which the serial check refuses here.
        /// </summary>
        [Fact]
        public void the_bridges_start_reads_its_settings_and_reaches_the_login_first_and_after_a_sync()
        {
            ArqIDLocal.write();
            // Branch 1 is created only when FilialBLL.get reports it missing with Codigo 0.
            if (FilialBLL.get(1).Codigo == 0)
                FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA TESTE" }, create: true);
            // An empty BridgeLastSync stands for a Bridge that has never synced.
            var ultimaSync = new Configuracao { Filial = 0, Tela = Bridge_ConfigBLL.configTela, Config = "BridgeLastSync", Valor = "" };
            // There are two passes. With no last sync the start must refuse on the serial; with a
            // last sync it reaches the login and refuses the branch. Each message is matched
            // exactly.
            foreach (var (sync, recusa) in new[] { ("", "Filial informada não possui serial ativo"), (DateTime.Now.ToString(), "Filial inválida, verifique se o código está correto") })
            {
                ultimaSync.Valor = sync;
                ConfiguracaoBLL.save(ultimaSync);
                // The logged branch, user and Bridge are cleared, so each pass starts like a new
                // process.
                Login.get.Filial = null;
                Login.get.User = null;
                Login.get.Bridge = null;
                // The window object is made without running its constructor, so only
                // startModuloBridge runs.
                var janela = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::Bridge.PrincipalUI));
                // A call through reflection wraps the thrown exception in
                // TargetInvocationException, and the refusal text is in its InnerException.
                var erro = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(global::Bridge.PrincipalUI)
                    .GetMethod("startModuloBridge", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(janela, null));
                Assert.Equal(recusa, erro.InnerException.Message);
            }
        }

        [Fact]
        public void a_tax_code_changed_here_is_copied_to_the_server_database()
        {
            // The server database starts empty, so the row read back there can only have come from
            // this sync.
            criarBancoServidor();
            ArqIDLocal.write();
            // DataAlteracao is set to now, which falls inside the hour-either-side range set
            // below.
            var cest = new Cest { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cest", 1000000, 8999999).ToString(), NCM = "22021000", Nome = "Cest da filial", DataAlteracao = DateTime.Now };
            new CestDAL().save(cest);

            try
            {
                // A Bridge that has synced before (uploads wait for a first sync).
                Login.get.Bridge = new Bridge_Config { BridgeLastSync = DateTime.Now.AddDays(-1) };
                // The range runs from an hour ago to an hour ahead, so a row changed just now is
                // inside it.
                BridgeBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                // errorHistory is static text that collects failures. It is cleared so the empty
                // check counts only this sync.
                BridgeBLL.errorHistory = string.Empty;

                new CestSyncBridgeBLL().sync();

                Assert.Empty(BridgeBLL.errorHistory);
                // Switches to the server database to read the copy. The finally block switches
                // back, so the delete removes the local row.
                Connection.Instance.changeToBridge();
                var copiada = lerCest(cest.Ide);
                Assert.Equal(cest.Codigo, copiada.Codigo);
                Assert.Equal("Cest da filial", copiada.Nome);
            }
            finally
            {
                Connection.Instance.changeToLocal();
                var db = new CestDAL();
                db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid> { cest.Ide });
                db.del();
            }
        }
        [Fact]
        public void the_stock_copy_brings_the_server_stock_here_and_saves_the_last_sync()
        {
            // Here the row is inserted on the server side, and the sync has to bring it into the
            // local database.
            criarBancoServidor();
            CoreLogin.entrar(true);
            // Set for the run and cleared in finally, because Login.get is shared with later
            // tests.
            Login.get.IsSyncBridge = true;
            // Qtde 7 is the value checked after the copy. Produto takes the EST prefix plus a free
            // code.
            var estoque = new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = "EST" + Livre.codigo("Estoque_Atual.Produto", 0, 99999, "EST"), Produto__Ide = Guid.NewGuid(), Qtde = 7, Data_Alteracao = DateTime.Now };
            Connection.Instance.changeToBridge();
            new Estoque_AtualDAL().insert(estoque);
            Connection.Instance.changeToLocal();

            try
            {
                // The Bridge screen's choice "Estoque" copies the stock table alone.
                Login.get.Bridge = new Bridge_Config { TabelaSyncBridge = (int)TabelaBridge.Estoque };
                BridgeBLL.errorHistory = string.Empty;

                // The run starts from ten minutes ago, so the stock row inserted just now comes
                // after that point.
                BridgeBLL.runSyncBridge(new BackgroundWorker { WorkerReportsProgress = true }, DateTime.Now.AddMinutes(-10));

                Assert.Empty(BridgeBLL.errorHistory);
                Assert.Equal(7, Estoque_AtualBLL.get(estoque.Ide).Qtde);
                // The saved last sync is text that begins with today's date in dd/MM/yyyy form,
                // which shows the run stored it.
                Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), ConfiguracaoBLL.getValor(0, "BridgeLastSync", Bridge_ConfigBLL.configTela));
            }
            finally
            {
                Login.get.IsSyncBridge = false;
                var db = new Estoque_AtualDAL();
                db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid> { estoque.Ide });
                db.del();
            }
        }

        [Fact]
        public void the_countries_copy_reads_every_page_from_the_server()
        {
            criarBancoServidor();
            CoreLogin.entrar(true);
            Login.get.IsSyncBridge = true;
            // The two countries use codigo and codigo + 1, with Codigo__Pais 990 and 991.
            var codigo = Livre.codigo("Pais", 9000, 900, seguidos: 2);
            var paises = new[] { 0, 1 }.Select(i => new Pais { Ide = Guid.NewGuid(), Codigo = codigo + i, Codigo__Pais = "99" + i, Nome = "PAIS TESTE " + i, Data_Alteracao = DateTime.Now }).ToList();
            Connection.Instance.changeToBridge();
            paises.ForEach(p => new PaisDAL().insert(p));
            Connection.Instance.changeToLocal();
            // TAKE is the static page size. It is saved here and restored in finally.
            var take = BridgeBLL.TAKE;

            try
            {
                // One country a page, so the second one comes on the second page.
                BridgeBLL.TAKE = 1;
                BridgeBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                BridgeBLL.errorHistory = string.Empty;

                new PaisSyncBridgeBLL().sync();

                Assert.Empty(BridgeBLL.errorHistory);
                // Names are compared in order, so both countries must exist locally, the second
                // having come from the second page.
                Assert.Equal(paises.Select(p => p.Nome), paises.Select(p => PaisBLL.get(p.Ide).Nome));
            }
            finally
            {
                BridgeBLL.TAKE = take;
                Login.get.IsSyncBridge = false;
                var db = new PaisDAL();
                db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, paises.Select(p => p.Ide).ToList());
                db.del();
            }
        }

        [Fact]
        public void the_settings_copy_reads_every_page_from_the_server()
        {
            criarBancoServidor();
            CoreLogin.entrar(true);
            var valor = Guid.NewGuid().ToString("N");
            Connection.Instance.changeToBridge();
            // Two settings under separate screens share one random value, so a match can only come
            // from this copy.
            foreach (var tela in new[] { "TESTEBRIDGE1", "TESTEBRIDGE2" })
                ConfiguracaoBLL.save(new Configuracao { Tela = tela, Config = "Teste", Valor = valor });
            Connection.Instance.changeToLocal();
            var take = BridgeBLL.TAKE;

            try
            {
                // One setting a page, so the second one comes on the second page.
                BridgeBLL.TAKE = 1;
                Login.get.IsSyncBridge = true;
                BridgeBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                BridgeBLL.errorHistory = string.Empty;

                new ConfiguracaoSyncBridgeBLL().sync();

                Assert.Empty(BridgeBLL.errorHistory);
                // Only the second setting is checked: with one row per page it arrives on the
                // second page.
                Assert.Equal(valor, ConfiguracaoBLL.getValor(0, "Teste", "TESTEBRIDGE2"));
            }
            finally
            {
                BridgeBLL.TAKE = take;
                Login.get.IsSyncBridge = false;
            }
        }
    }
}
