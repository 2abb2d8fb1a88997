/*
 * Builds and runs one SQL query that lists receivable accounts (Pagar_Receber set to RECEBER,
 * Status not EXCLUIDO). The query joins client, account plan and card administrator rows. A single
 * Financeiro_ContaDAL instance holds the query parts. The method fills its select, join, where,
 * param and orderby strings step by step, then hands them to listJoinOrderBy. Each optional
 * argument adds one AND condition, plus a parameter where needed, only when it holds a non-default
 * value. So an argument left at zero, empty or null drops that filter rather than matching
 * nothing.
 */
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using static Entity.Financeiro_Conta;
using Util.Collections;
using Util.Enumerators;

namespace BLL {

    public partial class Financeiro_ContaBLL {

        /// <summary>
        /// Returns the receivables that pass every supplied filter, sorted by Vencimento. tipoData
        /// picks which date column dataRange applies to. dataRange must be non-null whenever
        /// tipoData equals Vencimento, Emissao or Quitacao, because those branches read its dates
        /// directly.
        /// </summary>
        public static List<Entity.Financeiro_Conta> listRecebiveisByTipo(int tipoData, DateRangeVr dataRange, List<String> tipo, Guid cliente, int filial = 0, List<string> situacao = null, int plano = 0, string numBoleto = "", Guid admCartao = default(Guid), int caixa = 0, DateRangeVr emissao = null, int sequencia = 0, int codigoBanco = 0, List<int> listIntSituacaoSpc = null, string descricaoConta = "", List<string> tipoConta = null, Guid funcionarioIde = default(Guid))
        {
            var orderby = string.Empty;
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();

            // Selects every column of the account table and of the three joined tables, so the
            // fill delegate passed at the end can build the related objects from the same row.
            db.select = $@"{db.tbl.allFields()}, 
                           {db.tbl.ClienteDR.allFields()},
                           {db.tbl.PlanoConta1DR.allFields()},
                           {db.tbl.AdministradoraCartaoDR.allFields()}";
            // The card administrator join is a LEFT JOIN, so accounts with no administrator are
            // still returned, with those columns null.
            db.join = $@"{db.tbl.joinCliente()}
                         {db.tbl.joinPlanoConta()}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide)}";

