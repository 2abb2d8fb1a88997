/*
 * Builds and runs the query behind a per-product movements report. A single static method fills
 * the select, join, where, parameter and group-by pieces of a RelMovimentoPorProdutoDAL, then asks
 * it to list the grouped result. Rows come from movement lines joined to their movement, product
 * and vendedor, limited to one filial and to lines of the entry or exit types. They are summed per
 * movement and product, with exits counted positive and other types negative. Each optional filter
 * appends an AND condition to the where text together with the SqlParameter it refers to, so the
 * two are always added in step.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Holds the report query; it has no fields and a single static method.
    /// </summary>
    public class RelMovimentosPorProdutoBLL
    {
        /// <summary>
        /// Expects parameter and the objects it reaches into (ReportBase, Classificacao with
        /// Classe, Subclasse, Grupo, Familia and Marca, Operacao, Caixa, Vendedor, OperadorCx,
        /// Cliente) to be non-null, because only Motivo is null-checked before use. A zero code or
        /// empty Ide means no filter for that field.
        /// </summary>
        public static List<RelMovimentoPorProduto> listMovimentos(RelMovimentoPorProdutoParameter parameter)
        {
            // All query pieces are set on this one instance and read by listJoinGroupBy at the
            // end. The two sums in the select flip sign by line type: a line whose Tipo equals the
            // SAIDA description adds its Qtde and Valor_Final, and any other type subtracts them.
            // For example, a movement with a SAIDA line of 3 units and another line of 1 unit of
            // the same product yields Qtde 3 + (1 * -1) = 2.
            RelMovimentoPorProdutoDAL db = new RelMovimentoPorProdutoDAL();

            //Campos a serem listados
            db.select = $@"{SqlField.get(()=> db.tbl.MovimentoDR.Data)},
                           {SqlField.get(()=> db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(()=> db.tbl.MovimentoDR.Efetivado)},
                           {SqlField.get(()=> db.tbl.MovimentoDR.Desefetivado)},
                           {SqlField.get(()=> db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(()=> db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(()=> db.tbl.VendedorDR.Apelido)},
                           {SqlFunction.getSum(()=> db.tbl.Qtde, null, null, $@"CASE {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Qtde)} ELSE  {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END", true, "", true)},
                           {SqlFunction.getSum(()=> db.tbl.Valor, null, null, $@"CASE {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Valor_Final)} ELSE  {SqlField.tableAndField(()=> db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END", true, "", true)}";

            //Tabelas e relacionamentos usados na consulta
            db.join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, ()=> db.tbl.Movimento_ProdutoDR.Movimento__Ide , ()=> db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, ()=> db.tbl.Movimento_ProdutoDR.Produto__Ide , ()=> db.tbl.ProdutoDR.Ide)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.VendedorDR.TABLE_ALIAS, ()=> db.tbl.VendedorDR.Ide , ()=> db.tbl.MovimentoDR.Vendedor__Ide)}";

            //Filtros principais
            db.where = $@"{SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.notEqual<int>(()=> db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.notEqual<int>(()=> db.tbl.ProdutoDR.Status)} AND
                          {SqlFilter.inForString<int>(()=> db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}";

            // Values for the three fixed filters: the filial code, and NAO_DEFINIDO as the value
            // both status columns must differ from, so movements and products in that status are
            // left out. The Tipo IN condition takes no parameter here. Each parameter is created
            // from the same field expression as its condition, so the list order need not follow
            // the where text, which checks Movimento status before Produto status.
            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Filial__Codigo),        System.Data.SqlDbType.Int,  parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Status),                  System.Data.SqlDbType.Int,  Util.Enumerators.Registro.Status.NAO_DEFINIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Status),                System.Data.SqlDbType.Int,  Util.Enumerators.Registro.Status.NAO_DEFINIDO.toInt()),
            });

            // Only these three search modes add a state filter; any other Efetivacao value leaves
            // Efetivado and Desefetivado unrestricted. The where text is shared by all three, and
            // the branches below only supply the bit values: Ativo is (false, false), Efetivado is
            // (true, false), Cancelado is (true, true).
            if (new List<Movimento.TIPO_BUSCA_MOVIMENTO>() { Movimento.TIPO_BUSCA_MOVIMENTO.Ativo, Movimento.TIPO_BUSCA_MOVIMENTO.Efetivado, Movimento.TIPO_BUSCA_MOVIMENTO.Cancelado }.Contains(parameter.Efetivacao))
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Efetivado)}
                                AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Desefetivado)}";

                // Exactly one branch runs, because the outer check already limited Efetivacao to
                // these three values, so both placeholders added above always receive a value.
                if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.Ativo))
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Efetivado),     System.Data.SqlDbType.Bit,  false),
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Desefetivado),  System.Data.SqlDbType.Bit,  false),
                    });
                else if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.Efetivado))
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Efetivado),     System.Data.SqlDbType.Bit,  true),
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Desefetivado),  System.Data.SqlDbType.Bit,  false),
                    });
                else if (parameter.Efetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.Cancelado))
                    db.param.AddRange(new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Efetivado),     System.Data.SqlDbType.Bit,  true),
                        SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Desefetivado),  System.Data.SqlDbType.Bit,  true),
                    });
            }

            // The condition is added only when Motivo carries a non-empty Ide, which is matched
            // against the movement's cancellation reason.
            if (parameter.Motivo.isNotNull() && parameter.Motivo.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.MotivoCancelamento__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.MotivoCancelamento__Ide),     System.Data.SqlDbType.UniqueIdentifier,  parameter.Motivo.Ide));
            }

            //Verificar Tipo de Data
            if (parameter.TipoData.Equals(Util.Enumerators.TipoData.DataMovimento))
            {
                // DataMovimento and DataEmissao produce the same range on the movement's Data
                // column. The end bound is passed through endOfDay, so movements later on the
                // final day are meant to fall inside the range.
                db.where += $@" AND {SqlFilter.between<int>(()=> db.tbl.MovimentoDR.Data)}";
                // The "IN" and "FN" suffixes give the start and end parameters of the between
                // condition distinct names on the same field.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Data,"IN"),             System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Data, "FN"),            System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.DataEmissao))
            {
                db.where += $@" AND {SqlFilter.between<int>(()=> db.tbl.MovimentoDR.Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"),           System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"),           System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.DataEfetivacao))
            {
                // DataEfetivacao filters each line on its stock-effectivation date instead of the
                // movement date, so lines of one movement can fall on either side of the range.
                // Any other TipoData adds no date condition at all.
                db.where += $@" AND {SqlFilter.between<int>(()=> db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"),        System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"),        System.Data.SqlDbType.DateTime,  parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }

            // Classification filters combine with AND, so a product must match every level that
            // was given a non-zero code; a zero code skips that level.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.ProdutoDR.Classe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe),         System.Data.SqlDbType.Int,               parameter.Classificacao.Classe.Codigo));
            }
            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.ProdutoDR.Subclasse)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse),      System.Data.SqlDbType.Int,               parameter.Classificacao.Subclasse.Codigo));
            }
            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.ProdutoDR.Grupo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo),          System.Data.SqlDbType.Int,               parameter.Classificacao.Grupo.Codigo));
            }
            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.ProdutoDR.Familia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia),        System.Data.SqlDbType.Int,               parameter.Classificacao.Familia.Codigo));
            }
            // Marca is keyed by a Guid Ide, so it is skipped when empty rather than zero and sent
            // as UniqueIdentifier.
            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.ProdutoDR.Marca)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca),          System.Data.SqlDbType.UniqueIdentifier,  parameter.Classificacao.Marca.Ide));
            }

            // Operation and cash register filters apply to the movement header and use integer
            // codes, with zero meaning any.
            if (parameter.Operacao.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Operacao__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Operacao__Codigo),    System.Data.SqlDbType.Int,               parameter.Operacao.Codigo));
            }
            if (parameter.Caixa.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Caixa__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Caixa__Codigo),       System.Data.SqlDbType.Int,               parameter.Caixa.Codigo));
            }
            // Vendedor, OperadorCx and Cliente are matched by Guid Ide on the movement; an empty
            // Ide leaves that column unrestricted.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Vendedor__Ide),       System.Data.SqlDbType.UniqueIdentifier,  parameter.Vendedor.Ide));
            }
            if (parameter.OperadorCx.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Operador__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Operador__Ide),        System.Data.SqlDbType.UniqueIdentifier,  parameter.OperadorCx.Ide));
            }
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal<int>(()=> db.tbl.MovimentoDR.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Cli_For__Ide),        System.Data.SqlDbType.UniqueIdentifier,  parameter.Cliente.Ide));
            }

            //Agrupar campos de acordo com o select principal
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Apelido)}";

            // Runs the assembled pieces. The groupby list mirrors the seven plain select columns,
            // so each row is one movement date and sequence, its two state flags, one product and
            // one vendedor, with Qtde and Valor summed over the matching lines. Adding a plain
            // column to the select therefore means adding it to groupby too, or SQL Server rejects
            // the query.
            return db.listJoinGroupBy();
        }
    }
}
