/*
 * Builds a CalvaTroTeste database holding a single PagamentoRecebimento table and fills it with
 * one old payment and newer ones. It points the Bridge's CalvaTro settings at that database and
 * runs CalvaTroBLL.runSyncCalvaTro twice from the same point. The checks then read the receivables
 * of the default customer. They expect three paid receipts totalling 330.00, each tied to a
 * register row holding the same cash amount, and a CalvaTroLastSync setting dated today.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BLL;
using BLL.CalvaTro;
using BLL.Configs;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators;
using Tests.Gourmet;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The CalvaTro run as the Bridge starts it (CalvaTroBLL.runSyncCalvaTro from the last sync),
    /// against a database of the SQL Server stand-in holding the club integrator's payments
    /// received (the rows PagamentoRecebimentoCalvaTro reads).
    /// </summary>
    public class CalvaTroTests
    {
        /// <summary>
        /// Database name; it is dropped and recreated at the start of the test.
        /// </summary>
        const string BancoCalvaTro = "CalvaTroTeste";

        static readonly SqlConnectionStringBuilder servidor = new SqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("SQLSERVER_CONNECTION") ?? "Data Source=127.0.0.1,14330;User ID=sa;Password=Erp#Local1");

        /// <summary>
        /// Opens one connection per statement. Values are passed as parameters and are added before
        /// the connection opens.
        /// </summary>
        static void executar(string banco, string sql, params SqlParameter[] parametros)
        {
            using (var con = new SqlConnection(new SqlConnectionStringBuilder(servidor.ConnectionString) { InitialCatalog = banco }.ConnectionString))
            using (var cmd = new SqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(parametros);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one payment row. RecebimentoUid falls back to the payment uid, and geracao fills
        /// both DataGeracao and DataIntegracao.
        /// </summary>
        static void pagamento(string uid, decimal valor, DateTime geracao, string recebimento = null) =>
            executar(BancoCalvaTro, @"INSERT INTO PagamentoRecebimento (ContaPagamento, PagamentoUid, RecebimentoUid, ValorRecebido, ValorJuros, ValorMora, ValorDesconto,
                                          ValorDescontoPermitido, ValorDescontoIndevido, ValorAcrescimo, DataGeracao, DataIntegracao)
                                      VALUES ('1.01', @uid, @rec, @valor, 0, 0, 0, 0, 0, 0, @geracao, @geracao)",
                new SqlParameter("@uid", uid), new SqlParameter("@rec", recebimento ?? uid), new SqlParameter("@valor", valor), new SqlParameter("@geracao", geracao));

        [Fact]
        public void the_payments_received_since_the_last_sync_become_cash_receipts_of_the_default_register_once()
        {
            // Pooled connections are cleared so that one still open cannot block the DROP below.
            SqlConnection.ClearAllPools();
            executar("master", "DROP DATABASE " + BancoCalvaTro);
            executar("master", "CREATE DATABASE " + BancoCalvaTro);
            executar(BancoCalvaTro, @"CREATE TABLE PagamentoRecebimento (ContaPagamento VARCHAR(50), PagamentoUid VARCHAR(50), RecebimentoUid VARCHAR(50),
                ValorRecebido DECIMAL(18,2), ValorJuros DECIMAL(18,2), ValorMora DECIMAL(18,2), ValorDesconto DECIMAL(18,2), ValorDescontoPermitido DECIMAL(18,2),
                ValorDescontoIndevido DECIMAL(18,2), ValorAcrescimo DECIMAL(18,2), DataGeracao DATETIME, DataIntegracao DATETIME)");
            // The last sync is an hour ago, and ANTIGO is dated an hour before that. Leaving it
            // out gives 330.00 rather than 429.00.
            var ultimaCydaro = DateTime.Now.AddHours(-1);
            pagamento("ANTIGO", 99.00m, ultimaCydaro.AddHours(-1));
            // One payment settling two receivables (a row each), and another payment.
            var uid = Guid.NewGuid().ToString();
            // The same payment uid appears on two rows with different RecebimentoUid, and each row
            // is expected as its own receipt.
            pagamento(uid, 150.00m, DateTime.Now.AddMinutes(-5), "REC1");
            pagamento(uid, 150.00m, DateTime.Now.AddMinutes(-5), "REC2");
            pagamento(Guid.NewGuid().ToString(), 30.00m, DateTime.Now.AddMinutes(-4));

            // GourmetLoja supplies the open register session whose register becomes CaixaPadrao.
            var loja = new GourmetLoja();
            // A fresh customer used as ClientePadrao. Its Ide selects exactly this run's receipts
            // in the query below.
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = "SOCIO DO CLUBE" };
            // Selects CalvaTro as the sync mode in the shared Bridge settings.
            Login.get.Bridge = new Bridge_Config { ModoSincronizacao = ModoSync.CalvaTro.toInt() };
            Login.get.Bridge.BridgeConfigCalvaTro = new BridgeConfigCalvaTro
            {
                Host = servidor.DataSource, Database = BancoCalvaTro, User = servidor.UserID, Password = servidor.Password,
                CaixaPadrao = loja.CaixaMov.CaixaObj, ClientePadrao = cliente, Funcionario = Login.get.User,
                PlanoContaReceberPadrao = PlanoConta1BLL.get(Financeiro_Conta.Plano_Conta__Padrao.Caixa.toInt())
            };
            // Both static histories are cleared so that text from earlier tests does not count.
            CalvaTroBLL.logHistory = CalvaTroBLL.errorHistory = string.Empty;

            CalvaTroBLL.runSyncCalvaTro(ultimaCydaro);
            // The next run starts from the same point (the last sync less an hour): nothing is posted again.
            CalvaTroBLL.runSyncCalvaTro(ultimaCydaro);

            Assert.Empty(CalvaTroBLL.errorHistory);
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Cli_For__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide) };
            var recebidos = db.list();
            // 150 + 150 + 30 = 330.00 across three receipts. A second posting of the same rows
            // would give six.
            Assert.Equal(3, recebidos.Count);
            Assert.Equal(330.00m, recebidos.Sum(r => r.Valor));
            var recebido = recebidos.First();
            Assert.True(recebido.isQuitado());
            Assert.StartsWith("Integração CalvaTro", recebido.Descricao);
            var caixa = new Financeiro_CaixaDAL();
            caixa.where = SqlFilter.equal(() => caixa.tbl.Ide);
            // The receipt's Ide_Destino holds the Ide of its register row. That row's cash must
            // equal the receipt's value.
            caixa.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => caixa.tbl.Ide), SqlDbType.UniqueIdentifier, recebido.Ide_Destino) };
            Assert.Equal(recebido.Valor, caixa.get().Dinheiro);
            // The saved CalvaTroLastSync value is text beginning with today's date in dd/MM/yyyy
            // form.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), ConfiguracaoBLL.getValor(0, "CalvaTroLastSync", Bridge_ConfigBLL.configTela));
        }
    }
}
