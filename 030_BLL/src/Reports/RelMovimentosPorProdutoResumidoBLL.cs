/*
 * Builds and runs a per-product summary of stock movement lines for one branch, returning the net
 * quantity and net final value of each product. The single static method fills the select, join,
 * where, group-by and order-by texts and the SQL parameter list of a
 * RelMovimentoPorProdutoResumidoDAL, then hands that object to listJoinGroupOrderBy. Fixed filters
 * are set first. Each optional filter from the report parameter then appends one AND clause to the
 * where text, together with the parameter that clause names. Because every optional clause begins
 * with AND, the fixed where text must be assigned before any of them.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Holds no state; all query building lives in one static method.
    /// </summary>
    public class RelMovimentosPorProdutoResumidoBLL
    {
        /// <summary>
        /// Turns the report parameter into query pieces. A zero code or an empty Ide adds no
        /// filter. ReportBase, Classificacao, Operacao, Caixa, Vendedor, OperadorCx and Cliente are
        /// read without null checks, so callers are expected to set them.
        /// </summary>
        public static List<Entity.Reports.RelMovimentoPorProdutoResumido> listMovimentoPorProdutoResumido(Entity.Parameters.Reports.Comercial.RelMovimentoPorProdutoResumidoParameter parameter)
        {
            // Each call builds its query on a new DAL instance, so the where text and parameter
            // list start from this method's assignments.
            RelMovimentoPorProdutoResumidoDAL db = new RelMovimentoPorProdutoResumidoDAL();
            // Both sums are signed by movement type: a SAIDA line adds its quantity and final
            // value, and any other type subtracts them. For example, a product with a SAIDA line
            // of 5 and another line of 2 sums to 3.
            db.select = $"{SqlField.get(() => db.tbl.ProdutoDR.Codigo)},\r\n" +
                        $"{SqlField.get(() => db.tbl.ProdutoDR.Nome)},\r\n" +
                        $"{SqlFunction.getSum(() => db.tbl.Qtde, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} ELSE  {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END")},\r\n" +
                        $"{SqlFunction.getSum(() => db.tbl.Valor, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} ELSE  {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END")}";

            // Inner joins to the movement header and the product drop any line whose header or
            // product row is not found, so such lines never reach the totals.
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}\r\n" +
                    $"                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "")}";

            // Fixed filters: the branch, status of both header and product, and line type limited
            // to the list from getTipoEntradaSaida. Later optional clauses are chained onto this
            // text.
            db.where = $"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND\r\n" +
                        $"                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND\r\n" +
                        $"                          {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)} AND\r\n" +
                        $"                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida())}";

            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt())
            });

            // Only these three search modes constrain the Efetivado and Desefetivado flags. Any
            // other Efetivacao value leaves both flags unfiltered.
            List<Entity.Movimento.TIPO_BUSCA_MOVIMENTO> list = new List<Entity.Movimento.TIPO_BUSCA_MOVIMENTO> { Entity.Movimento.TIPO_BUSCA_MOVIMENTO.Efetivado, Entity.Movimento.TIPO_BUSCA_MOVIMENTO.Desefetivado, Entity.Movimento.TIPO_BUSCA_MOVIMENTO.NaoEfetivado };
            if (list.Contains(parameter.Efetivacao))
            {
                // Both flag clauses are added together, so every branch below must supply exactly
                // two bit parameters, one for each flag.
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND\r\n" +
                           $"                                {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";

                // The flag pairs (Efetivado, Desefetivado) are: Desefetivado = true/true,
                // Efetivado = true/false, NaoEfetivado = false/false.
                if (parameter.Efetivacao.Equals(Entity.Movimento.TIPO_BUSCA_MOVIMENTO.Desefetivado))
                {
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, true)
                    });
                }
                else if (parameter.Efetivacao.Equals(Entity.Movimento.TIPO_BUSCA_MOVIMENTO.Efetivado))
                {
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false)
                    });
                }
                else if (parameter.Efetivacao.Equals(Entity.Movimento.TIPO_BUSCA_MOVIMENTO.NaoEfetivado))
                {
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, false),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false)
                    });
                }
            }

            // The null-conditional chain treats a missing Motivo the same as an empty Ide, so in
            // either case no cancellation-reason filter is added.
            if (parameter.Motivo?.Ide.isNotEmpty() ?? false)
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.MotivoCancelamento__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.MotivoCancelamento__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Motivo.Ide));
            }

            // CADASTRO and EMISSAO both bound the header's Data column, while EFETIVADO bounds the
            // line's Efetivado_Estoque_Data. Any other TipoData adds no date range.
            if (parameter.TipoData.Equals(Util.Enumerators.TipoData.CADASTRO))
            {
                db.where = $"{db.where} AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data)}";
                // The IN and FN suffixes give the start and end bounds separate parameter names
                // for the range clause built by SqlFilter.between.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                // The end bound passes through endOfDay, while the start bound is used exactly as
                // given.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.EMISSAO))
            {
                db.where = $"{db.where} AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.EFETIVADO))
            {
                // This range applies to each movement line rather than to the header, so lines of
                // one movement can fall on different sides of the range.
                db.where = $"{db.where} AND {SqlFilter.between(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }

            // Each classification level filters on its own. For example, Classe 0 with Grupo 4
            // skips the Classe clause and filters only by Grupo.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Classe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe), System.Data.SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), System.Data.SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), System.Data.SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Familia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), System.Data.SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }

            // The brand filter matches on a UniqueIdentifier Ide rather than an int code, and an
            // empty Ide skips it.
            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Marca)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), System.Data.SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            // Operation and cash-register filters apply to the movement header, so they keep or
            // drop all lines of a movement together.
            if (parameter.Operacao.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Operacao__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Operacao__Codigo), System.Data.SqlDbType.Int, parameter.Operacao.Codigo));
            }

            if (parameter.Caixa.Codigo.isNotZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Caixa__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Caixa__Codigo), System.Data.SqlDbType.Int, parameter.Caixa.Codigo));
            }

            // Seller, cash operator and customer filters also apply to header columns, and each is
            // skipped when its Ide is empty.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }

            if (parameter.OperadorCx.Ide.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Operador__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Operador__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.OperadorCx.Ide));
            }

            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }

            // Grouping by product code and name collapses every matching line of a product into
            // one row carrying the two sums. Any non-aggregated column added to select must also
            // be added here.
            db.groupby = $"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},\r\n" +
                        $"                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)}";
            // If SqlOrderBy.ascending yields null, an empty order-by text is used instead.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome) ?? "";
            // Returns what listJoinGroupOrderBy produces from the pieces and parameters set above.
            return db.listJoinGroupOrderBy();
        }
    }
}
