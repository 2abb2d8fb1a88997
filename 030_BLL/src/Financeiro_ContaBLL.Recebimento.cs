using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Financeiro_Conta;
using static Entity.Financeiro_Caixa;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        #region Recebimento de recebíveis

        /// <summary>
        /// Receives a set of receivables at the register, in one transaction. The payment can mix
        /// cash (with its change, returned or kept as customer credit), customer credit, a bank
        /// account deposit, cheques, cards, Pix and new instalments for what is left (parcelas,
        /// a renegotiation). The register entry (financeiroCaixa, a new one each call, in the open session of caixa)
        /// takes the cash; every other form becomes its own receivable through the finance chain
        /// (GeradorMovimentoFinanceiroBLL), linked to the register entry and to the accounts
        /// received. Each account is settled on dataPagamento with its computed discount, fine
        /// and interest: as Quitado when paid outright (cash, credit, bank), as Renegociado when
        /// replaced by other receivables (cheque, card, Pix, instalments, or cash together with a
        /// bank deposit). A receipt movement for the electronic forms (movimentoRecebimento, the
        /// NFC-e of the card/Pix amount), when given, is saved posted in the same transaction.
        /// Nothing is written when any account is already settled, when an amount is still
        /// missing (faltaReceber) with no instalments for it, or when the credit used exceeds
        /// the customer's available credit.
        /// </summary>
        public static void efetivaRecebimentoRecebiveisTransaction(
            ref List<Financeiro_Conta> contasParaQuitar,
            ref Financeiro_Caixa financeiroCaixa,
            bool blnTrocoCredito,
            decimal credito,
            ContaBancaria contaBancaria,
            DateTime dataContaBancaria,
            decimal valorContaBancaria,
            decimal creditoDisponivel,
            List<Movimento_Financeiro> cheques,
            List<Movimento_Financeiro> cartoes,
            List<Movimento_Financeiro> parcelas,
            Cli_For cliente,
            Funcionario vendedor,
            PlanoConta1 planoConta,
            Caixa caixa,
            DateTime dataPagamento,
            decimal dinheiro,
            decimal troco,
            decimal faltaReceber,
            Movimento_Financeiro pix,
            Movimento movimentoRecebimento)
        {
            cheques = cheques ?? new List<Movimento_Financeiro>();
            cartoes = cartoes ?? new List<Movimento_Financeiro>();
            parcelas = parcelas ?? new List<Movimento_Financeiro>();
            pix = pix ?? new Movimento_Financeiro();
            contaBancaria = contaBancaria ?? new ContaBancaria();
            financeiroCaixa = new Financeiro_Caixa();

            if (contasParaQuitar == null || !contasParaQuitar.Any())
                throw new ExceptionFP("Selecione as contas a receber.");
            if (caixa == null || caixa.Codigo.isZero())
                throw new ExceptionFP("Informe o caixa do recebimento.");
            if (faltaReceber.isGreaterThanZero() && !parcelas.Any())
                throw new ExceptionFP(string.Format("Falta receber R$ {0:n}.", faltaReceber));
            if (credito.isGreaterThanZero() && creditoDisponivel < credito)
                throw new ExceptionFP("Valor informado no crédito é superior ao crédito disponível");

            var jaBaixada = getPrimeiraContaJaBaixada(contasParaQuitar.Select(i => i.Ide).ToList());
            if (jaBaixada != null && jaBaixada.Ide.isNotEmpty())
                throw new ExceptionFP(string.Format("A conta de vencimento {0} e valor R$ {1:n} consta como baixada.", jaBaixada.Vencimento.ToShortDateString(), jaBaixada.Valor));

            bool possuiRenegociavel = possuiRecebimentoRenegociavel(cheques, cartoes, parcelas, pix, dinheiro, valorContaBancaria);
            string situacao = possuiRenegociavel ? SITUACAO.RENEGOCIADA.toStringDescription() : SITUACAO.QUITADA.toStringDescription();
            string tipoRecebimento = getTipoRecebimento(dinheiro, credito, valorContaBancaria, cheques, cartoes, parcelas, pix);

            criaFinanceiroCaixaParaBaixa(ref financeiroCaixa, caixa, contasParaQuitar, "Cliente: " + (cliente?.Nome ?? string.Empty));
            foreach (var conta in contasParaQuitar)
                setBaixaContaRecebivel(conta, financeiroCaixa, situacao, tipoRecebimento, dataPagamento, caixa);

            var ides = contasParaQuitar.Select(i => i.Ide).ToList();
            int sequencia = contasParaQuitar.Count.Equals(1) ? contasParaQuitar[0].Sequencia : 0;
            if (parcelas.Any())
            {
                parcelas.ForEach(i => i.Total_Linhas = parcelas.Count);
                Movimento_FinanceiroBLL.preencherPlanoContaAndCentroCusto(parcelas, planoConta, 0, new CentroCusto());
            }
            // The card and Pix administrators' fee ranges, which their receivables' net value takes.
            AdministradoraCartaoParcelaBLL.setParcelasForMovimentoFinanceiro(cartoes.Concat(new[] { pix }).ToList());

            try
            {
                DbHelper.instance.BeginTransaction();

                if (movimentoRecebimento != null && movimentoRecebimento.Ide.isNotEmpty())
                {
                    MovimentoBLL.saveMovimentoParaRecebimento(movimentoRecebimento);
                    cartoes.Concat(new[] { pix }).Where(i => i.Valor.isGreaterThanZero()).ToList()
                           .ForEach(i => i.MovimentoGeradoPorRecebimento__Ide = movimentoRecebimento.Ide);
                }

                efetivarManutencaoDinheiro(blnTrocoCredito, dinheiro, troco, possuiRenegociavel, ref financeiroCaixa, cliente, vendedor, planoConta, ides, sequencia);
                efetivarManutencaoCredito(credito, creditoDisponivel, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);
                efetivarManutencaoContaBancaria(contaBancaria, valorContaBancaria, dataContaBancaria, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);
                efetivarManutencaoList(cheques, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);
                efetivarManutencaoList(cartoes, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);
                efetivarManutencaoPix(pix, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);
                efetivarManutencaoList(parcelas, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel, sequencia);

                Financeiro_CaixaBLL.setMovCaixa(financeiroCaixa);
                efetivarTroco(troco, blnTrocoCredito, ref financeiroCaixa, cliente, vendedor, planoConta, ides, possuiRenegociavel);

                foreach (var conta in contasParaQuitar)
                    baixarContas(conta, false);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

            Financeiro_CaixaBLL.addSaldoDinheiroCaixaPdvOrGourmet(financeiroCaixa);
        }

        /// <summary>
        /// A receipt of the CalvaTro integration, in one transaction: the register entry of the
        /// parameter's register (in its open session) takes the cash, recorded as a settled
        /// receivable of the parameter's customer, seller and plan account
        /// (Financeiro_Conta.initializeFinanceiroContaFromCalvaTroParameter).
        /// </summary>
        public static void efetivaRecebimentoRecebiveisTransaction(CalvaTroEfetivacaoRecebivelParameter parameter)
        {
            criaFinanceiroCaixaParaBaixa(parameter, "Cliente: " + parameter.Cliente.Nome);
            try
            {
                DbHelper.instance.BeginTransaction();
                efetivarManutencaoDinheiro(parameter, parameter.ContasParaQuitar.Select(i => i.Ide).ToList());
                Financeiro_CaixaBLL.setMovCaixa(parameter.FinanceiroCaixa);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Whether the receipt replaces the accounts by other receivables (a renegotiation)
        /// rather than paying them off: cheques, cards, instalments or Pix, or cash together with
        /// a bank deposit — the same test as CalvaTroEfetivacaoRecebivelParameter.possuiRenegociavel.
        /// </summary>
        public static bool possuiRecebimentoRenegociavel(List<Movimento_Financeiro> cheques, List<Movimento_Financeiro> cartoes, List<Movimento_Financeiro> parcelas,
            Movimento_Financeiro pix, decimal dinheiro, decimal valorContaBancaria)
            => (cheques?.Any() ?? false) || (cartoes?.Any() ?? false) || (parcelas?.Any() ?? false) ||
               (pix?.Valor ?? 0).isGreaterThanZero() || (dinheiro.isNotZero() && valorContaBancaria.isNotZero());

        /// <summary>
        /// The kind of receipt written on each account: the single form used (cash, credit, bank
        /// account, cheque, card, Pix, instalments), or Multiplo when more than one was used.
        /// </summary>
        public static string getTipoRecebimento(decimal dinheiro, decimal credito, decimal valorContaBancaria, List<Movimento_Financeiro> cheques,
            List<Movimento_Financeiro> cartoes, List<Movimento_Financeiro> parcelas, Movimento_Financeiro pix)
        {
            var formas = new List<TIPO>();
            if (dinheiro.isGreaterThanZero()) formas.Add(TIPO.Dinheiro);
            if (credito.isGreaterThanZero()) formas.Add(TIPO.CREDITO_CLIENTE);
            if (valorContaBancaria.isGreaterThanZero()) formas.Add(TIPO.Conta_Corrente);
            if (cheques != null && cheques.Any()) formas.Add(TIPO.Cheque);
            if (cartoes != null && cartoes.Any()) formas.Add(TIPO.CARTAO);
            if (pix != null && pix.Valor.isGreaterThanZero()) formas.Add(TIPO.Pix);
            if (parcelas != null && parcelas.Any()) formas.Add(TIPO.PARCELAMENTO);
            return (formas.Count.Equals(1) ? formas[0] : TIPO.Multiplo).toStringDescription();
        }

        #endregion

        #region Exclusão

        /// <summary>
        /// Deletes an account (status Apagado) and its links as a child. A settled account
        /// (quitada or renegotiated) that is not a customer credit, or is credit used (the
        /// negative row of a sale or receipt paid with it), is refused: its receipt (or sale)
        /// must be reversed first; so is a credit the customer's balance no longer holds in full
        /// (already used). A receivable no sale put in the till (typed, or made by a receipt, whose
        /// reversal leaves deleted rows out) takes its amount out by the till's counter-entry; the
        /// web sync takes the row again.
        /// </summary>
        public static void del(Guid ide)
        {
            var conta = getOnlyFinanceiroConta(ide);
            if (conta == null || conta.Ide.isEmpty()) return;
            if (conta.isQuitadoOrRenegociado() && (!conta.isCreditoCliente() || conta.Valor.isLessThanZero()))
                throw new ExceptionFP(string.Format("A conta de vencimento {0} e valor R$ {1:n} está baixada. Estorne antes de apagar.", conta.Vencimento.ToShortDateString(), conta.Valor));
            // A credit is judged by its own branch's balance (another branch's credit is listed through "Busca avançada"),
            // or by the balance of all branches where the program sums credit over them (getTotalCreditoServer reads that).
            if (conta.isCreditoCliente() && conta.Valor_Final > (conta.Filial__Codigo.Equals(Login.get.Filial.Codigo) || somaCreditoClienteDeTodasFiliais() ? getTotalCreditoServer(conta.Cliente, true)
                    : getSaldoCreditoClienteByDataFilial(conta.Cli_For__Ide, DateTime.MaxValue.Date, conta.Filial__Codigo)))
                throw new ExceptionFP(string.Format("O crédito de vencimento {0} e valor R$ {1:n} já foi utilizado. Estorne antes de apagar.", conta.Vencimento.ToShortDateString(), conta.Valor));

            var db = new Financeiro_ContaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
            };
            db.updateField();
            Financeiro_Caixa_LinkBLL.delFilhos(ide);
            // A sale's receivables leave the till with the sale's reversal; any other by the counter-entry of the user deleting it.
            if (conta.isReceber() && conta.Movimento__Ide.isEmpty())
            {
                fill(conta).FuncionarioQuitacao = Login.get.copyUser;
                Financeiro_CaixaBLL.estonarFinanceiroCaixaByFinanceiroConta(conta);
            }
        }

        /// <summary>Whether getTotalCreditoServer sums the customer's credit over all branches (the logged program's setting).</summary>
        private static bool somaCreditoClienteDeTodasFiliais() =>
            (Login.get.isNotPdv() || Login.get.PDV.SomaCreditoClienteDeTodasFiliais) && (Login.get.isNotGourmet() || Login.get.Gourmet.SomaCreditoClienteDeTodasFiliais) &&
            (Login.get.isNotMibevio() || ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, "SomaCreditoClienteDeTodasFiliais", new Entity.Configs.Saida_Config().TELA).toBool());

        /// <summary>del of each account, all or none (one transaction).</summary>
        public static void delList(List<Guid> ides)
        {
            if (ides == null || !ides.Any()) return;
            try
            {
                DbHelper.instance.BeginTransaction();
                ides.Distinct().ToList().ForEach(del);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>Whether any account (not deleted) uses this card administrator.</summary>
        public static bool validDeleteByAdministradoraCartao(Guid ideAdministradora)
        {
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.AdministradoraCartao__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide), SqlDbType.UniqueIdentifier, ideAdministradora),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.exists();
        }

        #endregion

        #region Consultas

        /// <summary>Whether this account is no longer open (settled, renegotiated, reversed...).</summary>
        public static bool verifContaJaBaixada(Guid ide) => verifyContaJaBaixada(new List<Guid> { ide });

        /// <summary>
        /// The instalments of a movement a booklet (carnê) prints: its receivable instalment
        /// accounts (kind P, not the cash paid, which is kind P too), not deleted, in instalment
        /// order, with customer and related records.
        /// </summary>
        public static List<Financeiro_Conta> listByMovimentoCarne(Guid movimentoIde)
        {
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND " +
                       SqlFilter.equal(() => db.tbl.Pagar_Receber) + " AND " +
                       SqlFilter.equal(() => db.tbl.Tipo) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Tipo_Conta) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, PAGAR_RECEBER.R.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, TIPO.PARCELAMENTO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Conta), SqlDbType.VarChar, TIPO_CONTA.DINHEIRO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Parcela_Numero) + ", " + SqlOrderBy.ascending(() => db.tbl.Vencimento);
            return fillList(db.listOrderBy());
        }

        /// <summary>
        /// The accounts a sale produced (its receivables and payables, not deleted), with their
        /// related records, in instalment order.
        /// </summary>
        public static List<Financeiro_Conta> listByMovimentoOrigem(Guid movimentoIde)
        {
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Parcela_Numero) + ", " + SqlOrderBy.ascending(() => db.tbl.Vencimento);
            return fillList(db.listOrderBy());
        }

        #endregion
    }
}
