using BLL.Configs;
using ConstantManager.Exceptions;
using Entity;
using Entity.Configs;
using Entity.Models.View.CalvaTroViewModels;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.CalvaTro
{
    /// <summary>
    /// The club integrator's database the Bridge reads: its run (the payments received there,
    /// posted here), its run log and the connection checks of the settings screen.
    /// </summary>
    public class CalvaTroBLL
    {
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static int step = 0;

        static string getConnectionString(BridgeConfigCalvaTro config) => new SqlConnectionStringBuilder
        {
            DataSource = config.Host,
            InitialCatalog = config.Database,
            UserID = config.User,
            Password = config.Password
        }.ConnectionString;

        /// <summary>
        /// One run: each payment received in the club integrator's database after the last sync
        /// and not posted yet is posted here as a cash receipt in the default register, with the default customer,
        /// employee and receivable plan account of the settings. The run's start is saved as the
        /// last sync when no payment failed, so a failed one is read again on the next run.
        /// </summary>
        public static void runSyncCalvaTro(DateTime initialDateToSync)
        {
            var inicio = DateTime.Now;
            var config = Login.get.Bridge.BridgeConfigCalvaTro;
            insertLog("> Iniciando cydaro do CalvaTro...");

            if (!Login.get.Bridge.isCalvaTro)
                throw new ExceptionFP(CalvaTroExceptionConstant.ModuloDesativado);
            if (Login.get.ModoBridge)
                throw new ExceptionFP(CalvaTroExceptionConstant.CalvaTroModoBridge);

            var pagamentos = listPagamentosRecebimentos(config, initialDateToSync);
            insertLog($"> Pagamentos recebidos para integrar: {pagamentos.Count}");

            foreach (var pagamento in pagamentos)
            {
                // The register entry takes the ids of the payment and its receivable, so a row read again is not posted twice.
                var recebimento = new Financeiro_Caixa { Ide = $"{pagamento.PagamentoUid}|{pagamento.RecebimentoUid}".toGuidSeed() };
                if (Financeiro_CaixaBLL.valExists(recebimento))
                    continue;
                try
                {
                    Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(new CalvaTroEfetivacaoRecebivelParameter
                    {
                        FinanceiroCaixa = recebimento,
                        Caixa = config.CaixaPadrao,
                        Cliente = config.ClientePadrao,
                        Vendedor = config.Funcionario,
                        PlanoConta = config.PlanoContaReceberPadrao,
                        DataPagamento = pagamento.DataGeracao,
                        Vencimento = pagamento.DataGeracao.Date,
                        Dinheiro = pagamento.ValorRecebido
                    });
                    insertLog($">------ Pagamento {pagamento.PagamentoUid} (conta {pagamento.ContaPagamento}): R$ {pagamento.ValorRecebido:n} recebido.");
                }
                catch (Exception ex)
                {
                    string log = $"Erro: pagamento {pagamento.PagamentoUid} (conta {pagamento.ContaPagamento}) - {ex.getExceptionMessage()}{Environment.NewLine}";
                    logHistory += log;
                    errorHistory += log;
                }
            }

            if (errorHistory.isEmpty())
                Bridge_ConfigBLL.saveLastSyncCalvaTro(inicio);
            insertLog("> Finalizada cydaro do CalvaTro.");
        }

        /// <summary>
        /// The payments received (PagamentoRecebimento) generated in the club integrator's
        /// database after the given date, oldest first.
        /// </summary>
        public static List<PagamentoRecebimentoCalvaTro> listPagamentosRecebimentos(BridgeConfigCalvaTro config, DateTime dataGeracao)
        {
            var pagamentos = new List<PagamentoRecebimentoCalvaTro>();
            using (var cn = new SqlConnection(getConnectionString(config)))
            using (var cmd = new SqlCommand(@"SELECT ContaPagamento, PagamentoUid, RecebimentoUid, ValorRecebido, ValorJuros, ValorMora, ValorDesconto,
                                                     ValorDescontoPermitido, ValorDescontoIndevido, ValorAcrescimo, DataGeracao, DataIntegracao
                                              FROM PagamentoRecebimento
                                              WHERE DataGeracao > @DataGeracao
                                              ORDER BY DataGeracao", cn))
            {
                cmd.Parameters.Add(new SqlParameter("@DataGeracao", SqlDbType.DateTime) { Value = dataGeracao });
                cn.Open();
                using (var dr = cmd.ExecuteReader())
                    while (dr.Read())
                        pagamentos.Add(new PagamentoRecebimentoCalvaTro
                        {
                            ContaPagamento = dr.toString(0),
                            PagamentoUid = dr.toString(1),
                            RecebimentoUid = dr.toString(2),
                            ValorRecebido = dr.toDecimal(3),
                            ValorJuros = dr.toDecimal(4),
                            ValorMora = dr.toDecimal(5),
                            ValorDesconto = dr.toDecimal(6),
                            ValorDescontoPermitido = dr.toDecimal(7),
                            ValorDescontoIndevido = dr.toDecimal(8),
                            ValorAcrescimo = dr.toDecimal(9),
                            DataGeracao = dr.toDateTime(10),
                            DataIntegracao = dr.toDateTime(11)
                        });
            }
            return pagamentos;
        }

        static void insertLog(string log)
        {
            step++;
            logHistory += $"{step}{log}{Environment.NewLine}";
        }

        /// <summary>
        /// Opens and closes a connection with the given settings; a failure is told to the user.
        /// </summary>
        public static void verificaConexao(BridgeConfigCalvaTro config)
        {
            try
            {
                using (var cn = new SqlConnection(getConnectionString(config)))
                    cn.Open();
            }
            catch (Exception ex)
            {
                throw new ExceptionFP($"Não foi possível conectar ao banco de dados do CalvaTro: {ex.Message}");
            }
        }

        /// <summary>
        /// The four connection fields must be filled before the connection is tried.
        /// </summary>
        public static void validConexao(BridgeConfigCalvaTro config)
        {
            if (!config.isValid())
                throw new ExceptionFP("Preencha o host, o banco de dados, o usuário e a senha do CalvaTro.");
            verificaConexao(config);
        }
    }
}
