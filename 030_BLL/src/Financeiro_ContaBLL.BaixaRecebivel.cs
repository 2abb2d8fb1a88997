/*
 * Builds and saves receivable accounts (card, check, installment and PIX entries) and their
 * cash-register movements. It also settles receivables and writes off expired customer credits.
 * listHistoricoClienteCartao and checkLancamentosNaoQuitados assemble SQL text and parameters on a
 * Financeiro_ContaDAL instance before running it. The settlement helpers share a fixed order:
 * criaFinanceiroCaixaParaBaixa gives the cash movement its Ide, setBaixaContaRecebivel copies that
 * Ide into the account, and Financeiro_CaixaBLL.setMovCaixa persists the movement last.
 * ajustarCreditosVencidos runs at most once per calendar day, guarded by a date stored in the
 * branch configuration, and does its write-offs inside one database transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using BLL.Configs;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Financeiro_Caixa;
using static Entity.Financeiro_Conta;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Lists card receivables that are not deleted, optionally for one customer, with an
        /// optional date window. pix selects PIX or non-PIX administrators through the joined
        /// AdministradoraCartao table.
        /// </summary>
        public static List<Financeiro_Conta> listHistoricoClienteCartao(int tipoData, DateRangeVr dataRange, Guid clienteIde, bool pix)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.select = db.tbl.allFields() ?? "";
            // The inner join drops any account without a matching card administrator, so its Pix
            // column can be filtered in the WHERE clause.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                       SqlFilter.equal(() => db.tbl.Tipo) + " AND \r\n                          " +
                       SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Pix);

            // Each placeholder written into db.where needs a parameter with the same name from
            // SqlFilter.get, so text and parameters are added in pairs.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETED.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, TIPO.CARTAO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Pix), System.Data.SqlDbType.Bit, pix)
            };

            // An empty Guid means all customers, and no client condition is added.
            if (clienteIde.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, clienteIde));
            }

            // tipoData picks the column: VENCIMENTO filters Vencimento, EMISSAO filters Emissao,
            // PAGAMENTO filters Quitacao. Any other value applies no date filter.
            if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.VENCIMENTO.toInt()))
            {
                // Default dates mean "not set". Both set gives a BETWEEN, only the start gives >=,
                // only the end gives <=, and neither adds no condition.
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento);
                    // The "IN" and "FN" suffixes give the two BETWEEN bounds distinct parameter
                    // names on the same column.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.Vencimento);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.lessEqualOnlyDate(() => db.tbl.Vencimento);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }
            else if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.EMISSAO.toInt()))
            {
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Emissao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.Emissao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.lessEqualOnlyDate(() => db.tbl.Emissao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }
            else if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.PAGAMENTO.toInt()))
            {
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Quitacao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.Quitacao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate())
                {
                    db.where += " AND " + SqlFilter.lessEqualOnlyDate(() => db.tbl.Quitacao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }

            // Runs the query through the DAL's join-aware list method, because the select and
            // where text refer to the joined administrator table.
            return db.listJoinHistoricoClienteCartao();
        }

        /// <summary>
        /// Validates and saves a generated receivable. A cash movement is created only when the
        /// account is new: empty Ide, or no row for it yet. Existing accounts are only re-saved.
        /// </summary>
        public static Financeiro_Conta saveLancamentoByGeradorRecebiveis(Financeiro_Conta obj, Guid caixaMov)
        {
            isValidLancamento(obj);

            if (obj.Ide.isEmpty() || valNotExists(obj))
            {
                // The Ide must exist before the cash movement is built, because the movement links
                // to it through Financeiro_Conta__Pais.
                obj.Ide = obj.Ide.genGuidIfEmpty();
                // An entry saved already settled records its own settlement date and final value
                // as the original date and amount paid.
                if (obj.isQuitadoOrRenegociado())
                {
                    obj.Quitacao_Original = obj.Quitacao;
                    obj.Valor_Quitado = obj.Valor_Final;
                }

                var c = new Financeiro_Caixa()
                {
                    Ide = System.Guid.NewGuid(),
                    Filial = Login.get.Filial,
                    Caixa = obj.Caixa,
                    Usuario_Caixa = Login.get.User,
                    Tipo_Movimentacao = TIPO_MOVIMENTACAO.LANCAMENTO.toStringDescription(),
                    Data = System.DateTime.Now,
                    Descricao = obj.Descricao,
                    Data_Alteracao = System.DateTime.Now,
                    Caixa_MovIde = caixaMov
                };

                c.Financeiro_Conta__Pais.Add(obj.Ide);

                // The amount goes into exactly one movement column, picked in this order: check,
                // card, installment (boleto, carnê or carteira), PIX. A type that matches none
                // leaves all columns unset, but the movement is still written.
                if (obj.isCheque()) c.Cheque = obj.Valor;
                else if (obj.isCartao())
                {
                    // calcValorLiquidoCartao runs before obj.Valor is read, so the card columns
                    // receive whatever Valor it leaves.
                    obj.calcValorLiquidoCartao();
                    c.Cartao = obj.Valor;
                    if (obj.AdministradoraCartao.isCredito()) c.Cartao_Credito = obj.Valor;
                    else c.Cartao_Debito = obj.Valor;
                }
                else if (obj.isParcelado())
                {
                    if (obj.isBoleto()) c.Parcelamento_Boleto = obj.Valor;
                    else if (obj.isCarnet()) c.Parcelamento_Carne = obj.Valor;
                    else if (obj.isCarteira()) c.Parcelamento_Carteira = obj.Valor;
                }
                else if (obj.isPix()) c.Pix = obj.Valor;

                Financeiro_CaixaBLL.setMovCaixa(c);
            }

            // The account is saved whether or not a movement was created.
            return save(obj, false, false);
        }

        /// <summary>
        /// Validates and saves a parent entry without creating any cash movement.
        /// </summary>
        public static Financeiro_Conta saveLancamentoPaiByGeradorRecebiveis(Financeiro_Conta obj)
        {
            isValidLancamento(obj);
            return save(obj, false, false);
        }

        /// <summary>
        /// Available credit is the customer's limit minus the total debt from getTotalDebitoServer.
        /// For example, a limit of 1000 with 350 owed gives 650, and debt above the limit gives a
        /// negative result.
        /// </summary>
        public static decimal getTotalLimiteCreditoDisponivel(Cli_For cliente) => cliente.Limite_Credito - getTotalDebitoServer(cliente, "");

        /// <summary>
        /// True when at least one of the given accounts is still open, meaning its Quitacao equals
        /// the default date, and it is not deleted.
        /// </summary>
        public static bool checkLancamentosNaoQuitados(List<Financeiro_Conta> listContas)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listContas.Select(i => i.Ide), null) + " AND\r\n                          " +
                       SqlFilter.equal(() => db.tbl.Quitacao) + " AND\r\n                          " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao), System.Data.SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETED.toInt())
            };

            return db.exists();
        }

        /// <summary>
        /// Marks a receivable as paid through the given cash movement. financeiroCaixa.Ide must
        /// already be set, because it becomes Ide_Destino.
        /// </summary>
        internal static void setBaixaContaRecebivel(Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, string situacao, string tipoReceb, System.DateTime dataPagamento, Caixa caixa)
        {
            financeiroConta.Tipo_Recebimento = tipoReceb;
            financeiroConta.Tela_Destino = TELA_LINK.Conta.ToString();
            financeiroConta.Caixa = caixa;
            financeiroConta.Ide_Destino = financeiroCaixa.Ide;
            financeiroConta.Quitacao = dataPagamento;
            // Quitacao is assigned first, so the original settlement date equals the payment date.
            financeiroConta.Quitacao_Original = financeiroConta.Quitacao;
            // Discount, fine and interest are stored from their calculated getters before the
            // final value is taken and copied into Valor_Quitado as the amount paid.
            financeiroConta.Desconto = financeiroConta.getDesconto_Calculado;
            financeiroConta.Multa = financeiroConta.getMulta_Calculado;
            financeiroConta.Juros = financeiroConta.getJuros_Calculado;
            financeiroConta.Valor_Final = financeiroConta.getValor_Final_Calculado;
            financeiroConta.Valor_Quitado = financeiroConta.Valor_Final;
            financeiroConta.FuncionarioQuitacao__Ide = Login.get.User.Ide;
            financeiroConta.Situacao = situacao;
        }

        /// <summary>
        /// Fills a CONTA_RECEBER cash movement for settling the given accounts. An existing Ide is
        /// kept and a new one is generated only when it is empty.
        /// </summary>
        internal static void criaFinanceiroCaixaParaBaixa(ref Financeiro_Caixa financeiroCaixa, Caixa caixa, List<Financeiro_Conta> contasParaQuitar, string descricaoCliente)
        {
            financeiroCaixa.Ide = financeiroCaixa.Ide.genGuidIfEmpty();
            financeiroCaixa.Filial = Login.get.copyFilial;
            // Looks up the open register session for this cash register, checking the login as it
            // does so.
            financeiroCaixa.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixaMovAbertoByCaixaAndVerifyLogin(caixa);
            financeiroCaixa.Caixa = caixa;
            financeiroCaixa.Usuario_Caixa = Login.get.copyUser;
            financeiroCaixa.Tipo_Movimentacao = TIPO_MOVIMENTACAO.CONTA_RECEBER.toStringDescription();
            financeiroCaixa.Data = System.DateTime.Now;
            financeiroCaixa.Descricao = "Recebimento de recebíveis. " + descricaoCliente;
            financeiroCaixa.Data_Alteracao = System.DateTime.Now;
            // AddRange appends, so calling this twice on the same movement links each account
            // twice.
            financeiroCaixa.Financeiro_Conta__Pais.AddRange(contasParaQuitar.Select(x => x.Ide).ToList());
        }

        /// <summary>
        /// Same filling as the overload above, but it reads the register, movement and accounts
        /// from the parameter object and uses a different description prefix.
        /// </summary>
        internal static void criaFinanceiroCaixaParaBaixa(CalvaTroEfetivacaoRecebivelParameter parameter, string descricaoCliente)
        {
            parameter.FinanceiroCaixa.Ide = parameter.FinanceiroCaixa.Ide.genGuidIfEmpty();
            parameter.FinanceiroCaixa.Filial = Login.get.copyFilial;
            parameter.FinanceiroCaixa.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixaMovAbertoByCaixaAndVerifyLogin(parameter.Caixa);
            parameter.FinanceiroCaixa.Caixa = parameter.Caixa;
            parameter.FinanceiroCaixa.Usuario_Caixa = Login.get.copyUser;
            parameter.FinanceiroCaixa.Tipo_Movimentacao = TIPO_MOVIMENTACAO.CONTA_RECEBER.toStringDescription();
            parameter.FinanceiroCaixa.Data = System.DateTime.Now;
            parameter.FinanceiroCaixa.Descricao = "Recebimento do CalvaTro. " + descricaoCliente;
            parameter.FinanceiroCaixa.Data_Alteracao = System.DateTime.Now;
            parameter.FinanceiroCaixa.Financeiro_Conta__Pais.AddRange(parameter.ContasParaQuitar.Select(x => x.Ide).ToList());
        }

        /// <summary>
        /// Settles one receivable automatically, dated on its due date, and records the matching
        /// bank and cash movements.
        /// </summary>
        internal static void efetuaBaixaAutomatica(Financeiro_Conta financeiroConta, Movimento movimento = null)
        {
            var c = new Financeiro_Caixa();

            // When a sale is given and its total is below the account value, the value is reduced
            // to the total and the net card value is recalculated. For example, Valor 100 with
            // Total_Final 90 becomes 90.
            if (movimento != null && movimento.Total_Final < financeiroConta.Valor)
            {
                financeiroConta.Valor = movimento.Total_Final;
                financeiroConta.calcValorLiquidoCartao();
            }

            // Must run before setBaixaContaRecebivel, which needs the movement's Ide. The
            // description uses the sale's customer name when a sale is given, otherwise the
            // account description.
            criaFinanceiroCaixaParaBaixa(ref c, financeiroConta.Caixa, new List<Financeiro_Conta>() { financeiroConta }, movimento == null ? financeiroConta.Descricao : "Cliente: " + movimento.Cli_For.Nome);
            setBaixaContaRecebivel(financeiroConta, c, SITUACAO.QUITADA.toStringDescription(), TIPO.INTEGRACAO.toStringDescription(), financeiroConta.Vencimento, financeiroConta.Caixa);
            // Posts the calculated final value to the bank account of the selected card
            // installment and passes the movement by reference.
            efetivarManutencaoContaBancaria(financeiroConta.AdministradoraCartao.ParcelaSelecionada.ContaBancaria, financeiroConta.getValor_Final_Calculado, financeiroConta.Vencimento, ref c, financeiroConta.Cliente, financeiroConta.Vendedor, financeiroConta.Plano_Conta, new List<Guid> { financeiroConta.Ide }, false, financeiroConta.Sequencia);
            gerarFinanceiroContaTaxaCartaoCasoConfigurado(financeiroConta);
            baixarContas(financeiroConta, true);
            // The cash movement is persisted last, after the bank posting, the card-fee entry and
            // the account settlement.
            Financeiro_CaixaBLL.setMovCaixa(c);
        }

        /// <summary>
        /// Once per day, reduces expired customer credits by the balance still left, capped at each
        /// credit's value.
        /// </summary>
        public static void ajustarCreditosVencidos()
        {
            var transacaoAberta = false;
            try
            {
                // In bridge mode nothing is done. The finally block still resets the timeout and
                // calls changeToLocalIfBridgeOn.
                if (Login.get.ModoBridge)
                    return;

                BridgeBLL.changeToBridgeIfBridgeOn();

                // A 15-second timeout is used for this job and set back to 0 in finally.
                Login.get.CustomConnectionTimeOut = 15;

                // The date of the last completed adjustment. Running only when it is before today
                // is what limits the job to one run per day.
                var dataControle = ConfiguracaoBLL.getValor__String(Login.get.Filial.Codigo, Tela.CONFIGS.UltimoAjusteCredito.ToString()).toDateTime();

                // When either PDV or Gourmet configuration sums credit across branches, each
                // credit's balance is looked up with its own branch code. Otherwise 0 is passed.
                var usarTodasFiliaisDoAutoCadastro = Venda_Rapida_PDV_ConfigBLL.getSomaCreditoClienteDeTodasFiliais() || Gourmet_ConfigBLL.getSomaCreditoClienteDeTodasFiliais();

                // Verifica se a dataControle é menor que a data atual, para garantir que tenha uma requisição por dia.
                if (dataControle.Date < DateTime.Now.Date)
                {
                    // The start marker is written before the transaction opens, outside its
                    // rollback.
                    upDataInicioAjusteCredito(DateTime.Now);

                    // Read again after upDataInicioAjusteCredito and used as the start of the
                    // expiry window.
                    var dataAutoCadastro = ConfiguracaoBLL.getValor__String(Login.get.Filial.Codigo, Tela.CONFIGS.UltimoAjusteCredito.ToString()).toDateTime();

                    DbHelper.instance.BeginTransaction();
                    transacaoAberta = true;

                    // The window runs from the last run's date (UltimoAjusteCredito) up
                    // to yesterday, so credits expiring today are not written off until the next
                    // daily run.
                    var creditosVencidos = listCreditosVencidos(new DateRangeVr(dataAutoCadastro, DateTime.Now.AddDays(-1)));

                    foreach (var credito in creditosVencidos)
                    {
                        var saldoCredito = getSaldoCreditoClienteByDataFilial(credito.Cli_For__Ide, credito.DataCompetencia, usarTodasFiliaisDoAutoCadastro ? credito.Filial__Codigo : 0);

                        // Credits with no positive balance left are skipped. Otherwise the smaller
                        // of balance and credit value is written off: balance 30 on a credit of 50
                        // writes off 30, and balance 80 writes off 50.
                        if (saldoCredito > 0)
                            ajustaCreditoVencidoCliente(credito, saldoCredito > credito.Valor ? credito.Valor : saldoCredito);
                    }

                    DbHelper.instance.Commit();
                    transacaoAberta = false;

                    // Recorded only after the commit, so a failed run leaves the date unchanged
                    // and the next call tries again.
                    upLastDataAjusteCredito(DateTime.Now);
                }
            }
            catch (Exception e)
            {
                // Rolls back only if the transaction was opened. Errors raised earlier, such as in
                // the configuration reads, are rethrown without a rollback.
                if (transacaoAberta)
                    DbHelper.instance.Rollback();
                throw e;
            }
            finally
            {
                // Runs on every exit, including the bridge-mode return and any exception.
                Login.get.CustomConnectionTimeOut = 0;
                BridgeBLL.changeToLocalIfBridgeOn();
            }
        }
    }
}
