using DAL.DataRecords;
using DAL.Reports;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendasPorDescontoBLL
    {
        /// <summary>
        /// The items of the posted sales of the period that had a discount (the item's discount
        /// plus its promotion), one row per item with its sale, product, seller, cashier and reason.
        /// </summary>
        public static List<RelVendasPorDesconto> listPorProduto(RelVendasPorProdutoComDescontoParameter parameter)
        {
            var db = new RelVendasPorDescontoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.MovimentoProdutoDR;

            db.select = $@"{mov.allFields()}, {item.allFields()}, {db.tbl.ProdutoDR.allFields()},
                           {db.tbl.VendedorDR.allFields(RelVendasPorDescontoDR.aliasVendedor)}, {db.tbl.Operador_CaixaDR.allFields(RelVendasPorDescontoDR.aliasOperadorCx)},
                           {db.tbl.MotivoDR.allFields()}";
            db.join = joinItens(mov, item, db.tbl.ProdutoDR, db.tbl.MotivoDR) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => mov.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, "", null, RelVendasPorDescontoDR.aliasVendedor) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Operador_CaixaDR.TABLE_ALIAS, () => mov.Operador__Ide, () => db.tbl.Operador_CaixaDR.Ide, "", null, RelVendasPorDescontoDR.aliasOperadorCx);
            db.where = filtro(mov, item, db.param, parameter, desconto(item));
            db.orderby = $"{SqlField.tableAndField(() => mov.Data)}, {SqlField.tableAndField(() => mov.Sequencia)}";

            return db.listJoinOrderBy();
        }

        /// <summary>
        /// The discounted items of the posted sales summed per day: the sales that had them, their
        /// value before the discount, the discount and the final value.
        /// </summary>
        public static List<RelVendasDiariasComDesconto> listDiario(RelVendasPorDescontoParameter parameter)
        {
            var db = new RelVendasDiariasComDescontoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            db.select = $@"{SqlFunction.castToDate(() => mov.Data)} AS {SqlField.asTableAndField(() => mov.Data)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeVendas, () => mov.Ide)},
                           {SqlFunction.getSum(() => db.tbl.ValorNormal, () => item.Valor_Total)},
                           {SqlFunction.getSum(() => db.tbl.ValorDesconto, field: desconto(item))},
                           {SqlFunction.getSum(() => db.tbl.ValorFinal, () => item.Valor_Final)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS);
            db.where = filtro(mov, item, db.param, parameter, desconto(item));
            db.groupby = db.orderby = SqlFunction.castToDate(() => mov.Data);

            return db.listJoinGroupOrderBy();
        }

        /// <summary>
        /// The days of listDiario summed per month (Data is the month's first day).
        /// </summary>
        public static List<RelVendasDiariasComDesconto> listMensal(RelVendasMensaisPorDescontoParameter parameter)
        {
            return listDiario(parameter).GroupBy(i => new DateTime(i.Data.Year, i.Data.Month, 1)).Select(i => new RelVendasDiariasComDesconto
            {
                Data = i.Key,
                QtdeVendas = i.Sum(j => j.QtdeVendas),
                ValorNormal = i.Sum(j => j.ValorNormal),
                ValorDesconto = i.Sum(j => j.ValorDesconto),
                ValorFinal = i.Sum(j => j.ValorFinal)
            }).ToList();
        }

        /// <summary>
        /// The items of the posted sales of the period that had a surcharge, one row per item with
        /// its sale, seller, values and reason.
        /// </summary>
        public static List<RelVendasPorAcrescimo> listPorProdutoComAcrescimo(RelVendasPorProdutoComAcrescimoParameter parameter)
        {
            var db = new RelVendasPorAcrescimoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.MovimentoProdutoDR;

            db.select = $@"{SqlField.get(() => mov.Filial__Codigo)}, {SqlField.get(() => mov.Sequencia)}, {SqlField.get(() => mov.Data)},
                           {SqlField.get(() => db.tbl.VendedorDR.Codigo)}, {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)}, {SqlField.get(() => db.tbl.ProdutoDR.Tipo)},
                           {SqlField.get(() => item.Valor_Unit)}, {SqlField.get(() => item.Valor_Outro)}, {SqlField.get(() => item.Valor_Final)}, {SqlField.get(() => item.ProdutoGrade__Ide)},
                           {db.tbl.MotivoDR.allFields()}";
            db.join = joinItens(mov, item, db.tbl.ProdutoDR, db.tbl.MotivoDR) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => mov.Vendedor__Ide, () => db.tbl.VendedorDR.Ide);
            db.where = filtro(mov, item, db.param, parameter, $"{SqlField.tableAndField(() => item.Valor_Outro)} > 0");
            db.orderby = $"{SqlField.tableAndField(() => mov.Data)}, {SqlField.tableAndField(() => mov.Sequencia)}";

            return db.listJoinOrderBy();
        }

        /// <summary>The item's discount: its own plus its promotion's.</summary>
        static string desconto(Movimento_ProdutoCoreDR item)
            => $"(COALESCE({SqlField.tableAndField(() => item.Desc_Valor)}, 0) + COALESCE({SqlField.tableAndField(() => item.Valor_Promocao)}, 0))";

        /// <summary>The sale's items, their products and the reason given on each.</summary>
        static string joinItens(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, ProdutoCoreDR produto, MotivoCancelamentoCoreDR motivo)
            => SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
               SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, produto.TABLE_ALIAS, () => item.Produto__Ide, () => produto.Ide) + "\r\n" +
               SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, motivo.TABLE_ALIAS, () => item.MotivoCancelamento__Ide, () => motivo.Ide);

        /// <summary>
        /// The sold items (not cancelled) of the posted sales of the period that meet the value
        /// condition, of the seller, cashier and reason chosen (all when none is).
        /// </summary>
        static string filtro(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, List<SqlParameter> param, RelVendasPorDescontoParameter parameter, string condicaoValor)
        {
            var where = RelVendasFiltro.vendas(mov, param, parameter.ReportBase, parameter.listCodOperacao(), RelVendasFiltro.venda()) + $@" AND
                        {SqlFilter.inForString(() => item.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND {condicaoValor}";

            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                where += $" AND {SqlFilter.equal(() => mov.Vendedor__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.Operador__Caixa.Ide.isNotEmpty())
            {
                where += $" AND {SqlFilter.equal(() => mov.Operador__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Operador__Ide), SqlDbType.UniqueIdentifier, parameter.Operador__Caixa.Ide));
            }
            if (parameter.Motivo.Ide.isNotEmpty())
            {
                where += $" AND {SqlFilter.equal(() => item.MotivoCancelamento__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => item.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, parameter.Motivo.Ide));
            }
            return where;
        }
    }
}
