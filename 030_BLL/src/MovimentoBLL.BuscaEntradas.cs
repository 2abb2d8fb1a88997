/*
 * Builds MovimentoDAL queries over movements. Each query starts from a base WHERE and parameter
 * list, then appends optional filters, and each shown filter adds " AND condition" and its
 * parameter only when its value is given. The paged customer history and its Total_Final sum share
 * one builder, so both always cover the same rows. The entries search selects each movement with
 * its operation, customer, seller and fiscal documents, and can also match the complement of one
 * product row through an OUTER APPLY.
 */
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
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Base filter for a customer's history: rows not marked Excluido whose Tipo equals
        /// tipoMovimento, within the emission date range, limited to the customer when its ide is
        /// not empty. The caller still has to set the select or field.
        /// </summary>
        public static MovimentoDAL createDalForHistoricoCliente(DateRangeVr dateRange, string tipoMovimento, Guid clienteIde)
        {
            var db = new MovimentoDAL();

            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @"
                       AND " + SqlFilter.equal(() => db.tbl.Tipo);

            // The list must exist before filterDatas and filterCliente run, because those helpers
            // append their parameters to it.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipoMovimento),
            };

            filterDatas(db, TipoData.Emissao, dateRange);

            filterCliente(db, clienteIde);

            return db;
        }

        public static List<Movimento> listHistoricoCliente(DateRangeVr dateRange, Guid clienteIde, string tipoMovimento, string orderBy, int skip, int take)
        {
            var db = createDalForHistoricoCliente(dateRange, tipoMovimento, clienteIde);

            db.tbl.NeedsVendedor = true;
            db.select = db.tbl.allFieldsForJoinSearch();
            db.join = db.tbl.joinForSearch(Movimento.TIPO_TRATAMENTO_MOVIMENTO.ListHistoricoCliente);

            // An empty orderBy falls back to ascending Data; a given one is used as the ORDER BY
            // text as it stands.
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Data) : orderBy;
            db.take = take;
            db.skip = skip;
            // Rows are paged with skip and take, then built by the join-search index and fill
            // methods that match the select and join set above.
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinSearch, db.tbl.fillJoinSearch);
        }

        public static decimal sumTotalFinalMovimento(DateRangeVr dateRange, Guid clienteIde, string tipoMovimento)
        {
            var db = createDalForHistoricoCliente(dateRange, tipoMovimento, clienteIde);

            // Replaces the row list with the sum of Total_Final over the same filter. Only the
            // customer table is joined, through a LEFT join, so movements without a customer still
            // count.
            db.field = SqlFunction.getSum(() => db.tbl.Total_Final, () => db.tbl.Total_Final);
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.TABLE_ALIAS);


            return db.execScalarDecimalJoin();

        }


        public static List<Movimento> listMovimentosEntrada(SuperBuscaEntradaViewParameter parameter)
        {
            var db = new MovimentoDAL();

            // The product record is created here because the OUTER APPLY and filterComplemento
            // both read its alias and columns.
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            var tipoMovimentoList = new List<string>() { Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(), Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription() };

            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.OperacaoDR.allFields()},
                           {db.tbl.Cli_ForDR.allFields()},
                           {db.tbl.VendedorDR.allFields()},
                           {db.tbl.NFeDR.allFields("NFe")}, 
                           {db.tbl.NFCeDR.allFields("NFCe")}, 
                           {db.tbl.CFeDR.allFields("CFe")}";

            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OperacaoDR.TABLE_ALIAS, () => db.tbl.Operacao__Ide, () => db.tbl.OperacaoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFe_Identificador, () => db.tbl.NFeDR.Ide, customJoinField: "NFe")} 
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.NFCeDR.TABLE_ALIAS, () => db.tbl.NFCe_Identificador, () => db.tbl.NFCeDR.Ide, customJoinField: "NFCe")}  
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CFeDR.TABLE_ALIAS, () => db.tbl.CFeIdentificador, () => db.tbl.CFeDR.Ide, customJoinField: "CFe")}";

            // The apply is joined only when a complement is searched, the same condition
            // filterComplemento checks, so its column is never referenced without the apply.
            if (parameter.Complemento.isNotEmpty())
            {
                db.join += $@"OUTER APPLY (SELECT TOP 1 * FROM {db.tbl.Movimento_ProdutoDR.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Movimento__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)}) {SqlField.onlyTableAlias(() => db.tbl.Movimento_ProdutoDR.Movimento__Ide)}";
            }

            // The where is appended to, not replaced. The excluded-status parameter is set right
            // after, so the helpers below add their parameters to the same list.
            db.where += $@"{SqlFilter.inForString(() => db.tbl.Tipo, tipoMovimentoList)} AND
                           {SqlFilter.notEqual(() => db.tbl.Status)} ";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            // filterComplemento, filterCliente, filterIde, filterIdeFuncionario and filterPedido
            // add nothing when their value is empty.
            filterComplemento(db, parameter.Complemento);

            filterCliente(db, parameter.ClienteIde);
            filterIde(db, parameter.Ide);
            filterIdeFuncionario(db, parameter.FuncionarioIde);
            filterDatas(db, TipoData.Emissao, parameter.DateRange);
            filterOperacao(db, parameter.OperacaoCodigo);
            filterSituacao(db, parameter.Situacao);
            filterTipoBuscaMovimento(db, parameter.Efetivacao);
            filterNota(db, parameter.RangeNumeroNota);
            filterNotaFornecedorEntrada(db, parameter.RangeNumeroNotaFornecedor);
            filterSequencia(db, parameter.Sequencia);
            filterFilial(db, parameter.Filial);
            filterPedido(db, parameter.Pedido);

            // Without a given order, rows come with the highest Sequencia first.
            db.orderby = parameter.OrderBy.isNotEmpty() ? parameter.OrderBy : SqlOrderBy.descending(() => db.tbl.Sequencia);
            db.skip = parameter.Skip;
            db.take = parameter.Take;

            // Rows are built by the entries index and fill methods, which match the wider select
            // above.
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinEntradas, db.tbl.fillEntradas);
        }

        /// <summary>
        /// The complement of the movement's first item (the OUTER APPLY the caller joins): "*a*b"
        /// holds each part, else it is the text itself.
        /// </summary>
        private static void filterComplemento(MovimentoDAL db, string complemento)
        {
            if (complemento.isNotEmpty())
            {
                // A leading * switches to pattern mode: "*ab*cd" is upper-cased, stripped of the
                // star and split into "AB" and "CD", which all go to likeAll with no parameter
                // added. Without the star, the text is compared for equality as a VarChar
                // parameter, and its case is kept.
                if (complemento.Substring(0,1).Equals("*"))
                {
                    var splitedComplemento = complemento.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND {SqlFilter.likeAll(() => db.tbl.Movimento_ProdutoDR.Complemento, splitedComplemento)}";

                }
                else
                {
                    db.where += $@" AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Complemento)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Complemento), SqlDbType.VarChar, complemento));
                }

            }
        }

        private static void filterCliente(MovimentoDAL db, Guid ideCliente)
        {
            // An empty ide adds no condition, so the search is not limited to one customer.
            if (ideCliente.isEmpty()) return;

            db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, ideCliente));
        }

        private static void filterIde(MovimentoDAL db, Guid ide)
        {
            if (ide.isEmpty()) return;

            db.where += " AND " + SqlFilter.equal(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide));
        }

        private static void filterIdeFuncionario(MovimentoDAL db, Guid ideFuncionario)
        {
            if (ideFuncionario.isEmpty()) return;

            // The staff filter matches the movement's Vendedor__Ide column.
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor__Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, ideFuncionario));
        }

        private static void filterVendedor2(MovimentoDAL db, Guid vendedor2Ide)
        {
            if (vendedor2Ide.isEmpty()) return;

            db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor2__Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor2__Ide), SqlDbType.UniqueIdentifier, vendedor2Ide));
        }

        private static void filterPedido(MovimentoDAL db, string pedidoNumero)
        {
            if (pedidoNumero.isNotEmpty())
            {

                // Same pattern rule as filterComplemento, applied to xPed: "*12*ab" gives the
                // parts "12" and "AB" for likeAll, while plain text must equal xPed exactly.
                if (pedidoNumero.Substring(0,1).Equals("*"))
                {
                    var splitedPedido = pedidoNumero.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND " + SqlFilter.likeAll(() => db.tbl.xPed, splitedPedido);
                }
                else 
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.xPed);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.xPed), SqlDbType.VarChar, pedidoNumero));
                }
               
            }
        }
    }
}