            // Base conditions every row must meet; their two parameters are created right below
            // with matching names from SqlFilter.get.
            db.where = $@"{SqlFilter.equal(()=> db.tbl.Pagar_Receber)} AND 
                          {SqlFilter.notEqual(()=> db.tbl.Status)}";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
            };

            // An empty or null tipo list adds no type restriction at all. inForString is given the
            // values themselves and no parameter is added for them.
            if (tipo?.Any() ?? false) {
                db.where += $@" AND {SqlFilter.inForString(()=> db.tbl.Tipo, tipo)}";
            }

            // Only runs when CTRE is among the requested types and tipoConta has entries. DESPESA
            // is appended to tipoConta first. The condition is ANDed with the Tipo filter above,
            // so with tipo = [CTRE] and tipoConta = [X] a row needs Tipo CTRE and Tipo_Conta X or
            // DESPESA. The DSP/NFS alternative only matches if those types are also in tipo.
            if ((tipo?.Contains(Entity.Financeiro_Conta.TIPO.CTRE.toStringDescription()) ?? false) && (tipoConta?.Any() ?? false)) {
                tipoConta.Add(Entity.Financeiro_Conta.TIPO_CONTA.DESPESA.toStringDescription());

                var DefaultTypes = new List<string> {
                    Entity.Financeiro_Conta.TIPO.DSP.toStringDescription(),
                    Entity.Financeiro_Conta.TIPO.NFS.toStringDescription()
                };

                db.where += $@" AND (({SqlFilter.inForString(()=> db.tbl.Tipo_Conta, tipoConta)}) OR ({SqlFilter.inForString(()=> db.tbl.Tipo, DefaultTypes)}))";
            }

            // Only one date column is filtered, chosen by tipoData. Any other tipoData value adds
            // no date filter from dataRange.
            if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.Vencimento.toInt()))
            {
                // With both ends set this becomes a date-only BETWEEN using parameters suffixed IN
                // and FN. With only a start it is a >= condition, and with only an end a <=
                // condition. With neither set, nothing is added. The same three-way pattern
                // repeats for Emissao and Quitacao below.
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento, null, "IN", "FN")}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.greaterEqualOnlyDate(()=> db.tbl.Vencimento)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.lessEqualOnlyDate(()=> db.tbl.Vencimento)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }
            else if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.Emissao.toInt()))
            {
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate())
                {
                    db.where = $@"{db.where} AND {SqlFilter.betweenOnlyDate(()=> db.tbl.Emissao, null, "IN", "FN")}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.greaterEqualOnlyDate(()=> db.tbl.Emissao)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.lessEqualOnlyDate(()=> db.tbl.Emissao)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }
            else if (tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.Quitacao.toInt()))
            {
                if (dataRange.StartDate.isNotDefaultDate() && dataRange.EndDate.isNotDefaultDate())
                {
                    db.where = $@"{db.where} AND {SqlFilter.betweenOnlyDate(()=> db.tbl.Quitacao, null, "IN", "FN")}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "IN"), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "FN"), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
                else if (dataRange.StartDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.greaterEqualOnlyDate(()=> db.tbl.Quitacao)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao), System.Data.SqlDbType.DateTime, dataRange.StartDate));
                }
                else if (dataRange.EndDate.isNotDefaultDate()) {
                    db.where = $@"{db.where} AND {SqlFilter.lessEqualOnlyDate(()=> db.tbl.Quitacao)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao), System.Data.SqlDbType.DateTime, dataRange.EndDate));
                }
            }

            // Extra emission-date range, applied on top of the tipoData filter. It is skipped when
            // tipoData is already Emissao, since both blocks build Emissao parameters with the
            // same IN and FN suffixes.
            if(emissao != null && emissao.isValidDates() && !tipoData.Equals(Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators.Emissao.toInt()))
            {
                db.where = $@"{db.where} AND ({SqlFilter.betweenOnlyDate(()=> db.tbl.Emissao, null, "IN", "FN")})";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "IN"), System.Data.SqlDbType.DateTime, emissao.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "FN"), System.Data.SqlDbType.DateTime, emissao.EndDate));
            }

            // Zero means no branch filter.
            if (filial.isNotZero()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial));
            }

            // The boleto number is wrapped in wildcards, so "123" becomes "%123%" and matches it
            // anywhere in Nosso_Numero.
            if (numBoleto.isNotEmpty()) {
                db.where = $@"{db.where} AND {SqlFilter.like(()=> db.tbl.Nosso_Numero)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Nosso_Numero), System.Data.SqlDbType.VarChar, "%" + numBoleto + "%"));
            }

            // Like tipo, situacao values go to inForString with no parameter added here.
            if (situacao != null && situacao.Any())
            {
                db.where = $@"{db.where} AND {SqlFilter.inForString(() => db.tbl.Situacao, situacao)}";
            }

            // A default Guid for cliente means all clients.
            if (cliente.isNotEmpty()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, cliente));
            }

            // Zero for plano, caixa, sequencia or codigoBanco in the blocks below means that
            // column is not filtered.
            if(plano.isNotZero()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(()=> db.tbl.Plano_Conta__Codigo)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Plano_Conta__Codigo), System.Data.SqlDbType.Int, plano));
            }

            // A default Guid means any card administrator, including none.
            if(admCartao.isNotEmpty()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(()=> db.tbl.AdministradoraCartao__Ide)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide), System.Data.SqlDbType.UniqueIdentifier, admCartao));
            }

            if(caixa.isNotZero()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(() => db.tbl.Caixa__Codigo)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), System.Data.SqlDbType.Int, caixa));
            }

            if(sequencia.isNotZero()) {
                db.where = $@"{db.where} AND ({SqlFilter.equal(()=> db.tbl.Sequencia)})";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Sequencia), System.Data.SqlDbType.Int, sequencia));
            }

            if(codigoBanco.isNotZero()) {
                db.where = $@"{db.where} AND ({SqlFilter.equal(()=> db.tbl.Cheque_Banco__Codigo)})";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cheque_Banco__Codigo), System.Data.SqlDbType.Int, codigoBanco));
            }

            // Filters on the joined client table's SituacaoSpc column, so it relies on the client
            // join above.
            if (listIntSituacaoSpc.isNotEmpty()) {
                db.where = $@"{db.where} AND ({SqlFilter.inForInt(() => db.tbl.ClienteDR.SituacaoSpc, listIntSituacaoSpc)})";
            }

            // A description starting with "*" is split into several terms. "*abc*def" is
            // upper-cased to "*ABC*DEF", the leading star is dropped, and the split on '*' gives
            // [ABC, DEF]. Those terms go to likeAll rather than a single parameter.
            if (descricaoConta.isNotEmpty() && descricaoConta.Substring(0, 1).Equals("*"))
            {
                var inUpper = descricaoConta.ToUpper().Substring(1).Split('*').ToList();
                db.where = $@"{db.where} AND {SqlFilter.likeAll(()=> db.tbl.Descricao, inUpper, true)}";
            }
            else if (descricaoConta.isNotEmpty()) {
                db.where = $@"{db.where} AND {SqlFilter.like(()=> db.tbl.Descricao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Descricao), System.Data.SqlDbType.VarChar, descricaoConta));
            }

            // funcionarioIde is matched against the Vendedor__Ide column.
            if (funcionarioIde.isNotEmpty()) {
                db.where = $@"{db.where} AND {SqlFilter.equal(()=> db.tbl.Vendedor__Ide)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, funcionarioIde));
            }

            // orderby is still empty here, so rows are sorted by Vencimento ascending. If
            // ascending returns null, an empty string is used instead.
            db.orderby = orderby.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Vencimento) ?? string.Empty : orderby;

            // Runs the assembled query. The index and fill delegates map each joined row's column
            // positions onto the account and its client, plan and card administrator objects.
            return db.listJoinOrderBy(db.tbl.buildIndexJoinClientePlanoAdministradoraCartao, db.tbl.fillJoinClientePlanoAdministradoraCartao);
        }
    }
}
