/*
 * Reverses till (caixa) entries and reads till data for synchronisation and reports. Reversing a
 * financial account builds one new ENTRADA till entry in the till's open session, fills the
 * payment fields with sign-flipped amounts, saves it, and then removes the bank movements tied to
 * that account. Reversing a bank line writes one counter-entry for each till entry linked under
 * it, then undoes the settlement of the accounts pointing at it. Both reversals start from
 * createFinanceiroCaixaForEstorno, which reads the current login (Login.get) for branch, machine
 * and version, and copies the TokenBridge of the till row named by Ide_Destino. The other two
 * methods are read-only queries built with the DAL filter and parameter helpers.
 */
using DAL;
using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {


        /// <summary>
        /// Returns the till rows whose Data_Alteracao falls inside BridgeBLL.DateRangeToSync and
        /// whose TokenBridge is the current login's. The "IN"/"FN" suffixes passed to
        /// SqlFilter.between must match the names given to SqlFilter.get, or the range ends are
        /// left unbound.
        /// </summary>
        public static List<Financeiro_Caixa> listAllBridge()
        {
            Financeiro_CaixaDAL db = new Financeiro_CaixaDAL();
            db.where =
                SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") + @" AND 
                          " +
                SqlFilter.equal(() => db.tbl.TokenBridge);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"),SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"),SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.TokenBridge)
            };

            return db.list();
        }

        /// <summary>
        /// Builds an unsaved counter-entry whose money fields stay at their defaults for the caller
        /// to fill. It is always typed ENTRADA, so the direction of the reversal lives only in the
        /// signs of the amounts.
        /// </summary>
        private static Financeiro_Caixa createFinanceiroCaixaForEstorno(Financeiro_Conta conta)
        {
            Financeiro_Caixa item = new Financeiro_Caixa();
            // The session lookup's result is dereferenced directly, so if it returns null this
            // throws NullReferenceException before anything is built.
            item.Caixa_MovIde = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(conta.Caixa__Codigo, Login.get.Filial.Codigo, FiltrarCaixa.MostrarTodosCaixasDasFiliais).Ide;

            item.Ide = Guid.NewGuid();
            item.Filial = Login.get.Filial;
            item.Caixa = conta.Caixa;
            item.Usuario_Caixa = conta.FuncionarioQuitacao;
            item.Movimento__Ide = conta.Movimento__Ide;
            item.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.ENTRADA.toStringDescription();
            item.Data_Alteracao = DateTime.Now;
            item.Data = DateTime.Now;
            item.Machine_Name = Login.get.Machine_Name;
            item.Versao = Login.get.AppVersion;
            item.Save_Machine_Mac = Login.get.Machine_Mac;
            item.Machine_Mac_Alteracao = Login.get.Machine_Mac;
            item.Machine_Name_Alteracao = Login.get.Machine_Name;
            item.Descricao = "Estorno Financeiro Conta. Cliente: " + conta.Cliente__Nome;

            // Inherits the TokenBridge of the till row whose Ide equals conta.Ide_Destino, which
            // keeps the counter-entry in the same bridge scope as the row it reverses.
            item.TokenBridge = getTokenBridgeByIde(conta.Ide_Destino);

            return item;
        }

        /// <summary>
        /// Writes one till counter-entry for a settled or unsettled account, choosing the fields by
        /// payment kind and settlement route. Accounts that are neither receivables nor cash
        /// payables write nothing, and only bank payables among them lose their bank movements.
        /// </summary>
        public static void estonarFinanceiroCaixaByFinanceiroConta(Financeiro_Conta conta)
        {

            if (conta.isReceber() || conta.isDinheiroContaPagar())
            {
                Financeiro_Caixa item = createFinanceiroCaixaForEstorno(conta);

                // When valInicializarCaixa reports the till needs initialising, it is opened for
                // the settling employee first, and the item's two dates are taken again so the
                // reversal is not stamped earlier than that initialisation.
                if (valInicializarCaixa(Login.get.Filial.Codigo, conta.Caixa.Codigo, DateTime.Now, item.Caixa_MovIde))
                {
                    setInicializarCaixa(Login.get.Filial.Codigo, conta.Caixa, DateTime.Now, conta.FuncionarioQuitacao);
                    item.Data_Alteracao = item.Data = DateTime.Now;
                }

                // A receivable gave money to the till, so its reversal is negative; a payable took
                // it out, so its reversal is positive. Example: receivable with Valor_Final 100
                // gives valorCalc -100; payable with 100 gives +100.
                decimal valorCalc = conta.isReceber() ? conta.Valor_Final.toNegativeValue() : conta.Valor_Final.toPositiveValue();

                // Cash installments and cash payables touch only the cash field.
                if (conta.isDinheiroParcelado() || conta.isDinheiroContaPagar())
                    item.Dinheiro += valorCalc;
                else if (conta.isCheque())
                {
                    // A cheque settled in cash takes the money back out of cash and puts the
                    // cheque back as open. Example: receivable for 100 gives Dinheiro -100 and
                    // Cheque +100.
                    if (conta.isQuitadoDinheiro())
                    {
                        item.Dinheiro += valorCalc;
                        item.Cheque += valorCalc.toPositiveValue();
                    }
                    else if (conta.isQuitadoContaBancaria())
                    {
                        // Same pattern as cash, but the money leaves the bank field; the bank
                        // movements themselves are deleted after save.
                        item.ContaBancaria += valorCalc;
                        item.Cheque += valorCalc.toPositiveValue();
                    }
                    else if (conta.isQuitadoContaPagarChequeCliente())
                        item.Cheque += valorCalc.toPositiveValue();
                    else if (conta.isRenegociado())
                        item.Cheque += valorCalc.toPositiveValue();
                    else
                        item.Cheque += valorCalc;
                }
                else if (conta.isPix())
                {
                    // Pix follows the cheque pattern: the settlement field gets valorCalc and the
                    // Pix field is reopened with a positive amount.
                    if (conta.isQuitadoDinheiro())
                    {
                        item.Dinheiro += valorCalc;
                        item.Pix += valorCalc.toPositiveValue();
                    }
                    else if (conta.isQuitadoContaBancaria())
                    {
                        item.ContaBancaria += valorCalc;
                        // Here the Pix amount is read from conta.Valor, while the bank side uses
                        // valorCalc derived from Valor_Final.
                        item.Pix += conta.Valor.toPositiveValue();
                    }
                    else if (conta.isRenegociado())
                        item.Pix += valorCalc.toPositiveValue();
                    else
                        item.Pix += valorCalc;
                }
                else if (conta.isCartao())
                {
                    // Card fields use conta.Valor, while cash and bank use valorCalc from
                    // Valor_Final. Example: receivable with Valor 100 and Valor_Final 97 settled
                    // in cash gives Dinheiro -97 and Cartao +100.
                    decimal valor = conta.isReceber() ? conta.Valor.toNegativeValue() : conta.Valor.toPositiveValue();

                    if (conta.isQuitadoDinheiro())
                    {
                        item.Dinheiro += valorCalc;
                        item.Cartao += valor.toPositiveValue();

                        // Besides the Cartao total, exactly one of voucher, credit or debit gets
                        // the same amount; Voucher is tested first, so a voucher administrator
                        // counts as voucher even if it is also credit.
                        if (conta.AdministradoraCartao.Voucher)
                            item.CartaoVoucher += valor.toPositiveValue();
                        else if (conta.AdministradoraCartao.isCredito())
                            item.Cartao_Credito += valor.toPositiveValue();
                        else
                            item.Cartao_Debito += valor.toPositiveValue();
                    }
                    else if (conta.isQuitadoContaBancaria())
                    {
                        item.ContaBancaria += valorCalc;
                        item.Cartao += valor.toPositiveValue();

                        if (conta.AdministradoraCartao.Voucher)
                            item.CartaoVoucher += valor.toPositiveValue();
                        else if (conta.AdministradoraCartao.isCredito())
                            item.Cartao_Credito += valor.toPositiveValue();
                        else
                            item.Cartao_Debito += valor.toPositiveValue();
                    }
                    else if (conta.isRenegociado())
                    {
                        item.Cartao += valor.toPositiveValue();

                        if (conta.AdministradoraCartao.Voucher)
                            item.CartaoVoucher += valor.toPositiveValue();
                        else if (conta.AdministradoraCartao.isCredito())
                            item.Cartao_Credito += valor.toPositiveValue();
                        else
                            item.Cartao_Debito += valor.toPositiveValue();
                    }
                    else
                    {
                        // An unsettled card keeps the signed amount (negative for a receivable) in
                        // the total and in one sub-field.
                        item.Cartao += valor;

                        if (conta.AdministradoraCartao.Voucher)
                            item.CartaoVoucher += valor;
                        else if (conta.AdministradoraCartao.isCredito())
                            item.Cartao_Credito += valor;
                        else
                            item.Cartao_Debito += valor;
                    }
                }
                else if (conta.isBoleto())
                {
                    // Boleto, carnê and carteira share one shape: the settlement field when
                    // settled in cash or bank, otherwise their own installment field.
                    if (conta.isQuitadoDinheiro())
                        item.Dinheiro += valorCalc;
                    else if (conta.isQuitadoContaBancaria())
                        item.ContaBancaria += valorCalc;
                    else
                        item.Parcelamento_Boleto += valorCalc;
                }
                else if (conta.isCarnet())
                {
                    if (conta.isQuitadoDinheiro())
                        item.Dinheiro += valorCalc;
                    else if (conta.isQuitadoContaBancaria())
                        item.ContaBancaria += valorCalc;
                    else
                        item.Parcelamento_Carne += valorCalc;
                }
                else if (conta.isCarteira())
                {
                    if (conta.isQuitadoDinheiro())
                        item.Dinheiro += valorCalc;
                    else if (conta.isQuitadoContaBancaria())
                        item.ContaBancaria += valorCalc;
                    else
                        item.Parcelamento_Carteira += valorCalc;
                }
                else if (conta.isAllOutros())
                {
                    // Bank-type accounts reverse against the bank field and everything else in
                    // this group against Outros; their bank movements are deleted here, before the
                    // till entry is saved.
                    if (conta.isContaBancaria() || conta.isContaBancariaContaAPagar())
                        item.ContaBancaria += valorCalc;
                    else
                        item.Outros += valorCalc;

                    if (conta.isContaBancaria() || conta.isContaBancariaParcelado() || conta.isContaBancariaContaAPagar())
                        ContaBancariaMovBLL.delListContaBancariaMovByIdeFinanceiroConta(conta.Ide);
                }

                // Bank-settled accounts lose their bank movements only after the counter-entry is
                // saved.
                save(item);

                if (conta.isQuitadoContaBancaria())
                    ContaBancariaMovBLL.delListContaBancariaMovByIdeFinanceiroConta(conta.Ide);
            }
            else if (conta.isContaBancariaContaAPagar())
                ContaBancariaMovBLL.delListContaBancariaMovByIdeFinanceiroConta(conta.Ide);

        }

        /// <summary>
        /// A bank line deleted ("Excluir" of the statement) undoes its own part of each till entry
        /// linked under it, by a counter-entry in the till's open session: the cheques, cards or Pix
        /// it deposited (which open again in the till), else its cash.
        /// </summary>
        public static void estornarFinanceiroCaixaByContaBancariaMov(ContaBancariaMov contaBancariaMov)
        {
            // Only accounts sent to the till screen are taken; the first of them decides which
            // payment group every linked entry reverses.
            List<Financeiro_Conta> contas = Financeiro_ContaBLL.listFinanceiroContabyIdeDestino(contaBancariaMov.Ide).Where(i => Financeiro_Conta.TELA_LINK.Caixa.ToString().Equals(i.Tela_Destino)).ToList();

            // Each till entry linked as a child of this bank line gets its own counter-entry.
            foreach (Financeiro_Caixa caixa in listFinanceiroCaixaByIdes(Financeiro_Caixa_LinkBLL.listLinkPai(contaBancariaMov.Ide).Select(i => i.Ide_Filho).ToList()))
            {
                Financeiro_Caixa item = createFinanceiroCaixaForEstorno(new Financeiro_Conta { Caixa = caixa.Caixa, FuncionarioQuitacao = Login.get.copyUser, Ide_Destino = caixa.Ide });
                item.Descricao = "Estorno " + contaBancariaMov.Descricao;

                // Exactly one group is negated, by assignment, from the linked entry's own values.
                // Example: an entry with Cheque 250 and a cheque account gives a counter-entry
                // with Cheque -250 and every other field at its default.
                if (contas.isEmpty())
                    item.Dinheiro = -caixa.Dinheiro;
                else if (contas[0].isCheque())
                    item.Cheque = -caixa.Cheque;
                else if (contas[0].isPix())
                    item.Pix = -caixa.Pix;
                else
                    (item.Cartao, item.Cartao_Credito, item.Cartao_Debito, item.CartaoVoucher) = (-caixa.Cartao, -caixa.Cartao_Credito, -caixa.Cartao_Debito, -caixa.CartaoVoucher);

                // Unlike the account reversal, no valInicializarCaixa check runs before writing
                // here.
                setMovCaixa(item);
            }

            // Settlements are undone only after every counter-entry is written; with no matching
            // accounts nothing is undone.
            contas.ForEach(Financeiro_ContaBLL.desefetivaQuitacaoForContaBancaria);
        }

        /// <summary>
        /// Reads the single TokenBridge column of the till row with the given Ide, returned through
        /// execScalarGuid.
        /// </summary>
        private static Guid getTokenBridgeByIde(Guid ide)
        {
            Financeiro_CaixaDAL db = new Financeiro_CaixaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.TokenBridge);
            // If the filter helper yields null, the where becomes an empty string rather than
            // null.
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
            };

            return db.execScalarGuid();
        }

        /// <summary>
        /// Sums the "Outros" detail of sales, returns and purchases for the given till sessions,
        /// one row per operation type and financial type, largest total first.
        /// </summary>
        public static List<Entity.Models.View.CaixaResumoDeMovimentosViewModels.DetalhamentoCampoOutrosViewModel>
            listDetalhamentoCampoOutrosVendaByCaixaMov(IEnumerable<Guid> idesCaixaMov)
        {
            DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL.DetalhamentoCampoOutrosDAL db =
                new DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL.DetalhamentoCampoOutrosDAL();

            // The summed value is produced by
            // getIifDetalhamentoOutrosSomaValorVendasDevolucoesAndCompras and aliased as the
            // Movimento_Financeiro Valor column, which the order by and the fill method refer to.
            db.select = $@"{SqlField.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao)},
                           {SqlField.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo)},
                        SUM({getIifDetalhamentoOutrosSomaValorVendasDevolucoesAndCompras(db)}) AS {SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor)}";

            // Till rows join their movement by Movimento__Ide, and the movement joins its
            // financial lines, so a movement with several financial lines contributes one row per
            // line to the sum.
            db.join =
                SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroCaixaDR.TABLE_ALIAS, () => db.tbl.FinanceiroCaixaDR.MovimentoDR.Ide, () => db.tbl.FinanceiroCaixaDR.Movimento__Ide, db.tbl.FinanceiroCaixaDR.MovimentoDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, () => db.tbl.FinanceiroCaixaDR.MovimentoDR.Ide, "");

            // Keeps effective, not reversed movements of sale/return/purchase type whose till row
            // has non-zero Outros, whose financial type is one of the "Outros" fields and whose
            // session is in idesCaixaMov, and drops rows of either status __NI__.
            db.where =
                SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Efetivado) + @" AND
                          " + SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Desefetivado) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaDevolucaoOuCompra()) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaDR.Outros) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo, Entity.Models.View.CaixaResumoDeMovimentosViewModels.DetalhamentoCampoOutrosViewModel.getCamposOutros()) + @" AND 
                          " + SqlFilter.inForGuid(() => db.tbl.FinanceiroCaixaDR.Caixa_MovIde, idesCaixaMov) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Status);

            // sqlParameterList is the same list object as db.param, so AddRange extends the
            // parameters already held there instead of replacing them.
            List<System.Data.SqlClient.SqlParameter> sqlParameterList = db.param;
            List<System.Data.SqlClient.SqlParameter> list = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Tipo), System.Data.SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo), System.Data.SqlDbType.VarChar, Financeiro_Conta.TIPO.DINHEIRO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Status), System.Data.SqlDbType.Int, EnumExtension.toInt(Util.Enumerators.Registro.Status.__NI__)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Outros), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Status), System.Data.SqlDbType.Int, EnumExtension.toInt(Util.Enumerators.Registro.Status.__NI__))
            };
            sqlParameterList.AddRange(list);
            // Grouping must repeat both non-aggregated select columns, or SQL Server rejects the
            // query.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao)},
                            {SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo)}";

            // Sorts by the summed alias, largest total first.
            db.orderby =
                SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor) + @" DESC ";

            // buildIndexJoinVendas and fillVendas map the grouped rows into the view model list.
            return db.listJoinGroupOrderBy(db.tbl.buildIndexJoinVendas, db.tbl.fillVendas);
        }


    }
}
