/*
 * Settles financial accounts and answers queries about their totals and lists. Most methods here
 * build one query on a new Financeiro_ContaDAL by setting its field or select, join, where, param
 * and orderby strings, then run a single execution call. baixarContas saves the settled account
 * through baixarContasSemFinanceiro. For cheque or card accounts it then posts a cash movement
 * that holds the negated amount in the column for that payment kind. The other methods return sums
 * over given ids, accounts by id, open accounts waiting for withdrawal from a cash register, and
 * account lists with their card administrator reloaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using DAL;
using Entity;
using Util;
using Util.Extensions;
using Util.Enumerators;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.FinanceiroContaEnumerators;
using static Entity.Financeiro_Conta;
using Util.Collections;
using Newtonsoft.Json;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {

        #region ConsultasPagamentos

        /// <summary>
        /// Fornece o montante das contas informadas
        /// no parâmetro <see cref="ides"/>, respeitando o <paramref name="tipoAdministradoraCartao"/> e <paramref name="retornarVoucher"/>
        /// </summary>
        /// <param name="ides"></param>
        /// <param name="tipoAdministradoraCartao"></param>
        /// <param name="retornarVoucher"></param>
        /// <returns></returns>
        public static decimal calcValorRecebiveisCartao(List<Guid> ides, string tipoAdministradoraCartao, bool retornarVoucher = false)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            // The scalar result is the summed Valor of every row that passes the filters below.
            db.field = SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor) + "";
            // The LEFT join keeps accounts with no card administrator in the total as long as
            // neither administrator filter below is added.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartaoDR.Ide, () => db.tbl.AdministradoraCartao__Ide, db.tbl.TABLE_ALIAS) + "";
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides) + "";
            db.param = new List<SqlParameter>();
            // With a type given, both Tipo and Voucher are matched, so retornarVoucher false
            // leaves out vouchers of that type. Without a type, the voucher filter is added only
            // when retornarVoucher is true, and false puts no limit on vouchers.
            if (tipoAdministradoraCartao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Tipo) + " AND \r\n                                    " + SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Voucher);
                // Each parameter name comes from SqlFilter.get on the same column expression used
                // in SqlFilter.equal above, so the placeholder and its value line up.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Tipo), SqlDbType.VarChar, tipoAdministradoraCartao));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Voucher), SqlDbType.Bit, retornarVoucher));
            }
            else if (retornarVoucher)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Voucher);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Voucher), SqlDbType.Bit, retornarVoucher));
            }
            // The joined variant is used because the query references the joined administrator
            // table.
            return db.execScalarDecimalJoin();
        }

        /// <summary>
        /// Fornece o montante das contas informadas. Não respeita o Pix
        /// na paramentro <see cref="ides"/>
        /// </summary>
        /// <param name="ides"></param>
        /// <returns></returns>
        public static decimal calcValorRecebiveis(List<Guid> ides)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            // There is no join and no payment-kind filter, so cards, Pix, vouchers and other
            // accounts all count, for example 100 + 50 = 150 for two ids.
            db.field = SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor) + "";
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides) + "";
            return db.execScalarDecimal();
        }

        #endregion ConsultasPagamentos

        /// <summary>
        /// Fornece uma lista de <see cref="Financeiro_Conta"/> baseado na lista
        /// de ides passados no parâmetro <see cref="ides"/>.
        /// </summary>
        /// <param name="ides"></param>
        /// <returns></returns>
        public static List<Financeiro_Conta> listByIdes(List<Guid> ides)
        {
            // An empty id list returns an empty list at once, without running a query.
            if (ides.isEmpty()) return new List<Financeiro_Conta>();
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            // The IN clause is wrapped in parentheses so that later additions to the where string
            // stay grouped correctly.
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Ide, ides) + ")";
            return db.list();
        }

        /// <summary>
        /// Returns accounts of one branch, cash register and type that are still open and not
        /// marked deleted, with client, card administrator and movement columns loaded, latest due
        /// date first.
        /// </summary>
        public static List<Financeiro_ContaWrapper> listRetiradaFinanceiroConta(int filial, int caixa, string tipo, bool pix)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + @",
                            " + SqlField.get(() => db.tbl.Descricao) + @",
                            " + SqlField.get(() => db.tbl.Emissao) + @",
                            " + SqlField.get(() => db.tbl.Vencimento) + @",
                            " + SqlField.get(() => db.tbl.Situacao) + @",
                            " + SqlField.get(() => db.tbl.Valor) + @",
                            " + SqlField.get(() => db.tbl.ValorLiquido) + @",
                            " + db.tbl.ClienteDR.allFields() + @",
                            " + db.tbl.AdministradoraCartaoDR.allFields() + @",
                            " + db.tbl.MovimentoDR.allFields();
            // These are INNER joins, so accounts without a client, an administrator or a movement
            // are left out of the result.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) + @" 
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide);
            // Situacao must equal ABERTA and Status must differ from Excluido; both values are
            // bound in the parameter list below.
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND 
                            " + SqlFilter.equal(() => db.tbl.Caixa__Codigo) + @" AND
                            " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                            " + SqlFilter.equal(() => db.tbl.Situacao) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, SITUACAO.ABERTA.toStringDescription()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
                        };
            // The Pix filter applies only to type R, and for any other type the pix argument is
            // ignored.
            if (tipo.Equals(TIPO.R.toStringDescription()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Pix), SqlDbType.Bit, pix));
            }
            db.orderby = SqlOrderBy.descending(() => db.tbl.Vencimento);
            return db.listJoinRetiradaCaixa();
        }

        public static void baixarContas(Financeiro_Conta obj, bool gravaRegistroBloqueado = false)
        {
            // The branches below read Pix, Voucher and isCredito from the administrator, so it is
            // loaded when only its id is present and its name is still empty.
            if (obj.AdministradoraCartao__Ide.isNotEmpty() && obj.AdministradoraCartao.Nome.isEmpty()) obj.AdministradoraCartao = AdministradoraCartaoBLL.get(obj.AdministradoraCartao__Ide);
            // The account is saved before any cash movement is built, so if the save throws, no
            // movement is created.
            baixarContasSemFinanceiro(obj, gravaRegistroBloqueado);
            if (obj.isCheque() || obj.isCartao())
            {   //Gerar Movimento caixa
                // The movement belongs to the account's register and to the cash session that is
                // open for it. It is stamped with the current time and the logged-in user.
                Financeiro_Caixa financeiroCaixa = new Financeiro_Caixa()
                {
                    Ide = Guid.NewGuid(),
                    Filial = obj.Filial,
                    Caixa = obj.Caixa,
                    Usuario_Caixa = Login.get.copyUser,
                    Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.VD.toStringDescription(),
                    Data = DateTime.Now,
                    Descricao = string.Format("Baixa de conta cliente {0} com vencimento {1}", obj.Cliente.Codigo, obj.Vencimento.ToShortDateString()),
                    Data_Alteracao = DateTime.Now,
                    Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixaMovAbertoByCaixaAndVerifyLogin(obj.Caixa)
                };
                // Links the movement to the settled account.
                financeiroCaixa.Financeiro_Conta__Pais.Add(obj.Ide);
                // Amounts are stored negated. For Valor 150, a cheque gets Cheque = -150 and Pix
                // gets Pix = -150. Any other card gets Cartao = -150 plus exactly one of
                // CartaoVoucher, Cartao_Credito or Cartao_Debito = -150.
                if (obj.isCheque())
                    financeiroCaixa.Cheque = obj.Valor.toNegativeValue();
                else
                {
                    if (obj.AdministradoraCartao.Pix)
                        financeiroCaixa.Pix = obj.Valor.toNegativeValue();
                    else
                    {
                        financeiroCaixa.Cartao = obj.Valor.toNegativeValue();
                        // Voucher is checked before credit, so a voucher administrator never fills
                        // Cartao_Credito or Cartao_Debito.
                        if (obj.AdministradoraCartao.Voucher)
                            financeiroCaixa.CartaoVoucher = obj.Valor.toNegativeValue();
                        else if (obj.AdministradoraCartao.isCredito())
                            financeiroCaixa.Cartao_Credito = obj.Valor.toNegativeValue();
                        else
                            financeiroCaixa.Cartao_Debito = obj.Valor.toNegativeValue();
                    }
                }
                Financeiro_CaixaBLL.setMovCaixa(financeiroCaixa);
            }
        }



        /// <summary>
        /// Saves a settlement with no cash movement. checkAlteracao runs before the account is
        /// changed, and the settlement branch is taken from the logged-in branch, not from the
        /// account.
        /// </summary>
        public static void baixarContasSemFinanceiro(Financeiro_Conta obj, bool gravaRegistroBloqueado = false)
        {
            checkAlteracao(obj);
            obj.Data_Alteracao = DateTime.Now;
            obj.Quitacao_Filial__Codigo = Login.get.Filial.Codigo;
            save(obj, gravaRegistroBloqueado, false);
        }



        /// <summary>
        /// Fornece uma coleção de <see cref="Financeiro_Conta"/> baseado nos parâmetros passados,
        /// preenchendo a administradora de cartão quando o tipo for recebimento.
        /// </summary>
        /// <param name="periodo">Período de data pesquisa</param>
        /// <returns></returns>
        public static List<Financeiro_Conta> listAllFinanceiroContaAndPix(int filial, DateRangeVr periodo, PAGAR_RECEBER pagarReceber, List<string> situacao, Guid cliente, string tipo, int plano)
        {
            // Loads the account list first; administrators are replaced only for the receivable
            // type.
            var financeiroContaList = listAllFinanceiro(filial, periodo, pagarReceber, situacao, cliente, tipo, plano: plano);
            if (tipo.Equals(TIPO.R.toStringDescription()))
            {
                // Grouping by administrator id gives each distinct id once, so each administrator
                // is fetched a single time.
                List<Guid> guidList = financeiroContaList.GroupBy(i => i.AdministradoraCartao__Ide).Select(i => i.Key).ToList();
                List<AdministradoraCartao> administradoraCartaoList = AdministradoraCartaoBLL.listByCodigos(guidList);
                // Each account is matched by Codigo against the fetched administrators. An account
                // with no match is left with a null AdministradoraCartao, because FirstOrDefault
                // returns null.
                foreach (Financeiro_Conta financeiroConta in financeiroContaList)
                    financeiroConta.AdministradoraCartao = administradoraCartaoList.FirstOrDefault(i => i.Codigo.Equals(financeiroConta.AdministradoraCartao.Codigo));
            }
            return financeiroContaList;
        }
    }
}
