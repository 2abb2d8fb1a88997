/*
 * Handles removing payment lines, interstate ICMS sharing and order settlement for Movimento
 * records through static methods. The remove methods validate the record, open a DbHelper
 * transaction and optionally cancel TEF payments. They then delete lines, recalculate interest and
 * discount and adjust or drop the change line before committing, rolling back and rethrowing on
 * any exception. Order settlement reloads each record, checks the user's open cash register and
 * posts the sales inside one transaction; delivery settlement wraps that with status and
 * ReferenceIfood updates. Exchange handling builds credit lines for the linked exchange record and
 * posts it as an entry.
 */
using DAL;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        #region Financeiro
        /// <summary>
        /// Removes one active payment line by Ide. Validation runs before the transaction opens.
        /// The line is captured before deletion because the recalculation below is given the
        /// removed line.
        /// </summary>
        public static Movimento removeFinanceiro(Movimento movimento, Guid ideMovimentoFinanceiro, bool cancelaTef = false)
        {
            try
            {
                validMovimentoEfetivadoOuMesclado(movimento, false);

                DbHelper.instance.BeginTransaction();

                Movimento_Financeiro mf = movimento.FinanceiroOnlyAtivos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoFinanceiro));

                // A TEF reversal is attempted only when cancelaTef is set and the line came from a
                // TEF transaction. It runs before any deletion, so a failure here aborts the
                // removal.
                if (cancelaTef && mf.Movimento_TEF__Ide.isNotEmpty())
                    BLL.Tef.CancelamentoVendaTefBLL.cancelarTEF(mf);

                Movimento_FinanceiroBLL.delByLinha(movimento, ideMovimentoFinanceiro);

                // Recalculation runs after the deletion, with the removed line passed in a
                // one-item list.
                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(movimento, new List<Movimento_Financeiro>() { mf }, true);

                // After a payment is removed, the change line may be too large or no longer
                // needed. If the record is still overpaid, the change is reset to the absolute
                // remaining value, so a remainder of -20 gives a change of 20. Otherwise the
                // change line is deleted.
                if (movimento.FinanceiroOnlyAtivos.Any(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.Troco.toStringDescription())))
                {
                    Movimento_Financeiro troco = movimento.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.Troco.toStringDescription())).FirstOrDefault();

                    if (movimento.Recebido_Total > movimento.Total_Final)
                    {
                        decimal novoValor = Math.Abs(movimento.getValorRestanteVenda);
                        troco.Valor = novoValor;
                        Movimento_FinanceiroBLL.save(troco);
                    }
                    else
                        Movimento_FinanceiroBLL.delByLinha(movimento, troco.Ide);
                }

                DbHelper.instance.Commit();

                return movimento;
            }
            catch
            {
                // Rollback undoes the deletion, recalculation and change update together. The bare
                // throw then rethrows the original exception with its stack trace intact.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Async twin of removeFinanceiro with the same steps and order. Only the TEF reversal is
        /// awaited, and it reports its progress through progressoParameter.
        /// </summary>
        public static async Task<Movimento> removeFinanceiroAsync(Movimento movimento, Guid ideMovimentoFinanceiro, TefProgressoParameter progressoParameter, bool cancelaTef = false)
        {
            try
            {
                validMovimentoEfetivadoOuMesclado(movimento, false);

                DbHelper.instance.BeginTransaction();

                Movimento_Financeiro mf = movimento.FinanceiroOnlyAtivos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoFinanceiro));

                if (cancelaTef && mf.Movimento_TEF__Ide.isNotEmpty())
                    await BLL.Tef.CancelamentoVendaTefBLL.cancelarTEFAsync(mf, progressoParameter);

                Movimento_FinanceiroBLL.delByLinha(movimento, ideMovimentoFinanceiro);
                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(movimento, new List<Movimento_Financeiro>() { mf }, true);

                if (movimento.FinanceiroOnlyAtivos.Any(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.Troco.toStringDescription())))
                {
                    Movimento_Financeiro troco = movimento.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.Troco.toStringDescription())).FirstOrDefault();

                    if (movimento.Recebido_Total > movimento.Total_Final)
                    {
                        decimal novoValor = Math.Abs(movimento.getValorRestanteVenda);
                        troco.Valor = novoValor;
                        Movimento_FinanceiroBLL.save(troco);
                    }
                    else
                        Movimento_FinanceiroBLL.delByLinha(movimento, troco.Ide);
                }


                DbHelper.instance.Commit();

                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Removes every active payment line. When cancelaTef is set and at least one line came
        /// from TEF, one TEF print runs first, and then each such line is reversed in turn.
        /// </summary>
        public static Movimento removeAllFinanceiro(Movimento movimento, bool cancelaTef = false)
        {
            try
            {
                validMovimentoEfetivadoOuMesclado(movimento, false);

                DbHelper.instance.BeginTransaction();


                if (movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF__Ide.isNotEmpty() && cancelaTef).Any())
                    BLL.Tef.PrintTefBLL.printTEF(movimento, false);

                foreach (Movimento_Financeiro item in movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF__Ide.isNotEmpty() && cancelaTef))
                    BLL.Tef.CancelamentoVendaTefBLL.cancelarTEF(item);

                // Clones of the active lines are taken before delByMovimento, because the
                // recalculation below is given the lines as they were before removal.
                List<Movimento_Financeiro> lmf = new List<Movimento_Financeiro>();
                lmf.AddRange(movimento.FinanceiroOnlyAtivos.Select(i => Converter.deepClone<Movimento_Financeiro>(i)));

                Movimento_FinanceiroBLL.delByMovimento(movimento);

                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(movimento, lmf, true);

                DbHelper.instance.Commit();

                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            finally
            {
                // The splash screen is hidden whether the removal succeeded or failed.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Async twin of removeAllFinanceiro. Each TEF reversal is awaited in sequence, so
        /// reversals never overlap.
        /// </summary>
        public static async Task<Movimento> removeAllFinanceiroAsync(Movimento movimento, TefProgressoParameter progressoParameter, bool cancelaTef = false)
        {
            try
            {
                validMovimentoEfetivadoOuMesclado(movimento, false);

                DbHelper.instance.BeginTransaction();

                if (movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF__Ide.isNotEmpty() && cancelaTef).Any())
                    BLL.Tef.PrintTefBLL.printTEF(movimento, false);

                foreach (Movimento_Financeiro mf in movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF__Ide.isNotEmpty() && cancelaTef))
                    await BLL.Tef.CancelamentoVendaTefBLL.cancelarTEFAsync(mf, progressoParameter);

                List<Movimento_Financeiro> lmf = new List<Movimento_Financeiro>();
                lmf.AddRange(movimento.FinanceiroOnlyAtivos.Select(i => Converter.deepClone<Movimento_Financeiro>(i)));

                Movimento_FinanceiroBLL.delByMovimento(movimento);

                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(movimento, lmf, true);

                DbHelper.instance.Commit();

                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        #endregion

        #region Fiscal
        /// <summary>
        /// Fills the interstate ICMS sharing fields on each product not flagged AlteradoXml, and
        /// only when the record requires sharing. Both rates are looked up per product: aliq uses
        /// the customer UF as both origin and destination, and aliqInter runs from the branch UF to
        /// the customer UF.
        /// </summary>
        public static void calcImposto(ref Movimento obj)
        {
            if (obj.checkExigePartilhaICMS())
                foreach (Movimento_Produto mpro in obj.Produtos.Where(i => !i.AlteradoXml))
                {
                    ICMS_UFs aliq = ICMS_UFsBLL.get(obj.Cli_For.UF, obj.Cli_For.UF);
                    ICMS_UFs aliqInter = ICMS_UFsBLL.get(Login.get.Filial.UF, obj.Cli_For.UF);

                    mpro.vBCUFDest = mpro.Base_ICMS; //Base de cálculo do ICMS na UF de destino

                    mpro.vBCFCPUFDest = mpro.Base_ICMS; //Base de cálculo para o FCP na UF de destino

                    mpro.pICMSUFDest = aliq.Aliquota; //Alíquota do ICMS interno da UF de destino sendo = alíquota interna do ICMS da UF de destino.

                    mpro.pICMSInter = aliqInter.getAliquota(mpro.Origem_Mercadoria); // Alíquota interestadual das UF envolvidas

                    // The destination share percentage depends on the current calendar year. Three
                    // listed years map to 40, 60 and 80, and any other year gives 100.
                    mpro.pICMSInterPart = DateTime.Now.Year == 2016 ? 40 : DateTime.Now.Year == 2017 ? 60 : DateTime.Now.Year == 2018 ? 80 : 100; //Percentual do ICMS relativo à diferença entre as alíquotas interestadual e interna da UF de destino

                    // An FCP already on the product moves to the destination fields and is zeroed
                    // at origin. Otherwise the destination UF's FCP rate is applied to the ICMS
                    // base, so a base of 1000 at rate 2 gives vFCPUFDest 20.00.
                    if (mpro.vFCP.isGreaterThanZero())
                    {
                        mpro.pFCPUFDest = mpro.pFCP;
                        mpro.vFCPUFDest = mpro.vFCP;
                        mpro.pFCP = 0;
                        mpro.vFCP = 0;
                    }
                    else if (aliq.FundoCombatePobreza > 0)
                    {
                        mpro.pFCPUFDest = aliq.FundoCombatePobreza;
                        mpro.vFCPUFDest = Math.Round(mpro.Base_ICMS * (aliq.FundoCombatePobreza / 100), 2, MidpointRounding.AwayFromZero);
                    }

                    // The rate difference is split only when the product carries ICMS or retained
                    // ICMS ST. For example, base 1000 with internal rate 18 and interstate rate 12
                    // gives a difference of 60. With a share of 60, the destination gets 36.00 and
                    // the sender 24.00; at a share of 100, the sender gets 0.00.
                    if (mpro.Valor_ICMS > 0 || mpro.Valor_ICMS_ST_Ret > 0)
                    {
                        decimal diferencaAliq = aliq.Aliquota - aliqInter.getAliquota(mpro.Origem_Mercadoria);

                        decimal difICMSInter = mpro.Base_ICMS * (diferencaAliq / 100);

                        mpro.vICMSUFDest = Math.Round(difICMSInter * (mpro.pICMSInterPart / 100), 2, MidpointRounding.AwayFromZero); //Valor do ICMS relativo à diferença entre as alíquotas interestadual e interna da UF de destino sendo = base X (alíquota interna do ICMS da UF de destino - alíquota interestadual)
                        mpro.vICMSUFRemet = Math.Round(difICMSInter * ((100 - mpro.pICMSInterPart) / 100), 2, MidpointRounding.AwayFromZero); //Valor do ICMS de partilha para a UF do remetente
                    }
                }
        }
        #endregion

        /// <summary>
        /// Deletes Movimento rows through a new repository and commits on that repository rather
        /// than through DbHelper.
        /// </summary>
        public static void delAll()
        {
            MovimentoRepository repMovimento = new MovimentoRepository();
            repMovimento.Delete("Movimento", $"Ide <> '{Guid.Empty}'");
            repMovimento.Commit();
        }

        #region PEDIDO
        /// <summary>
        /// Checks run in this order: an open cash register, a non-empty list, then every record
        /// payable. The message names the Sequencia of the first record that fails
        /// isNotValidEfetivarDelivery.
        /// </summary>
        private static void validEfetivarPedido(List<Movimento> movimentos, Financeiro_Caixa_Mov financeiroCaixaMov)
        {
            if (financeiroCaixaMov.Ide.isEmpty())
                throw new ExceptionFP("É necessário abrir o caixa do usuário para efetuar o recebimento de vendas");
            if (!movimentos.Any())
                throw new ExceptionFP("Selecione um entregador com pedidos para a efetivação");
            if (movimentos.Where(i => i.isNotValidEfetivarDelivery()).Any())
                throw new ExceptionFP($"O movimento {movimentos.Where(i => i.isNotValidEfetivarDelivery()).FirstOrDefault().Sequencia} deve ser pago completamente antes da efetivação!");
        }

        /// <summary>
        /// Throws when isValidAlterarNoServidorMovimentoFeitoNaEstacao returns true for the record,
        /// which blocks status changes on it.
        /// </summary>
        internal static void isValidUpdateDeliveryStatus(Movimento movimento)
        {
            if (isValidAlterarNoServidorMovimentoFeitoNaEstacao(movimento))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
        }

        /// <summary>
        /// Settles delivery orders and marks them Entregue in one DbHelper transaction. Actions are
        /// validated for the Entregue status before anything is settled. Each reloaded record is
        /// then checked, its status updated and its ReferenceIfood pending flag cleared when it has
        /// a ReferenceIfood. Any exception rolls back every record.
        /// </summary>
        public static List<Movimento> efetivarDeliveryTransaction(List<Movimento> listMovimentos, bool carregarRecebiveis = false, bool isValidChangeStatusDelivery = true)
        {
            List<Movimento> listAtualizada = new List<Movimento>();

            try
            {
                DbHelper.instance.BeginTransaction();

                DeliveryBLL.validActionsDelivery(listMovimentos, Movimento_Delivery_Status.DELIVERY_STATUS.Entregue, isValidChangeStatusDelivery);

                listAtualizada = efetivaPedido(listMovimentos, carregarRecebiveis);

                // Iterates the reloaded list returned by efetivaPedido, not the caller's list.
                listAtualizada.ForEach(movimentoAtualizado =>
                {
                    isValidUpdateDeliveryStatus(movimentoAtualizado);

                    updateDeliveryStatus(movimentoAtualizado, Movimento_Delivery_Status.DELIVERY_STATUS.Entregue);

                    if (movimentoAtualizado.ReferenceIfood.isNotEmpty())
                        Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(movimentoAtualizado.Ide);
                });

                DeliveryBLL.baixaDeliveryIfNecessary(new Delivery(), listAtualizada);

                DbHelper.instance.Commit();
                return listAtualizada;
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Wraps efetivaPedido in its own transaction, without any delivery status handling.
        /// </summary>
        public static List<Movimento> efetivaPedidoTransaction(List<Movimento> listMovimentos, bool carregarRecebiveis = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                List<Movimento> listAtulizada = efetivaPedido(listMovimentos, carregarRecebiveis);
                DbHelper.instance.Commit();
                return listAtulizada;
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Reloads each record by Ide with get(i.Ide, 0) and validates the whole reloaded list
        /// first, so no record is changed unless all of them pass.
        /// </summary>
        private static List<Movimento> efetivaPedido(List<Movimento> listMovimentos, bool carregarRecebiveis = false)
        {
            // This is the cash register open for the logged-in user; validEfetivarPedido rejects
            // it when its Ide is empty.
            Financeiro_Caixa_Mov caixaAberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);

            List<Movimento> listAtualizada = new List<Movimento>();
            listMovimentos.ForEach(i => listAtualizada.Add(get(i.Ide, 0)));

            validEfetivarPedido(listAtualizada, caixaAberto);

            listAtualizada.ForEach(movimento =>
            {
                CommonVr.setSplashScreenState($"Efetivando pedido {movimento.Sequencia}");

                // Every record, whether settled or not, is tied to the user's open register and
                // its movement Ide.
                movimento.Caixa = caixaAberto.CaixaObj;
                movimento.Caixa_MovIde = caixaAberto.Ide;

                // Records that are already settled are skipped. The change type is
                // DevolveDinheiroTrocaMaior when any payment line asks to return cash for a larger
                // exchange, and Troco otherwise. Boleto numbers are generated after posting.
                if (!movimento.Efetivado)
                {
                    efetivarSaida(movimento, movimento.Financeiro.Where(i => i.isDevolveDinheiroDeTrocaMaior()).Any() ? Movimento_Financeiro.TIPO.DevolveDinheiroTrocaMaior : Movimento_Financeiro.TIPO.Troco, false);

                    gerarNossoNumeroBoletos(movimento);
                }
            });

            return listAtualizada;
        }

        /// <summary>
        /// Clears the PendenteCcmPedido bit on the row with this Ide through a parameterized
        /// single-field update. The ?? fallbacks yield empty strings when the filter helper returns
        /// null.
        /// </summary>
        public static void updateToNotPendenteCcmPedido(Movimento obj)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.PendenteCcmPedido) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteCcmPedido), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Clears the PendenteTelriBex bit using the same parameterized update pattern, keyed by
        /// Ide.
        /// </summary>
        public static void updateToNotPendenteTelriBex(Movimento obj)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.PendenteTelriBex) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteTelriBex), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Posts the exchange linked by Troca__Ide as an entry and, when the record is not only an
        /// exchange, credits the sale with it. Nothing happens without a linked exchange. The
        /// exchange's payment list is replaced with a new one, so any earlier lines on it are
        /// dropped from the object.
        /// </summary>
        private static void efetivarGenerateTroca(Movimento obj, Movimento_Financeiro.TIPO troco)
        {
            if (obj.Troca__Ide.isNotEmpty())
            {
                obj.Troca.Financeiro = new List<Movimento_Financeiro>();

                // The register movement is looked up again from the record's register and branch
                // when it is empty, when no register is logged in, or when it differs from the
                // logged-in one.
                if (obj.Caixa_MovIde.isEmpty() || Login.get.CaixaMov == null || !obj.Caixa_MovIde.Equals(Login.get.CaixaMov.Ide))
                    obj.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(obj.Caixa.Codigo, obj.Filial.Codigo);

                if (obj.hasTroca())
                    obj.Troca.Caixa_MovIde = obj.Caixa_MovIde;

                // caixTroca is the logged-in register, or the register loaded from the record's
                // movement when the user has none open. If the user has a register open and the
                // record's register code differs, the record switches to the user's register.
                Caixa caixTroca = Login.get.CaixaMov?.CaixaObj;
                if ((Login.get.CaixaMov == null || Login.get.CaixaMov.Ide.isEmpty()) && obj.Caixa_MovIde.isNotEmpty())
                    caixTroca = Financeiro_Caixa_MovBLL.get(obj.Caixa_MovIde).CaixaObj;

                if (Login.get.CaixaMov != null && Login.get.CaixaMov.Ide.isNotEmpty() && !obj.Caixa.Codigo.Equals(caixTroca.Codigo))
                    obj.Caixa = Login.get.CaixaMov.CaixaObj;

                if (obj.hasTroca())
                    obj.Troca.Caixa = obj.Caixa;

                obj.Troca.Cli_For = obj.Cli_For;

                // When returning cash for a larger exchange, the exchange value is split into the
                // absolute remaining sale value, returned as cash, and the rest, kept as credit.
                // For example, an exchange of 150 with a remainder of -50 gives a cash line of 50
                // and a credit line of 100. Lines with zero value are not added.
                if (troco.Equals(Movimento_Financeiro.TIPO.DevolveDinheiroTrocaMaior) && (obj.Troca.Total_Final > obj.Total_Final))
                {
                    Movimento_Financeiro financeiroDev = new Movimento_Financeiro();
                    financeiroDev.Movimento__Ide = obj.Troca.Ide;
                    financeiroDev.Tipo = troco.toStringDescription();
                    financeiroDev.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                    financeiroDev.Linha = 1;
                    financeiroDev.Total_Linhas = 1;
                    financeiroDev.Vencimento = DateTime.Now.Date;
                    financeiroDev.Valor = obj.getValorRestanteVenda.isLessThanEqualToZero() ? obj.getValorRestanteVenda * -1 : obj.getValorRestanteVenda;

                    if (financeiroDev.Valor.isGreaterThanZero())
                        obj.Troca.Financeiro.Add(financeiroDev);

                    Movimento_Financeiro financeiroTroca = new Movimento_Financeiro();
                    financeiroTroca.Movimento__Ide = obj.Troca.Ide;
                    financeiroTroca.Tipo = Movimento_Financeiro.TIPO.TrocaCredito.toStringDescription();
                    financeiroTroca.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                    financeiroTroca.Linha = 1;
                    financeiroTroca.Total_Linhas = 1;
                    financeiroTroca.Vencimento = DateTime.Now.Date;
                    financeiroTroca.Valor = obj.Troca.Total_Final - (obj.getValorRestanteVenda.isLessThanEqualToZero() ? obj.getValorRestanteVenda * -1 : obj.getValorRestanteVenda);

                    if (financeiroTroca.Valor.isGreaterThanZero())
                        obj.Troca.Financeiro.Add(financeiroTroca);
                }
                else
                {
                    // Otherwise the whole exchange total becomes one settled credit line.
                    Movimento_Financeiro financeiro = new Movimento_Financeiro();
                    financeiro.Movimento__Ide = obj.Troca.Ide;
                    financeiro.Tipo = Movimento_Financeiro.TIPO.TrocaCredito.toStringDescription();
                    financeiro.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                    financeiro.Linha = 1;
                    financeiro.Total_Linhas = 1;
                    financeiro.Vencimento = DateTime.Now.Date;
                    financeiro.Valor = obj.Troca.Total_Final;

                    obj.Troca.Financeiro.Add(financeiro);
                }

                // The exchange is posted as an entry before the sale receives its credit line.
                efetivarEntrada(obj.Troca);

                // The sale's credit is capped at the smaller of the two totals, so a sale of 80
                // against an exchange of 150 gives 80. Tipo here is the enum's char value rather
                // than toStringDescription.
                if (obj.isNotOnlyTroca())
                {
                    obj.Financeiro.Add(new Movimento_Financeiro()
                    {
                        Ide = Guid.NewGuid(),
                        Movimento__Ide = obj.Ide,
                        Tipo = ((char)Movimento_Financeiro.TIPO.VendaCredito).ToString(),
                        Linha = 1,
                        Total_Linhas = 1,
                        Vencimento = DateTime.Now.Date,
                        Valor = obj.Total_Final > obj.Troca.Total_Final ? obj.Troca.Total_Final : obj.Total_Final,
                    });
                }
            }
        }
        #endregion
    }
}
