/*
 * Keeps the cash-register entries (Financeiro_Caixa) in line with sales and payments. The two
 * fillValoresCaixaByMovimentoFinanceiro overloads add a payment's value into the matching
 * payment-type bucket of an entry passed in. setInicializarCaixa and setMovCaixa open a register
 * session by carrying over the last balance. The query methods count, sum or list entries by
 * session ids or by the sync window, each building SQL fragments and matching parameters on a new
 * Financeiro_CaixaDAL. addSaldoDinheiroCaixaPdvOrGourmet and getStylePdvButton share
 * Login.get.SaldoDinheiroCaixa: the first keeps it current and the second compares it with the
 * withdrawal (sangria) threshold.
 */
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using Entity;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Extensions;
using Util.Collections;
using static Entity.Financeiro_Caixa;
using DALCore.Databases.SqlRecords;
using System;
using Entity.Models;
using System.Transactions;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        /// <summary>
        /// The branches are tested in order and only the first match applies, so a payment that
        /// satisfies two tests counts once, under the earlier one. Most branches add Valor to one
        /// bucket; change (troco) and money-back cases subtract it from Dinheiro. Only the
        /// credit-generation branch saves anything: it writes a separate entry. The flag
        /// desefetivando changes only that branch.
        /// </summary>
        public static void fillValoresCaixaByMovimentoFinanceiro(Financeiro_Caixa financeiroCaixa, Movimento_Financeiro movimentoFinanceiro, Movimento movimento, Boolean desefetivando = false)
        {
            // Money-back on an entry or a complementary-entry NFe adds to cash. This test comes
            // before the troco branches further down, so a DevolveDinheiro on an entrada never
            // reaches them.
            if (movimentoFinanceiro.isDinheiro() || ((movimentoFinanceiro.isDevolveDinheiro() || movimentoFinanceiro.isDevolveDinheiroDeTrocaMaior()) && (movimento.isEntrada() || movimento.isTipoOperacaoNFeComplementarEntrada())))
                financeiroCaixa.Dinheiro += movimentoFinanceiro.Valor;
            else if (movimento.isEntrada() && movimentoFinanceiro.isTrocoEntrada())
                financeiroCaixa.Dinheiro -= movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCheque())
                financeiroCaixa.Cheque += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCartao())
            {
                // Cartao holds the total of every card kind, and the inner test adds the same
                // value to exactly one subtotal. For example, a 50.00 credit-card payment adds
                // 50.00 to Cartao and 50.00 to Cartao_Credito. Voucher is tested first, so a
                // voucher administrator lands in CartaoVoucher even if isCredito would also be
                // true.
                financeiroCaixa.Cartao += movimentoFinanceiro.Valor;
                if (movimentoFinanceiro.AdministradoraCartao.Voucher)
                    financeiroCaixa.CartaoVoucher += movimentoFinanceiro.Valor;
                else if (movimentoFinanceiro.AdministradoraCartao.isCredito())
                    financeiroCaixa.Cartao_Credito += movimentoFinanceiro.Valor;
                else
                    financeiroCaixa.Cartao_Debito += movimentoFinanceiro.Valor;
            }
            else if (movimentoFinanceiro.isBoleto())
                financeiroCaixa.Parcelamento_Boleto += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCarnet())
                financeiroCaixa.Parcelamento_Carne += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCarteira())
                financeiroCaixa.Parcelamento_Carteira += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isPix())
                financeiroCaixa.Pix += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isContaBancaria())
                financeiroCaixa.ContaBancaria += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isGerarCredito() && movimento.isSaida())
            {
                //Geração de Crédito na saida para o cliente (Troco da venda)
                var efetivarCaixa = new Financeiro_Caixa();
                // The copy keeps the session, filial and caixa data, and the resets below clear
                // every bucket, so the saved row carries only the credit in Outros. The passed
                // financeiroCaixa itself gains nothing in this branch.
                financeiroCaixa.CopyTo(efetivarCaixa);
                efetivarCaixa.Usuario_Caixa = movimento.Operador; // Usuário que efetuou a venda
                efetivarCaixa.Dinheiro = 0.00M;
                efetivarCaixa.Cheque = 0.00M;
                efetivarCaixa.Cartao = 0.00M;
                efetivarCaixa.Cartao_Credito = 0.00M;
                efetivarCaixa.Cartao_Debito = 0.00M;
                efetivarCaixa.Parcelamento_Boleto = 0.00M;
                efetivarCaixa.Parcelamento_Carne = 0.00M;
                efetivarCaixa.Parcelamento_Carteira = 0.00M;
                efetivarCaixa.Pix = 0.00M;
                efetivarCaixa.CartaoVoucher = 0.00M;
                efetivarCaixa.ContaBancaria = 0.00M;
                // A new Ide makes save insert a separate row instead of overwriting the entry it
                // was copied from.
                efetivarCaixa.Ide = Guid.NewGuid();
                // For a 20.00 credit, Outros is -20.00 when effecting the sale and +20.00 when
                // reversing it, so the reversal cancels the original row.
                efetivarCaixa.Outros = desefetivando ? movimentoFinanceiro.Valor : movimentoFinanceiro.Valor * -1; // Efetivando ou Desefetivando
                efetivarCaixa.Descricao = "Gerado crédito de troco na Saída: " + movimento.getSeqOrIde;
                // The credit entry keeps the Caixa_MovIde of the current session so it appears in
                // the session lists filtered by Caixa_MovIde.
                efetivarCaixa.Caixa_MovIde = financeiroCaixa.Caixa_MovIde;
                // Persisted right away, independently of whatever the caller later does with
                // financeiroCaixa.
                save(efetivarCaixa);
            }
            else if ((movimentoFinanceiro.isTroco() && !movimento.isTrocaValorMaiorVenda()) ||
                    ((movimentoFinanceiro.isDevolveDinheiro() && movimento.isSaida() && movimento.hasNotTroca()) ||
                    (movimentoFinanceiro.isDevolveDinheiro() && movimento.isSaida() && movimento.isTrocaValorMenorVenda())))
                financeiroCaixa.Dinheiro -= movimentoFinanceiro.Valor;
            else if ((movimentoFinanceiro.isGerarCredito() || movimentoFinanceiro.isCreditoDevolucao()) && movimento.isEntrada() || movimentoFinanceiro.isCreditoCliente() || movimentoFinanceiro.isCreditoTroca())
                financeiroCaixa.Outros += movimentoFinanceiro.Valor;
        }

        /// <summary>
        /// Overload without a Movimento, so movement direction plays no part. Cash is always added,
        /// and money-back and generated credit count only when isContaPagar is true.
        /// DevolveDinheiro and ContaBancariaEntrada values go through toNegativeValue before being
        /// added.
        /// </summary>
        public static void fillValoresCaixaByMovimentoFinanceiro(Financeiro_Caixa financeiroCaixa, Movimento_Financeiro movimentoFinanceiro, Boolean isContaPagar)
        {
            // Unlike the other overload, there is no money-back or change handling here before the
            // cash test.
            if (movimentoFinanceiro.isDinheiro())
                financeiroCaixa.Dinheiro += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCheque())
                financeiroCaixa.Cheque += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCartao())
            {
                financeiroCaixa.Cartao += movimentoFinanceiro.Valor;
                if (movimentoFinanceiro.AdministradoraCartao.Voucher)
                    financeiroCaixa.CartaoVoucher += movimentoFinanceiro.Valor;
                else if (movimentoFinanceiro.AdministradoraCartao.isCredito())
                    financeiroCaixa.Cartao_Credito += movimentoFinanceiro.Valor;
                else
                    financeiroCaixa.Cartao_Debito += movimentoFinanceiro.Valor;
            }
            else if (movimentoFinanceiro.isBoleto())
                financeiroCaixa.Parcelamento_Boleto += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCarnet())
                financeiroCaixa.Parcelamento_Carne += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isCarteira())
                financeiroCaixa.Parcelamento_Carteira += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isPix())
                financeiroCaixa.Pix += movimentoFinanceiro.Valor;
            else if (movimentoFinanceiro.isContaBancaria())
                financeiroCaixa.ContaBancaria += movimentoFinanceiro.Valor;
            else if ((movimentoFinanceiro.isDevolveDinheiro() & isContaPagar))
                financeiroCaixa.Dinheiro += movimentoFinanceiro.Valor.toNegativeValue();
            else if (movimentoFinanceiro.isContaBancariaEntrada())
                financeiroCaixa.ContaBancaria += movimentoFinanceiro.Valor.toNegativeValue();
            else if ((movimentoFinanceiro.isGerarCredito() & isContaPagar) || movimentoFinanceiro.isCreditoCliente() || movimentoFinanceiro.isCreditoTroca())
                financeiroCaixa.Outros += movimentoFinanceiro.Valor;
        }



        // Abertura de Caixa padrão! Quando iniciar o dia informar o valor de dinheiro para abertura do caixa
        public static void setInicializarCaixa(Int32 filial, Caixa caixa, DateTime data, Funcionario usuario_caixa)
        {
            // If no earlier movement date is found, the default SaldoFinalCaixaMovViewModel is
            // used, so the opening balances are that model's defaults. Otherwise the balance is
            // read from the start of that day through the end of today.
            var dataCaixa = getLastDataMovimentoCaixa(filial, caixa.Codigo, data);
            var ultimoSaldoCaixa = dataCaixa.isNotDefaultDate() ? getUltimoSaldoByCaixaContinuo(filial, caixa.Codigo, new DateRangeVr(dataCaixa.Date, DateTime.Now.endOfDay())) : new SaldoFinalCaixaMovViewModel();
            var _financeiroCaixa = new Financeiro_Caixa();
            _financeiroCaixa.Filial.Codigo = filial;
            _financeiroCaixa.Caixa.Codigo = caixa.Codigo;
            _financeiroCaixa.Caixa.Ide = caixa.Ide;
            _financeiroCaixa.Usuario_Caixa = usuario_caixa;
            _financeiroCaixa.Movimento_Filial = 0;
            _financeiroCaixa.Movimento_Sequencia = 0;
            _financeiroCaixa.Tipo_Movimentacao = TIPO_MOVIMENTACAO.A.toStringDescription(); // Sempre na abertura de caixa a movimentação do caixa o tipo é A, sendo assim ela é diferente da movimenta o normal que é PV ou C
            _financeiroCaixa.Data = data.AddSeconds(-1); // Subtraindo 1 segundo do inicio do caixa para fins de empilhamento no sql server. (caso não subtraia o sistema ira dar pau no SQL Server e os caixas não poderão ser inicializados no mesmo segundo (milisegundo)).
            _financeiroCaixa.Data_Alteracao = DateTime.Now;
            _financeiroCaixa.Machine_Name = Login.get.Machine_Name;
            _financeiroCaixa.Save_Machine_Mac = Login.get.Machine_Mac;
            _financeiroCaixa.TokenBridge = Login.get.TokenBridge;
            _financeiroCaixa.Machine_Name_Alteracao = Login.get.Machine_Name;
            _financeiroCaixa.Machine_Mac_Alteracao = Login.get.Machine_Mac;
            _financeiroCaixa.Versao = Login.get.AppVersion;
            _financeiroCaixa.Descricao = "Abertura do caixa";
            // Only Dinheiro, Cheque, the card buckets and Pix carry over from the last balance.
            // ContaBancaria, the installment buckets, Troco and Outros restart at zero for each
            // session.
            _financeiroCaixa.Dinheiro = ultimoSaldoCaixa.Dinheiro;
            _financeiroCaixa.Cheque = ultimoSaldoCaixa.Cheque;
            _financeiroCaixa.Cartao = ultimoSaldoCaixa.Cartao;
            _financeiroCaixa.Cartao_Credito = ultimoSaldoCaixa.Cartao_Credito;
            _financeiroCaixa.Cartao_Debito = ultimoSaldoCaixa.Cartao_Debito;
            _financeiroCaixa.Pix = ultimoSaldoCaixa.Pix;
            _financeiroCaixa.CartaoVoucher = ultimoSaldoCaixa.CartaoVoucher;
            _financeiroCaixa.ContaBancaria = 0;
            _financeiroCaixa.Parcelamento_Boleto = 0.00m;
            _financeiroCaixa.Parcelamento_Carne = 0.00m;
            _financeiroCaixa.Parcelamento_Carteira = 0.00m;
            _financeiroCaixa.Troco = 0.00m;
            _financeiroCaixa.Outros = 0.00m;
            // The opening entry is saved here, before setMovCaixa saves the entry that triggered
            // it.
            save(_financeiroCaixa);
        }

        /// <summary>
        /// Replaces the Filial, Caixa and Usuario_Caixa references, which hold only their key, with
        /// objects loaded through their BLLs. That is three lookups per entry, and fillList repeats
        /// them for every entry in the list.
        /// </summary>
        static Financeiro_Caixa fill(Financeiro_Caixa o)
        {
            o.Filial = FilialBLL.get(o.Filial.Codigo);
            o.Caixa = CaixaBLL.get(o.Caixa.Codigo);
            o.Usuario_Caixa = FuncionarioBLL.get(o.Usuario_Caixa.Ide);
            return o;
        }

        /// <summary>
        /// The opening check uses DateTime.Now, but the opening entry is stamped caixa.Data minus
        /// one second. For example, an entry at 10:00:00 gets an opening at 09:59:59, so the
        /// opening sorts first when entries are ordered by Data.
        /// </summary>
        public static Financeiro_Caixa setMovCaixa(Financeiro_Caixa caixa)
        {
            if (valInicializarCaixa(caixa.Filial.Codigo, caixa.Caixa.Codigo, DateTime.Now, caixa.Caixa_MovIde))
                setInicializarCaixa(caixa.Filial.Codigo, caixa.Caixa, caixa.Data, caixa.Usuario_Caixa);
            save(caixa);
            return caixa;
        }

        /// <summary>
        /// Counts PV entries in the given sessions whose linked Movimento is effected and not
        /// reversed. Openings (type A) and other types are left out by the Tipo_Movimentacao
        /// parameter.
        /// </summary>
        public static Int32 getTotalVendasByCaixaMov(List<Guid> idesCaixaMov)
        {
            var db = new Financeiro_CaixaDAL();
            db.field = SqlField.tableAndField<Int32>(() => db.tbl.MovimentoDR.Ide);
            // The fallback to an empty string keeps the query text valid if the join builder
            // returns null.
            db.join = SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = $@"({SqlFilter.inForGuid<Int32>(() => db.tbl.Caixa_MovIde, idesCaixaMov)}) 
                AND ({SqlFilter.equal<Int32>(() => db.tbl.MovimentoDR.Efetivado)}) 
                AND ({SqlFilter.equal<Int32>(() => db.tbl.MovimentoDR.Desefetivado)})
                AND ({SqlFilter.equal<Int32>(() => db.tbl.Tipo_Movimentacao)})";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, "True"),
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, "False"),
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Tipo_Movimentacao), System.Data.SqlDbType.VarChar, TIPO_MOVIMENTACAO.PV.toStringDescription())
            };
            return db.countMovimentos();
        }

        /// <summary>
        /// Same filters as getTotalVendasByCaixaMov, but the sum runs over
        /// Movimento_Mesa.Qtde_Pessoas. Because both joins are inner joins, sales without a table
        /// record add nothing.
        /// </summary>
        public static Int32 getTotalPessoasAtendidas(List<Guid> caixaMovIde)
        {
            var db = new Financeiro_CaixaDAL();
            db.select = $"SUM({SqlField.tableAndField<Int32>(() => db.tbl.MovimentoDR.Movimento_MesaDR.Qtde_Pessoas)})";
            db.join = $@"{SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS)}
                             {SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_Mesa__Ide, () => db.tbl.MovimentoDR.Movimento_MesaDR.Ide, "")}";
            // The whole IN plus the three equality tests are wrapped in one pair of parentheses,
            // so they combine with AND as a single condition.
            db.where = $@"({SqlFilter.inForGuid<Int32>(() => db.tbl.Caixa_MovIde, caixaMovIde)}
                AND {SqlFilter.equal<Int32>(() => db.tbl.MovimentoDR.Efetivado)} 
                AND {SqlFilter.equal<Int32>(() => db.tbl.MovimentoDR.Desefetivado)}
                AND {SqlFilter.equal<Int32>(() => db.tbl.Tipo_Movimentacao)})";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, "True"),
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, "False"),
                SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Tipo_Movimentacao), System.Data.SqlDbType.VarChar, TIPO_MOVIMENTACAO.PV.toStringDescription())
            };
            return db.getTotalPessoasAtendidas().QtdePessoasAtendidas;
        }

        private static List<Financeiro_Caixa> fillList(List<Financeiro_Caixa> lo)
        {
            lo.ForEach(i => fill(i));
            return lo;
        }

        /// <summary>
        /// Returns one page, set by BridgeBLL.SKIP and TAKE, of the logged-in filial's entries
        /// changed within the sync range. Ordering by Id keeps the pages stable, so consecutive
        /// skips neither repeat nor miss rows.
        /// </summary>
        public static List<Financeiro_Caixa> listByBridge()
        {
            var db = new Financeiro_CaixaDAL();
            db.where = $@"{SqlFilter.between<Int32>(() => db.tbl.Data_Alteracao)} AND 
                          {SqlFilter.equal<Int32>(() => db.tbl.Filial__Codigo)}";
            // The range is a between on Data_Alteracao, and the IN and FN parameters carry its
            // start and end. AddRange appends these parameters to the list the DAL already holds.
            db.param.AddRange(
                new List<SqlParameter>(){
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Data_Alteracao, SqlFilter.IN),System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Data_Alteracao, SqlFilter.FN),System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.EndDate),
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Filial__Codigo),System.Data.SqlDbType.Int,Login.get.Filial.Codigo)
                }
            );
            db.orderby = SqlOrderBy.ascending<Int32>(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter as listByBridge without paging, giving the total number of rows
        /// that the pages cover.
        /// </summary>
        public static Int32 countFinanceiroCaixas()
        {
            var db = new Financeiro_CaixaDAL();
            db.where = $@"{SqlFilter.between<Int32>(() => db.tbl.Data_Alteracao)} AND 
                          {SqlFilter.equal<Int32>(() => db.tbl.Filial__Codigo)}";
            db.param = new List<SqlParameter>(){
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Data_Alteracao, SqlFilter.IN),System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Data_Alteracao, SqlFilter.FN),System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.EndDate),
                    SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Filial__Codigo),System.Data.SqlDbType.Int,Login.get.Filial.Codigo)
                };

            return db.count();
        }

        /// <summary>
        /// Orders by Data only, so entries with the same timestamp come back in no fixed order.
        /// listByCaixaMovIde breaks such ties by Descricao.
        /// </summary>
        public static List<Financeiro_Caixa> listFinanceiroCaixa(Guid caixaMovIde)
        {
            var db = new Financeiro_CaixaDAL();
            db.where = $"({SqlFilter.equal<Int32>(() => db.tbl.Caixa_MovIde)})";
            db.orderby = SqlOrderBy.ascending<Int32>(() => db.tbl.Data) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<Int32>(()=> db.tbl.Caixa_MovIde),System.Data.SqlDbType.UniqueIdentifier,caixaMovIde)
            };
            return db.listOrderBy();
        }

        /// <summary>
        /// Single-session convenience overload that wraps the id in a one-element list.
        /// </summary>
        public static List<Financeiro_Caixa> listByCaixaMovIde(Guid ideCaixaMov) => listByCaixaMovIde(new List<Guid>() { ideCaixaMov });
        public static List<Financeiro_Caixa> listByCaixaMovIde(List<Guid> ideCaixaMov)
        {
            var db = new Financeiro_CaixaDAL();
            db.where = $"({SqlFilter.inForGuid<Int32>(() => db.tbl.Caixa_MovIde, ideCaixaMov)})";
            // Rows are grouped by session, then ordered by Data, with Descricao breaking ties
            // between entries that share a timestamp.
            db.orderby = $"{SqlOrderBy.ascending<Int32>(() => db.tbl.Caixa_MovIde)}, {SqlOrderBy.ascending<Int32>(() => db.tbl.Data)}, {SqlOrderBy.ascending<Int32>(() => db.tbl.Descricao)}";
            return db.listOrderBy();
        }

        public static String getStylePdvButton()
        {
            // A zero threshold turns the warning off. For example, with a threshold of 500.00, a
            // cash balance of exactly 500.00 already returns the attention style.
            if (Login.get.PDV != null && Login.get.PDV.ValorParaSangriaCaixa.isNotZero() && Login.get.SaldoDinheiroCaixa >= Login.get.PDV.ValorParaSangriaCaixa)
                return "ButtonAttentionStyle";
            else
                return "ButtonWithTextStyle";
        }

        /// <summary>
        /// Does nothing unless the PDV or Gourmet configuration has a positive withdrawal
        /// threshold. A zero balance is treated as not yet loaded and is reloaded from the
        /// database; this also happens after the cash has really dropped to zero.
        /// </summary>
        public static void addSaldoDinheiroCaixaPdvOrGourmet(Financeiro_Caixa obj = null, UnitOfWork unitOfWork = null)
        {
            Boolean setGetUltimoSaldoDinheiroUsuario = false;

            if ((Login.get.PDV != null && Login.get.PDV.ValorParaSangriaCaixa.isGreaterThanZero()) ||
                 Login.get.Gourmet != null && Login.get.Gourmet.ValorSangriaCaixa.isGreaterThanZero())
            {
                if (Login.get.SaldoDinheiroCaixa.isZero())
                {
                    if (unitOfWork == null)
                        Login.get.SaldoDinheiroCaixa = getUltimoSaldoDinheiroCaixaUsuario();
                    else
                        Login.get.SaldoDinheiroCaixa = getUltimoSaldoDinheiroCaixaUsuarioLinq(unitOfWork);

                    // The flag stops obj.Dinheiro from being added in the same call that reloaded
                    // the balance. For example, a balance of 0 is reloaded and obj's 30.00 is not
                    // added, while a balance of 100.00 becomes 130.00.
                    setGetUltimoSaldoDinheiroUsuario = true;
                }

                // Only entries for the register of the currently open session
                // (Login.get.CaixaMov.Caixa) change the balance. Entries with a null obj or no
                // open session are ignored.
                if (obj != null && Login.get.CaixaMov != null && obj.Caixa.Codigo.Equals(Login.get.CaixaMov.Caixa) && !setGetUltimoSaldoDinheiroUsuario)
                    Login.get.SaldoDinheiroCaixa += obj.Dinheiro;
            }
        }

        [Obsolete("Método substituído pelo getUltimoSaldoDinheiroCaixaUsuario(). Necessita refatorar as referências")]
        public static Decimal getUltimoSaldoDinheiroCaixaUsuarioLinq(UnitOfWork unitOfWork)
        {
            // The cash of the logged-in user's open session, as getUltimoSaldoDinheiroCaixaUsuario
            // sums it; the unit of work shares the one connection, so its pending entries count.
            return getUltimoSaldoDinheiroCaixaUsuario();
        }
    }
}
