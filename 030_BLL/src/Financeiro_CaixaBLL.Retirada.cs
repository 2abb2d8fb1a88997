/*
 * Reads and writes cash register movement rows: it sums a register's payment columns over a date
 * range or for one register session, lists a day's loose movements with running balances, and
 * moves cash between a register and its configured destination register. Each query builds a
 * Financeiro_CaixaDAL by setting its select, where, param and orderby strings and then calling get
 * or listOrderBy on it. The transaction methods call DbHelper.instance.BeginTransaction, do their
 * writes and Commit, and on any exception call Rollback and rethrow. Receipt printing is called
 * after Commit.
 */
using System;
using Util.Extensions;
using System.Collections.Generic;
using System.Data.SqlClient;
using DAL;
using Util.Collections;
using System.Linq;
using System.Data;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using Entity;
using Entity.Models.View;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DALCore.Databases;
using Util.Exceptions;
using Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;
using DAL.Repositorys;
using Entity.Models.View.FinanceiroCaixaMovViewModels;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        /// <summary>
        /// Returns the summed balance of one register of one branch over the inclusive-style
        /// between range on Data, read into a single SaldoFinalCaixaMovViewModel by the index and
        /// fill delegates.
        /// </summary>
        public static SaldoFinalCaixaMovViewModel getUltimoSaldoByCaixaContinuo(int filial, int codCaixa, DateRangeVr data)
        {
            var db = new Financeiro_CaixaDAL();
            // Thirteen SUM expressions, one per payment kind, Troco and ContaBancaria included,
            // joined by commas into a single select list.
            db.select = SqlFunction.getSum(() => db.tbl.Dinheiro)                + @",
                           " + SqlFunction.getSum(() => db.tbl.Cheque)           + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao)           + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao_Credito)   + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao_Debito)    + @",
                           " + SqlFunction.getSum(() => db.tbl.CartaoVoucher)    + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Boleto) + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Carne) + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Carteira) + @",
                           " + SqlFunction.getSum(() => db.tbl.Outros) + @",
                           " + SqlFunction.getSum(() => db.tbl.Troco) + @",
                           " + SqlFunction.getSum(() => db.tbl.Pix) + @",
                           " + SqlFunction.getSum(() => db.tbl.ContaBancaria);
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Caixa__Codigo) + @" AND
                          " + SqlFilter.between(() => db.tbl.Data);
            // The "IN" and "FN" suffixed names give the two bounds of the between filter on Data,
            // bound to StartDate and EndDate.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, codCaixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, data.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, data.EndDate)
            };
            return db.get(new Action<SqlDataReader>(db.tbl.buildIndexForSaldoFinalCaixaMov), new Func<SqlDataReader, SaldoFinalCaixaMovViewModel>(db.tbl.fillForSaldoFinalCaixaMov));
        }

        /// <summary>
        /// Returns the same thirteen sums as getUltimoSaldoByCaixaContinuo, but over the rows of
        /// one register session identified by ideCaixaMov instead of a branch, register and date
        /// range.
        /// </summary>
        public static SaldoFinalCaixaMovViewModel getUltimoSaldoByCaixaMov(Guid ideCaixaMov, bool retirarLinhaFechamentoCaixa = false)
        {
            var db = new Financeiro_CaixaDAL();
            db.select = SqlFunction.getSum(() => db.tbl.Dinheiro) + @",
                           " + SqlFunction.getSum(() => db.tbl.Cheque) + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao) + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao_Credito) + @",
                           " + SqlFunction.getSum(() => db.tbl.Cartao_Debito) + @",
                           " + SqlFunction.getSum(() => db.tbl.CartaoVoucher) + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Boleto) + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Carne) + @",
                           " + SqlFunction.getSum(() => db.tbl.Parcelamento_Carteira) + @",
                           " + SqlFunction.getSum(() => db.tbl.Outros) + @",
                           " + SqlFunction.getSum(() => db.tbl.Troco) + @",
                           " + SqlFunction.getSum(() => db.tbl.Pix) + @",
                           " + SqlFunction.getSum(() => db.tbl.ContaBancaria);
            // The null-coalescing keeps where a string, so the optional AND clause below appends
            // to an empty string rather than to null.
            db.where = SqlFilter.equal(() => db.tbl.Caixa_MovIde) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, ideCaixaMov),
            };

            // When set, rows whose Tipo_Movimentacao equals the FechamentoCaixa description are
            // left out of the sums, so the closing row is not counted in the balance.
            if (retirarLinhaFechamentoCaixa)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Tipo_Movimentacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Movimentacao), SqlDbType.VarChar, Financeiro_Caixa.TIPO_MOVIMENTACAO.FechamentoCaixa.toStringDescription()));
            }

            return db.get(new Action<SqlDataReader>(db.tbl.buildIndexForSaldoFinalCaixaMov), new Func<SqlDataReader, SaldoFinalCaixaMovViewModel>(db.tbl.fillForSaldoFinalCaixaMov));
        }

        /// <summary>
        /// True when at least one movement row carries this register code.
        /// </summary>
        public static bool verifAnyByCaixa(int caixa)
        {
            return db.Get(i => i.Caixa__Codigo.Equals(caixa), null).Any();
        }

        /// <summary>
        /// Prints today's thermal summary for the register, passing today's discounts, the
        /// logged-in branch copy and the register with its movements loaded.
        /// </summary>
        public static void printTermica_ResumoCaixa(Caixa caixa)
        {
            var descontos = MovimentoBLL.getDescontoByDate(DateTime.Now.Date, DateTime.Now.Date, caixa);

            // Loads today's movements into caixa.Movimentacao before the caixa is handed to the
            // printer.
            fillMovimentacaoContinuo(caixa);
            TicketBLL.printTermica_ResumoCaixaContinuo(Login.get.copyFilial, caixa, descontos);
        }
        
        /// <summary>
        /// Replaces caixa.Movimentacao with today's rows for the logged-in branch, using today as
        /// both date bounds, with running balances already set by listByDate.
        /// </summary>
        public static void fillMovimentacaoContinuo(Caixa caixa)
        {            
             caixa.Movimentacao = listByDate(Login.get.Filial.Codigo, caixa.Codigo, DateTime.Now.Date, DateTime.Now.Date).ToList();
        }
        /// <summary>
        /// Numbers rows from 0 in Linha and stores a running balance in Saldo_Final; a Fundo_Troco
        /// row resets the balance to its own total instead of adding to it. Example: totals 50, 20,
        /// Fundo_Troco 100, -30 give 50, 70, 100, 70. The list is changed in place and returned; an
        /// empty list comes back empty.
        /// </summary>
        private static List<Financeiro_Caixa> calculateSaldoFinal(List<Financeiro_Caixa> lo)
        {
            var linha = 0;
            decimal saldo = 0;

            foreach (var item in lo)
            {
                item.Linha = linha;
                linha++;
                if (item.Tipo_Movimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.Fundo_Troco.toStringDescription()))
                {
                    saldo = item.getTotalLinha;
                    item.Saldo_Final = item.getTotalLinha;
                    continue;
                }
                saldo += item.getTotalLinha;
                item.Saldo_Final = saldo;
            }
            return lo;
        }

        /// <summary>
        /// Lists the rows of one branch and register whose Data date lies between datain and
        /// datafn, keeping only rows whose Caixa_MovIde equals Guid.Empty, that is rows attached to
        /// no register session.
        /// </summary>
        public static List<Financeiro_Caixa> listByDate(int filial, int caixa, DateTime datain, DateTime datafn)
        {
            var db = new Financeiro_CaixaDAL();
            db.where = "("+SqlFilter.betweenOnlyDate(() => db.tbl.Data) + ") AND ("+
            SqlFilter.equal(() => db.tbl.Filial__Codigo)                + ") AND ("+ 
            SqlFilter.equal(() => db.tbl.Caixa__Codigo)                 + ") AND ("+
            SqlFilter.equal(() => db.tbl.Caixa_MovIde) + ")";

            // Both dates are cut to their Date part, matching the date-only between filter.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, datain.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, datafn.Date),

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, Guid.Empty)
            };

            // Sorting by Data then Descricao fixes the order in which calculateSaldoFinal
            // accumulates, so the running balance follows time order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) + @", " + SqlOrderBy.ascending(() => db.tbl.Descricao);
            return calculateSaldoFinal(db.listOrderBy());
        }

        /// <summary>
        /// Running total over the rows of one session, starting at 0, with no Fundo_Troco reset and
        /// no Linha numbering. Example: totals 100, -30, 20 give 100, 70, 90.
        /// </summary>
        public static IQueryable<Financeiro_Caixa> listByCaixa_Mov(Guid ideCx_Mov)
        {
            decimal saldoFinal = 0;
            var lista = listByCaixaMovIde(ideCx_Mov);
            foreach (var item in lista)
            {
                saldoFinal += (item.getTotalLinha);
                item.Saldo_Final = saldoFinal;
            }
            return lista.AsQueryable();
        }
        
        /// <summary>
        /// True when exactly one of qt and valor is zero. Example: qt 2 with valor 0 gives true, qt
        /// 0 with valor 5 gives true, both zero or both nonzero give false.
        /// </summary>
        public static bool checkNeedAdjust(decimal qt, decimal valor)
        {
            return valor.isZero() && qt.isNotZero() ? true : (qt.isZero() && valor.isNotZero()) ? true : false;
        }

        /// <summary>
        /// In one transaction, withdraws valor from the source session via
        /// Financeiro_Caixa_MovBLL.retirada and records a matching Recebimento_Caixa credit in the
        /// destination register's open session, then logs, commits and prints the withdrawal
        /// receipt.
        /// </summary>
        private static Financeiro_Caixa transferenciaParaCaixaDestinoTransaction(Financeiro_Caixa_Mov caixa_Mov, Funcionario func, decimal valor, string descricao, bool imprimir)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // The check runs inside the try after the transaction has begun, so this exception
                // also goes through Rollback.
                if (caixa_Mov.CaixaObj.Caixa_Destino.isZero())
                    throw new ExceptionFP("O caixa selecionado não possui caixa destino configurado");

                // The default description names the source register and the destination register
                // codes.
                if (descricao.isEmpty())
                    descricao = string.Format("Retirada do caixa {0} para o caixa {1}", caixa_Mov.Caixa , caixa_Mov.CaixaObj.Caixa_Destino);

                var caixaRetirada = Financeiro_Caixa_MovBLL.retirada(caixa_Mov, func, valor, imprimir , descricao , null , null);

                var movimentacaoCaixa = new Financeiro_Caixa();
                movimentacaoCaixa.Filial.Codigo = caixa_Mov.Filial;
                movimentacaoCaixa.Caixa__Codigo = caixa_Mov.CaixaObj.Caixa_Destino;
                movimentacaoCaixa.Caixa__Ide = caixa_Mov.CaixaObj.CaixaDestino__Ide;
                movimentacaoCaixa.Usuario_Caixa = func;
                movimentacaoCaixa.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.Recebimento_Caixa.toStringDescription();
                movimentacaoCaixa.Data = DateTime.Now;
                movimentacaoCaixa.Descricao = descricao;
                // The credit is made positive whatever sign valor has, since it is money arriving
                // at the destination.
                movimentacaoCaixa.Dinheiro = valor.toPositiveValue();
                // The destination row joins whatever session is currently open on the destination
                // register.
                movimentacaoCaixa.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(caixa_Mov.CaixaObj.Caixa_Destino);
                setMovCaixa(movimentacaoCaixa);

                LogBLL.save(TipoPermissionEnumerator.Permitir, descricao, Tela.Retirada_Caixa, func, caixa_Mov.Ide);
                DbHelper.instance.Commit();

                imprimirFinanceiroCaixa(imprimir, caixaRetirada, func, caixa_Mov, descricao);
                return caixaRetirada;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Opens the source register's session with valor as its opening amount and records a
        /// negative cash row in the destination register's open session, so the money for the
        /// change fund leaves the destination register.
        /// </summary>
        public static void retirarCaixaDestinoEAbrirCaixaTransaction(Financeiro_Caixa_Mov financeiroCaixaMov, Funcionario funcionario,
             decimal valor, string observacao)
        {
            try
            {
                if (financeiroCaixaMov.CaixaObj.Caixa_Destino.isZero())
                    throw new ExceptionFP("Caixa informado não possui caixa destino configurado");

                var descricao = string.Format("Retirada do caixa {0} para fundo de troco do caixa {1}", financeiroCaixaMov.CaixaObj.Caixa_Destino, financeiroCaixaMov.Caixa);

                var financeiroCaixa = new Financeiro_Caixa();
                // The destination register's open session is looked up here, before the
                // transaction begins.
                financeiroCaixa.Caixa_MovIde = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(financeiroCaixaMov.CaixaObj.Caixa_Destino, financeiroCaixaMov.FilialObj.Codigo).Ide;
                financeiroCaixa.Filial.Codigo = financeiroCaixaMov.Filial;
                financeiroCaixa.Caixa__Ide = financeiroCaixaMov.CaixaObj.CaixaDestino__Ide;
                financeiroCaixa.Caixa.Codigo = financeiroCaixaMov.CaixaObj.Caixa_Destino;
                financeiroCaixa.Usuario_Caixa = funcionario;
                financeiroCaixa.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.Retirada_CaixaDestino_Fundo.toStringDescription();
                financeiroCaixa.Data = DateTime.Now;
                financeiroCaixa.Descricao = descricao;
                // Negative because the cash leaves the destination register.
                financeiroCaixa.Dinheiro = valor.toNegativeValue();

                // The destination check and the session lookup above run before this point,
                // outside the transaction.
                DbHelper.instance.BeginTransaction();

                Financeiro_Caixa_MovBLL.abrir(financeiroCaixaMov, valor.toPositiveValue(), observacao);

                // The destination register is initialized for now only when valInicializarCaixa
                // returns true for the logged-in branch and the destination session.
                if (valInicializarCaixa(Login.get.Filial.Codigo, financeiroCaixa.Caixa.Codigo, DateTime.Now, financeiroCaixa.Caixa_MovIde))
                    setInicializarCaixa(financeiroCaixa.Filial.Codigo, financeiroCaixa.Caixa, DateTime.Now, Login.get.User);

                save(financeiroCaixa);
                LogBLL.save(TipoPermissionEnumerator.Permitir, descricao, Tela.Retirada_Caixa, funcionario, financeiroCaixaMov.Ide);
                

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Prints a withdrawal receipt only when imprimir is set and valExists accepts the row; the
        /// printed amount is the row's Dinheiro.
        /// </summary>
        public static void imprimirFinanceiroCaixa(bool imprimir, Financeiro_Caixa financeiroCaixaImprimir, Funcionario func, Financeiro_Caixa_Mov caixaMov, string descricao,
             PlanoConta1 planoConta = null, Cli_For fornecedor = null)
        {
            if (imprimir && valExists(financeiroCaixaImprimir))
                TicketBLL.printTermica_ComprovanteRetiradaCaixa(caixaMov, func, financeiroCaixaImprimir.Dinheiro, descricao, planoConta, fornecedor);
        }


        /// <summary>
        /// Movimenta entrada e saída
        /// </summary>
        public static void aplicarMovimentacaoTransaction(decimal valor, Financeiro_CaixaWrapper.TipoMovimentacaoCaixa tipoMovimentacao, Funcionario func, Financeiro_Caixa_Mov caixa_Mov,
             bool imprimir = true, string descricao = "")
        {
            // Zero is rejected before any transaction starts.
            if (valor.isZero()) throw new ExceptionFP("Valor não pode ser zero");

            // Values other than these two do nothing; the results of both calls are not used
            // afterwards.
            switch (tipoMovimentacao)
            {
                case Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.TransferirParaCaixaDestino:
                    var caixaRetirada = transferenciaParaCaixaDestinoTransaction(caixa_Mov, func, valor, descricao, imprimir);
                    break;

                case Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.Entrada:
                    var caixaEntrada = Financeiro_Caixa_MovBLL.creditarTransaction(caixa_Mov, func, valor, descricao, imprimir , false);
                    break;
            }
        }

        /// <summary>
        /// In one transaction, withdraws cash from the session, builds a cash account entry from
        /// the withdrawal row for the supplier and plan account, logs and saves it, commits, and
        /// then prints the receipt with the plan account and supplier.
        /// </summary>
        public static void efetuarRetiradaComContaPagaTransaction(Financeiro_Caixa_Mov caixa_Mov, Cli_For fornecedor, Caixa caixa,
             PlanoConta1 planoConta, string descricao, decimal valor, Funcionario func, bool imprimir = true)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var retiradaDinheiro = Financeiro_Caixa_MovBLL.retirada(caixa_Mov, func, valor, imprimir, descricao, planoConta, fornecedor);
                var conta = Financeiro_ContaBLL.genContaDinheiro(retiradaDinheiro, caixa, fornecedor, planoConta, descricao, valor);

                LogBLL.save(TipoPermissionEnumerator.Permitir, "Retirada de Caixa", Tela.Retirada_Caixa, func, caixa_Mov.Ide);
                Financeiro_ContaBLL.save(conta, false, false);
                DbHelper.instance.Commit();

                imprimirFinanceiroCaixa(imprimir, retiradaDinheiro, func, caixa_Mov, descricao, planoConta, fornecedor);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

    }
}
