using DAL;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL.Reports
{
    /// <summary>
    /// The products of the branch whose validity ends within the given number of days from today
    /// (the start page's "Produtos a vencer"), the nearest first; and the stock report's products
    /// to expire in a period. A date of branch 0 (its branch left empty) is every branch's.
    /// </summary>
    public static class RelEstoqueProdutoVencerBLL
    {
        public static List<ProdutoValidade> listByAgenda(int dias)
        {
            var db = new ProdutoValidadeDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.Validade)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)}) AND ({SqlFilter.equal(() => db.tbl.Filial)} OR {SqlFilter.inForInt(() => db.tbl.Filial, new List<int> { 0 })})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Validade, "IN"), SqlDbType.DateTime, DateTime.Today),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Validade, "FN"), SqlDbType.DateTime, DateTime.Today.AddDays(dias + 1).AddTicks(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Validade) ?? "";
            return db.listOrderBy();
        }

        /// <summary>
        /// The products to expire report (EstoqueRelUI): the validities of the branch in the period,
        /// of products not deleted, with the product's stock in the branch (all its grades);
        /// inactive products only when asked, products without stock unless Zerado is unchecked;
        /// by the window's classification, ordered by validity, code or name.
        /// </summary>
        public static List<RelEstoqueProdutoVencer> list(RelEstoqueProdutoVencerParameter parameter)
        {
            var db = new RelEstoqueProdutoVencerDAL();
            var estoque = db.tbl.Estoque_AtualDR;
            var qtde = $@"(SELECT COALESCE(SUM({SqlField.tableAndField(() => estoque.Qtde)}), 0) FROM {estoque.TABLE_ALIAS}
                           WHERE {SqlField.tableAndField(() => estoque.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)} AND {SqlFilter.equal(() => estoque.Filial)} AND {SqlFilter.notEqual(() => estoque.Status)})";
            db.select = $"{db.tbl.ProdutoValidadeDR.allFields()}, {db.tbl.ProdutoDR.allFields()}, {qtde} AS {SqlField.onlyAlias(() => db.tbl.Estoque)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.ProdutoValidadeDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.ProdutoValidadeDR.TABLE_ALIAS);
            db.where = $@"{SqlFilter.betweenOnlyDate(() => db.tbl.ProdutoValidadeDR.Validade)} AND {SqlFilter.notEqual(() => db.tbl.ProdutoValidadeDR.Status)} AND
                          ({SqlFilter.equal(() => db.tbl.ProdutoValidadeDR.Filial)} OR {SqlFilter.inForInt(() => db.tbl.ProdutoValidadeDR.Filial, new List<int> { 0 })}) AND {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoValidadeDR.Validade, "IN"), SqlDbType.Date, parameter.DataSemVenda.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoValidadeDR.Validade, "FN"), SqlDbType.Date, parameter.DataSemVenda.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoValidadeDR.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoValidadeDR.Filial), SqlDbType.Int, parameter.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => estoque.Filial), SqlDbType.Int, parameter.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => estoque.Status), SqlDbType.Int, Status.Apagado.toInt())
            };
            db.where += RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.ClassificacaoCollection, parameter.ClassificacaoMercadologica, db.param);
            if (!parameter.Inativo)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), SqlDbType.Bit, false));
            }
            if (!parameter.Zerado)
                db.where += $" AND {qtde} <> 0";
            db.orderby = parameter.OrderByProdutoVencer.Equals(RelEstoqueParameter.ORDEM_REL_PRODUTO_VENCER.NOME) ? SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome)
                : parameter.OrderByProdutoVencer.Equals(RelEstoqueParameter.ORDEM_REL_PRODUTO_VENCER.CODIGO) ? SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Codigo_Ordenacao)
                : SqlOrderBy.ascending(() => db.tbl.ProdutoValidadeDR.Validade);
            return db.listJoinOrderBy();
        }
    }
}
