/*
 * Builds one parameterized report query over movements, joined to their product lines, products,
 * operation and seller, then runs it and attaches each movement's financial entries. Every
 * optional filter appends a condition to the WHERE text and adds a matching parameter to db.param;
 * the two must stay paired, because the placeholder written by the SqlFilter helpers and the name
 * from SqlFilter.get have to agree. Select and join are set first, then the base WHERE, the
 * optional conditions and the ordering. After the query runs, financial entries for all returned
 * movements are fetched in one call and shared out in memory.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Holds no state, so the static method can be called concurrently, with each call building its
    /// own DAL instance.
    /// </summary>
    public class RelMovimentosBLL
    {
        #region Reports
        /// <summary>
        /// Monta dados para aba movimentos do relatório
        /// </summary>
        public static List<Movimento> listMovimentosProdutosFinanceiro(RelMovimentoParameter parameter)
        {
            // A fresh DAL per call, since select, join, where and param are built up on this
            // instance before the query runs.
            var db = new DAL.MovimentoDAL();
            // Assigned before select and join are built, because both read this record's fields
            // and alias and those of its nested ProdutoDR.
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            db.select = $@"{db.tbl.allFields()}, 
                           {db.tbl.OperacaoDR.allFields()}, 
                           {db.tbl.Movimento_ProdutoDR.allFields()}, 
                           {db.tbl.Movimento_ProdutoDR.ProdutoDR.allFields()},
                           {db.tbl.VendedorDR.allFields()}";
            // The product join uses columns of the product-line alias, so it has to follow the
            // product-line join in this text.
            db.join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.Movimento_ProdutoDR.ProdutoDR.Ide)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OperacaoDR.TABLE_ALIAS, () => db.tbl.Operacao__Codigo, () => db.tbl.OperacaoDR.Codigo)} 
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}";
            // Base filter: the branch equals the report's branch, and the product line's Tipo is
            // in the set returned by getTipoEntradaSaida.
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)} AND
                          {SqlFilter.inForString<int>(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}";

            // Supplies only the branch placeholder from the base WHERE; no parameter is added here
            // for the Tipo list.
            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo) });

            #region Efetivação
            // These four modes exclude rejected movements and differ only in how they treat the
            // Efetivado and Desefetivado flags.
            List<Movimento.TIPO_BUSCA_MOVIMENTO> naoConsiderarStatus = new List<Movimento.TIPO_BUSCA_MOVIMENTO>() { Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_EFETIVADOS_DESEFETIVADOS,
                                                                                                                    Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_EFETIVADOS,
                                                                                                                    Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_DESEFETIVADOS,
                                                                                                                    Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_TODOS};
            if (naoConsiderarStatus.Contains(parameter.Efetivacao))
            {
                // Status must differ from Reprovado, passed as an int parameter.
                db.where += $@" AND {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Reprovado.toInt()));

                // Every mode except CONSIDERAR_TODOS adds both flag conditions, and the branches
                // below choose their values. CONSIDERAR_TODOS keeps only the status exclusion.
                if (!parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_TODOS))
                {
                    db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Efetivado)}
                                    AND {SqlFilter.equal<int>(() => db.tbl.Desefetivado)}";
                }

                // Worked values: efetivados and desefetivados gives Efetivado=1 and
                // Desefetivado=1. Efetivados gives 1 and 0. Desefetivados gives 0 and 0.
                if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_EFETIVADOS_DESEFETIVADOS))
                {
                    db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true),
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, true)
                    });
                }
                else if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_EFETIVADOS))
                {
                    db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true),
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, false)
                    });
                }
                else if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_DESEFETIVADOS))
                {
                    db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, false),
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, false)
                    });
                }
            }
            else if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_SOMENTE_REPROVADOS))
            {
                // Only rejected movements are kept. An Efetivacao value outside these five modes
                // adds no status or flag filter.
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Reprovado.toInt()));
            }
            #endregion

            // The null-conditional means a null Motivo, or one with an empty Ide, skips the
            // cancellation-reason filter.
            if (parameter.Motivo?.Ide.isNotEmpty() == true)
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.MotivoCancelamento__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MotivoCancelamento__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Motivo.Ide));
            }


            // Chooses which date column the report range applies to. A TipoData not listed here
            // adds no date filter at all.
            switch (parameter.TipoData)
            {
                case Util.Enumerators.TipoData.DataAprovacao:
                    // The "IN" and "FN" suffixes give the two bounds distinct placeholders, and
                    // the get calls below must use the same suffixes.
                    db.where += $@" AND {SqlFilter.between<int>(() => db.tbl.Data, null, "IN", "FN")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    // The end bound goes through endOfDay here, while DataBaixa passes EndDate
                    // unchanged, so the same range can yield different cutoffs for the two modes.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                    break;
                case Util.Enumerators.TipoData.DataBaixa:
                    db.where += $@" AND {SqlFilter.between<int>(() => db.tbl.Data, null, "IN", "FN")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                    break;
                case Util.Enumerators.TipoData.DataBaixaEstoque:
                    // Filters on the product line's stock-posting date rather than the movement
                    // date, so a movement qualifies through its lines.
                    db.where += $@" AND {SqlFilter.between<int>(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, null, "IN", "FN")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                    break;
            }

            #region Classificação do produto
            // Each classification level is filtered on its own when its code is non-zero. The
            // parameter must carry non-null Classe, Subclasse, Grupo, Familia and Marca objects,
            // because none of them is null-checked.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Classe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Classe), System.Data.SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Subclasse)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Subclasse), System.Data.SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Grupo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Grupo), System.Data.SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Familia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Familia), System.Data.SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }
            
            // Brand is identified by a GUID, so emptiness is tested instead of zero and the
            // parameter is typed UniqueIdentifier.
            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Marca)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Marca), System.Data.SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }
            #endregion


            // A zero operation code means no operation filter.
            if (parameter.Operacao.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Operacao__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Operacao__Codigo), System.Data.SqlDbType.Int, parameter.Operacao.Codigo));
            }

            // A zero cash-register code means no cash-register filter.
            if (parameter.Caixa.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Caixa__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa__Codigo), System.Data.SqlDbType.Int, parameter.Caixa.Codigo));
            }

            // Seller, operator and client are GUID keys, so an empty Ide means "any". Their
            // parameter objects themselves must be non-null.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }

            if (parameter.OperadorCx.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Operador__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Operador__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.OperadorCx.Ide));
            }


            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(() => db.tbl.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }

            // Sorts by date, then movement id, then line number, so all lines of a movement come
            // out together and in line order.
            db.orderby = $@"{SqlOrderBy.ascending<int>(() => db.tbl.Data)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Ide)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Movimento_ProdutoDR.Linha)}";

            // Runs the assembled query with the parameters collected above.
            var result = db.listJoinRelMovimentos();

            var financeiros = new List<Movimento_Financeiro>();
            // One batched lookup for every returned movement id. It is skipped when there are no
            // results, so financeiros stays empty.
            if (result.Any()) financeiros = Movimento_FinanceiroBLL.listByMovimentos(result.Select(i => i.Ide).ToList());
            foreach (var mov in result)
            {
                // Each movement gets only the entries whose Movimento__Ide matches. A movement
                // with no entries gets an empty list rather than null.
                mov.Financeiro = financeiros.Where(i => i.Movimento__Ide.Equals(mov.Ide)).ToList();
            }

            // The returned list is the same list from the query, now with Financeiro filled in on
            // each movement.
            return result;
        }
        #endregion
    }
}
