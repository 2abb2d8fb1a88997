/*
 * Builds and runs a grouped SQL report of invoice item totals per ICMS CST or CSOSN code, per
 * movement type and per PIS CST. createDalForRelatorio assembles the shared select, joins, filters
 * and grouping on a V4 instance from the parameter's branch, model, status and date choices. Two
 * private queries each start from that builder and add their own item filters, one for lines whose
 * product is not flagged for unbundling and one for kit item lines tied to flagged lines.
 * listNfesPorCst merges both result lists and sums rows with the same key.
 */
using Entity;
using Entity.Reports.ComercialRelatorio.DfeRelatorio;
using System;
using System.Collections.Generic;
using System.Linq;
using V4 = DAL.RelatorioDAL.ComercialRelatorioDAL.DfeRelatorioDAL.NfePorCstRelatorioDAL;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameter.RelatorioParameter.ComercialParameter;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;

namespace BLL.Reports.ComercialRelatorioBLL.DfeRelatorioBLL
{
    /// <summary>
    /// Stateless: each call builds a fresh V4, so nothing is shared between report runs.
    /// </summary>
    public class NfePorCstRelatorioBLL {

        /// <summary>
        /// Returns a V4 whose select, join, where, param, groupby and orderby strings agree with
        /// each other. Callers may append more joins, conditions and parameters, but must keep
        /// every placeholder they add matched by one entry in param.
        /// </summary>
        static V4 createDalForRelatorio(NfePorCstRelatorioParameter parameter)
        {
            V4 db = new V4();
            // Assigned before anything below reads columns or aliases through
            // db.tbl.MovimentoDR.Movimento_ProdutoDR, since the select, the joins and both
            // callers' filters all go through this instance.
            db.tbl.MovimentoDR.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            // The summed Valor_Final is the only aggregate, so every other selected expression
            // must appear again in groupby. The CST code and description are selected under the
            // CstDR column aliases, so rows read back the same way whether the value came from a
            // CST or a CSOSN match.
            db.select = $@"
                            {getCodigoCstCsosn(db)} AS {SqlField.asTableAndField(() => db.tbl.CstDR.Codigo)},
                            {getDescricaoCstCsosn(db)} AS {SqlField.asTableAndField(() => db.tbl.CstDR.Descricao)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Tipo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.PIS_CST)},
                           {SqlFunction.getSum(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final, null, "", true, "", true)}";
            // The Cst table is joined twice: once on the item's ICMS_CST and once, under the alias
            // "csosn", on its CSOSN. Both are LEFT joins, so an item with neither code still
            // appears with null code columns.
            db.join = 
                $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CstDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ICMS_CST, () => db.tbl.CstDR.Codigo)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CstDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.CSOSN, () => db.tbl.CstDR.Codigo, "", null, "csosn")}";

            // The invoice model decides which identifier column on the movement links to the NFe
            // record, so the status and date filters below read the right document. Any other
            // model throws before a query is built, so no statement is ever run without this join.
            if (parameter.ModeloDfe == Movimento_NFe.MODELO.NFe)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFe_Identificador, () => db.tbl.MovimentoDR.NFeDR.Ide);
            else if (parameter.ModeloDfe == Movimento_NFe.MODELO.NFCe)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFCe_Identificador, () => db.tbl.MovimentoDR.NFeDR.Ide);
            else if (parameter.ModeloDfe == Movimento_NFe.MODELO.CFe)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.CFeIdentificador, () => db.tbl.MovimentoDR.NFeDR.Ide);
            else if (parameter.ModeloDfe == Movimento_NFe.MODELO.NFSe)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFSeIdentificador, () => db.tbl.MovimentoDR.NFeDR.Ide);
            else
                throw new ExceptionFP("Não foi possível definir o modelo da nota");

            // Branch and movement type are always filtered. The type is sent as its description
            // string, not its numeric value.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)}
                      AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)}";
            // Parameter names come from SqlFilter.get on the same field expression that SqlFilter
            // builds the placeholder from. That is why each filtered field gets exactly one
            // parameter, even when the same field appears in several conditions.
            db.param = new List<SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, parameter.TipoMovimento.toStringDescription())
            };

            // Status is compared as an int against each STATUS_NFE value. If it matches none of
            // these branches, no status condition is added and every status is reported.
            if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.CANCELADAS.toInt()))
            {
                db.where += $@" AND ({SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Cancelado)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Cancelado), SqlDbType.Bit, true));
            }

            else if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.INUTILIZADAS.toInt()))
            {
                db.where += $@" AND ({SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada), SqlDbType.Bit, true));
            }

            else if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.AUTORIZADAS.toInt()))
            {
                // Authorized means the status code is in listStatusAutorizada and the note is not
                // cancelled. The IN list is written into the SQL, so only Cancelado needs a
                // parameter.
                db.where += $@" AND (({SqlFilter.inForInt(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status, Movimento_NFe.listStatusAutorizada)}) 
                                AND {SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Cancelado)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Cancelado), SqlDbType.Bit, false));
            }

            else if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.CONTINGENCIA.toInt()))
            {
                // Contingency rows have Tipo_Emissao equal to CONTINGENCIA_DENEGADA, a status
                // outside the authorized list, and are not voided.
                db.where += $@" AND ({SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao)} 
                                AND {SqlFilter.notInForInt(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status, Movimento_NFe.listStatusAutorizada)} 
                                AND {SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.CONTINGENCIA_DENEGADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada), SqlDbType.Bit, false));
            }

            else if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.REJEITADA.toInt()))
            {
                // A rejected note either has status code 0, or has a status in listStatusDenegada
                // whose description contains "Rejeicao". In both cases it must not be a
                // contingency emission and must not be voided.
                db.where += $@" AND (({SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status)} 
                                OR ({SqlFilter.inForInt(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status, Movimento_NFe.listStatusDenegada)} AND {SqlFilter.like(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status)}))
                                AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao)} 
                                AND {SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)})";
                // The wildcards are inside the value, so the LIKE matches "Rejeicao" anywhere in
                // Descricao_Status.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status), SqlDbType.VarChar, "%Rejeicao%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status), SqlDbType.Int, 0));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.CONTINGENCIA_DENEGADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada), SqlDbType.Bit, false));
                // For every model except NFSe, notes numbered 0 or less are also excluded from
                // this status.
                if (!parameter.ModeloDfe.Equals(Movimento_NFe.MODELO.NFSe))
                {
                    db.where += $@" AND {SqlFilter.greater(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota), SqlDbType.Int, 0));
                }
            }

            else if (parameter.Status.Equals(RelNfeParameter.STATUS_NFE.DENEGADA.toInt()))
            {
                // Denied uses the same status list as the rejected case, but matches "Denegado" in
                // the description and has no status-code-0 alternative.
                db.where += $@" AND ({SqlFilter.inForInt(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status, Movimento_NFe.listStatusDenegada)} 
                                AND {SqlFilter.like(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status)}
                                AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao)} 
                                AND {SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status), SqlDbType.VarChar, "%Denegado%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.CONTINGENCIA_DENEGADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada), SqlDbType.Bit, false));
                if (!parameter.ModeloDfe.Equals(Movimento_NFe.MODELO.NFSe))
                {
                    db.where += $@" AND {SqlFilter.greater(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota), SqlDbType.Int, 0));
                }
            }

            // As with status, a TipoData that matches none of the three branches leaves the query
            // without any date range.
            if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.LANCTO))
            {
                // The "IN" and "FN" suffixes give the two bounds separate placeholders. The get
                // calls below must use the same suffixes. EndDate goes through endOfDay, so a
                // range ending on a given date includes that whole day.
                db.where += $@" AND ({SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.AUTORIZACAO))
            {
                // For statuses in listStatusSemAutorizacao, unless the run is for the bot, a note
                // also qualifies when its emission date is in range and its authorization date
                // still equals Tool.getDefaultDateTime(). This keeps unauthorized notes that an
                // authorization-date filter alone would drop.
                if (Movimento_NFe.listStatusSemAutorizacao.Contains(parameter.Status) && !parameter.ForBot)
                {
                    db.where += $@" AND ({SqlFilter.between(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, null, "IN", "FN")} 
                                            OR ({SqlFilter.between(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, null, "IN", "FN")} 
                                            AND {SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao)}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                    // This unsuffixed Data_Autorizacao parameter is the one for the equality test,
                    // separate from the IN and FN bounds of the same field.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao), SqlDbType.DateTime, Tool.getDefaultDateTime()));
                }
                else
                {
                    // In every other case, only the authorization date is checked against the
                    // range.
                    db.where += $@" AND ({SqlFilter.between(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, null, "IN", "FN")})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                }
            }
            else if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.EMISSAO))
            {
                // Filters on the NFe emission date, whatever the authorization state.
                db.where += $@" AND ({SqlFilter.between(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, null, "IN", "FN")})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }

            // Repeats the IIF expressions themselves rather than their aliases, so each group
            // matches the select's non-aggregated expressions exactly.
            db.groupby = $@"{getCodigoCstCsosn(db)},
                            {getDescricaoCstCsosn(db)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.PIS_CST)}";
            // Sorts by the CST code alias and then PIS CST. listNfesPorCst sorts again after
            // merging anyway.
            db.orderby = $@"{SqlField.asTableAndField(() => db.tbl.CstDR.Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.PIS_CST)}";

            return db;
        }

        /// <summary>
        /// Covers items of the types in getTipoEntradaSaida whose composition and product are not
        /// flagged for unbundling. Null flags count as not flagged, because the LEFT joins may find
        /// no composition or product row.
        /// </summary>
        static List<NfePorCstRelatorio> listProdutosSemDesagrupamento(NfePorCstRelatorioParameter parameter)
        {
            var db = createDalForRelatorio(parameter);
            db.join += $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.Produto__Ide)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide)}";
            // The extra conditions are appended directly after the base where text.
            db.where = $@"{db.where}AND {SqlFilter.inForString(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}
                           AND ({SqlFilter.isNull(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.DesagruparItens)} OR {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.DesagruparItens)})
                           AND ({SqlFilter.isNull(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.DesagruparKitVenda)} OR {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.DesagruparKitVenda)})";
            // A single true parameter serves each flag's notEqual test, so a row passes when its
            // flag is null or differs from true.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.DesagruparItens), SqlDbType.Bit, true));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.DesagruparKitVenda), SqlDbType.Bit, true));
            return db.listJoinGroupOrderBy(db.tbl.buildIndexJoinForNfeComCst, db.tbl.fillJoinForNfeComCst);
        }
        /// <summary>
        /// Covers only kit item lines, ITEMDEKITVENDA and ITEMDEKITVENDAITEM, whose
        /// Relacionado__Ide points to a movement item line whose product composition or product is
        /// flagged for unbundling. Together with the previous query, a flagged kit contributes
        /// through its item lines rather than through its own line.
        /// </summary>
        static List<NfePorCstRelatorio> listProdutosComDesagrupamento(NfePorCstRelatorioParameter parameter)
        {
            var db = createDalForRelatorio(parameter);
            // The subquery builds its own joins to composition and product but reuses the outer
            // query's parameters for the two flags.
            db.where = $@"{db.where}AND {SqlFilter.inForString(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo, new List<string>() { Movimento_Produto.TIPO.ITEMDEKITVENDA.toStringDescription(), Movimento_Produto.TIPO.ITEMDEKITVENDAITEM.toStringDescription() })}
                        AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Relacionado__Ide)} IN 
                            (SELECT {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Ide)}
                                    FROM {db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS}
                                    {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.Produto__Ide)}
                                    {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide)}
                                    WHERE 
                                        {SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.DesagruparItens)}
                                     OR {SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.DesagruparKitVenda)})";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoComposicaoDR.DesagruparItens), SqlDbType.Bit, true));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.DesagruparKitVenda), SqlDbType.Bit, true));
            return db.listJoinGroupOrderBy(db.tbl.buildIndexJoinForNfeComCst, db.tbl.fillJoinForNfeComCst);
        }

        /// <summary>
        /// Both queries group in SQL, so the same key can come back from each. Example: CST 00,
        /// type S, PIS 01 with 100 from the first list and 40 from the second becomes one row of
        /// 140.
        /// </summary>
        public static List<NfePorCstRelatorio> listNfesPorCst(NfePorCstRelatorioParameter parameter)
        {
            var p = listProdutosSemDesagrupamento(parameter);
            p.AddRange(listProdutosComDesagrupamento(parameter));
            // The merge key is the tuple (IcmsCst, IcmsCstNome, TipoOperacao, PisCofinsCst). Only
            // ValorTotal is summed. Any other property of the source rows is not carried into the
            // merged rows.
            p = 
                p.GroupBy(i => (i.IcmsCst, i.IcmsCstNome, i.TipoOperacao, i.PisCofinsCst)).Select(
                    i => new NfePorCstRelatorio 
                    { 
                        IcmsCst = i.Key.Item1, 
                        IcmsCstNome = i.Key.Item2, 
                        PisCofinsCst = i.Key.Item4, 
                        TipoOperacao = i.Key.Item3,
                        ValorTotal = i.Sum(j => j.ValorTotal)
                    }).ToList();
            // The SQL ordering is lost after merging, so the result is re-sorted by IcmsCst only.
            // Because LINQ's GroupBy keeps first-appearance order and OrderBy is stable, ties keep
            // the order in which their keys first appeared.
            return p.OrderBy(i => i.IcmsCst).ToList();
        }

        /// <summary>
        /// Builds an IIF that takes the code from the "csosn" join when the ICMS_CST join found
        /// nothing. Example: an item with no ICMS_CST and CSOSN 102 yields 102. An item with
        /// ICMS_CST 00 yields 00 and its CSOSN is ignored.
        /// </summary>
        static string getCodigoCstCsosn(V4 db)
        {
            return SqlFunction.iif(
                SqlFilter.isNull(() => db.tbl.CstDR.Codigo),
                SqlField.tableAndField(() => db.tbl.CsosnDR.Codigo, "csosn"),
                SqlField.tableAndField(() => db.tbl.CstDR.Codigo));
        }

        /// <summary>
        /// Applies the same null test as getCodigoCstCsosn, so the description always comes from
        /// the same join as the code.
        /// </summary>
        static string getDescricaoCstCsosn(V4 db)
        {
            return SqlFunction.iif(
                SqlFilter.isNull(() => db.tbl.CstDR.Codigo),
                SqlField.tableAndField(() => db.tbl.CsosnDR.Descricao, "csosn"),
                SqlField.tableAndField(() => db.tbl.CstDR.Descricao));
        }
    }
}
