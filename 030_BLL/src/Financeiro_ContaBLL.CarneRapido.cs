/*
 * Builds filtered queries over financial account records and runs them through
 * Financeiro_ContaDAL: one method returns a list of receivables and three return counts. Each
 * method creates its own DAL object, fills its select, join, where, param and orderby fields, and
 * then calls a list or count method on it. Each filter adds a placeholder to the where text and a
 * parameter with the matching name, so the two must be changed together. Every query excludes
 * records whose Status is EXCLUIDO, and the three counts also restrict to the logged-in user's
 * branch through Login.get.Filial.Codigo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Extensions;
using DAL;
using DAL.DataRecords;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;

using static Util.Enumerators.Registro;

namespace BLL
{
  public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Returns receivable accounts with the given tipo and situacao, which are always filtered
        /// on. Every other argument adds a filter only when it holds a real value: filial 0, a
        /// default date, an empty Guid or sequencia 0 leaves that filter out. For example, passing
        /// only datain returns every matching receivable due on or after that moment.
        /// </summary>
        public static List<Financeiro_Conta> listRecebiveisCarneRapido(DateTime datain, DateTime datafn, string tipo, string situacao, Guid cliente, DateTime emiin, DateTime emifn, Guid funcionario, int sequencia, int filial = 0)
        {

            var dao = new Financeiro_ContaDAL();

            // The select and join both come from the table's client-join helpers, so the client
            // columns are there for listJoinClienteOrderBy to read.
            dao.select = dao.tbl.selectJoinCliente();
            dao.join = dao.tbl.joinCliente();
            // The base conditions are wrapped in parentheses so that each optional clause appended
            // later joins them with AND. The four placeholders pair with the four parameters
            // created next.
            dao.where = @"(" + SqlFilter.equal(() => dao.tbl.Pagar_Receber) + @"
                       AND " + SqlFilter.equal(() => dao.tbl.Tipo) + @"
                       AND " + SqlFilter.equal(() => dao.tbl.Situacao) + @"
                       AND " + SqlFilter.notEqual(() => dao.tbl.Status) + ")";
            dao.param = new List<SqlParameter> {
                             SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()) ,
                             SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Tipo), System.Data.SqlDbType.VarChar, tipo) ,
                             SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Situacao), System.Data.SqlDbType.VarChar, situacao) ,
                             SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Status), System.Data.SqlDbType.Int, Status.EXCLUIDO.toInt())
                             };

            if (filial.isNotZero())
            {
                dao.where += " AND (" + SqlFilter.equal(() => dao.tbl.Filial__Codigo) + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial));
            }

            if (datain.isNotDefaultDate())
            {
                // The "IN" and "FN" aliases give the lower and upper bound on the same column
                // different parameter names, so both can appear in one query.
                dao.where += " AND (" + SqlFilter.greaterEqual(() => dao.tbl.Vencimento, aliasParameter: "IN") + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Vencimento, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, datain));
            }

            if (datafn.isNotDefaultDate())
            {
                dao.where += " AND (" + SqlFilter.lessEqual(() => dao.tbl.Vencimento, aliasParameter: "FN") + ")";
                // endOfDay moves the upper bound to the end of the given day, so an account due
                // late on that last day still matches.
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Vencimento, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, datafn.endOfDay()));
            }

            if (emiin.isNotDefaultDate())
            {
                dao.where += " AND (" + SqlFilter.greaterEqual(() => dao.tbl.Emissao, aliasParameter: "IN") + ")";
                // The "IN" passed here must be the same alias used in the where clause above, or
                // the placeholder would have no parameter bound to it.
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Emissao, "IN"), System.Data.SqlDbType.DateTime, emiin));
            }

            if (emifn.isNotDefaultDate())
            {
                dao.where += " AND (" + SqlFilter.lessEqual(() => dao.tbl.Emissao, aliasParameter: "FN") + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Emissao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, emifn.endOfDay()));
            }

            if (cliente.isNotEmpty())
            {
                dao.where += " AND (" + SqlFilter.equal(() => dao.tbl.Cli_For__Ide) + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, cliente));
            }

            if (funcionario.isNotEmpty())
            {
                dao.where += " AND (" + SqlFilter.equal(() => dao.tbl.Vendedor__Ide) + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, funcionario ));
            }

            if (sequencia.isNotZero())
            {
                dao.where += " AND (" + SqlFilter.equal(() => dao.tbl.Sequencia) + ")";
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Sequencia), System.Data.SqlDbType.Int, sequencia));
            }

            // Results are ordered by due date, and sequence breaks ties between accounts with the
            // same due date.
            dao.orderby = SqlOrderBy.ascending(() => dao.tbl.Vencimento) + ", " + SqlOrderBy.ascending(() => dao.tbl.Sequencia);
            return dao.listJoinClienteOrderBy();
        }


        /// <summary>
        /// Counts receivables that are still open (ABERTA) and not deleted in the logged-in branch,
        /// taking no arguments.
        /// </summary>
        public static int countRecebiveisEmAberto()
        {
            var dao = new Financeiro_ContaDAL();


            dao.where = SqlFilter.notEqual(() => dao.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Pagar_Receber) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Situacao) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Filial__Codigo);

            // SqlClient binds parameters by name, so this list does not have to follow the order
            // of the conditions in the where text.
            dao.param = new List<SqlParameter> {SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Situacao), System.Data.SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)};

            return dao.count();
        }

        /// <summary>
        /// Same query as countRecebiveisEmAberto except that Pagar_Receber is PAGAR, so it counts
        /// open payables instead.
        /// </summary>
        public static int countContaPagarEmAberto()
        {
            var dao = new Financeiro_ContaDAL();


            dao.where = SqlFilter.notEqual(() => dao.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Pagar_Receber) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Situacao) + @" AND 
                          " + SqlFilter.equal(() => dao.tbl.Filial__Codigo);

            dao.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Situacao), System.Data.SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                                                SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)};

            return dao.count();
        }

        /// <summary>
        /// Counts open, non-deleted receivables of the given tipo that are linked to cash register
        /// codigoCaixa in the logged-in branch. The branch comes from the login, not from an
        /// argument.
        /// </summary>
        public static int countFinanceiroContaRetiradaCaixa(int fililal, int codigoCaixa, string tipo, bool filtrarAdministradoraCartaoPix = false)
        {

            // Because the join is INNER, only accounts whose AdministradoraCartao__Ide matches a
            // card-administrator row are counted, whatever the tipo.
            var dao = new Financeiro_ContaDAL();
            //Incluindo a flag Pix da adm Cartão na query
            dao.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, dao.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => dao.tbl.AdministradoraCartaoDR.Ide, () => dao.tbl.AdministradoraCartao__Ide, dao.tbl.TABLE_ALIAS) ?? "";

            dao.where = SqlFilter.notEqual(() => dao.tbl.Status) + @" AND
                            " + SqlFilter.equal(() => dao.tbl.Pagar_Receber) + @" AND
                            " + SqlFilter.equal(() => dao.tbl.Situacao) + @" AND
                            " + SqlFilter.equal(() => dao.tbl.Tipo) + @" AND
                            " + SqlFilter.equal(() => dao.tbl.Caixa__Codigo) + @" AND
                            " + SqlFilter.equal(() => dao.tbl.Filial__Codigo);



            dao.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                                                     SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                                                     SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Situacao), System.Data.SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                                                     SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Tipo), System.Data.SqlDbType.VarChar, tipo),
                                                     SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Caixa__Codigo), System.Data.SqlDbType.Int, codigoCaixa),
                                                     SqlDbParameter.create(SqlFilter.get(() => dao.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)};


            // tipo must not be null, because Equals is called on it. The Pix filter applies only
            // to card accounts: with the default false, a CARTAO count covers only administrators
            // whose Pix flag is off.
            if (tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()))
            {
                dao.where += @" AND " + SqlFilter.equal(() => dao.tbl.AdministradoraCartaoDR.Pix);
                dao.param.Add(SqlDbParameter.create(SqlFilter.get(() => dao.tbl.AdministradoraCartaoDR.Pix), System.Data.SqlDbType.Bit, filtrarAdministradoraCartaoPix));
            }
            
            // countJoin is called here, not count, because this query carries the administrator
            // join that the Pix filter relies on.
            return dao.countJoin();
        }
    }
}
