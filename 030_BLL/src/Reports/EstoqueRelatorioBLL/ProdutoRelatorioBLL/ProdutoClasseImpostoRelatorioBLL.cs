/*
 * Lists products with their tax class operations and states through
 * ProdutoClasseImpostoOperacaoRelatorioDAL, whose record supplies the select, the join and the
 * final listing. The where text and db.param are built in step. The status parameters come first,
 * then the product classification filter, then each optional equality, with each clause and its
 * parameter added together.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Entity.Reports;
using Util.Extensions;
using Enum = Util.Enumerators;

namespace BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL
{
    public class ProdutoClasseImpostoRelatorioBLL
    {
        /// <summary>
        /// The products by tax class report (ProdutoRelUI): the products not deleted, each with the
        /// operations of its tax class not deleted and their states; of the operation, tax class,
        /// state, product and classification chosen (a zero code or an empty value is every one);
        /// ordered by the product's code or name, then operation and state.
        /// </summary>
        public static List<ProdutoClasseImpostoOperacaoRelatorio> list(ProdutoClasseImpostoRelatorioParameter parameter)
        {
            var db = new ProdutoClasseImpostoOperacaoRelatorioDAL();
            var produto = db.tbl.ProdutoDR;
            var operacao = db.tbl.ClasseImpostoOperacaoDR;
            var uf = db.tbl.ClasseImpostoOperacaoUfDR;
            db.select = db.tbl.selectClasseOperacaoAndUfs();
            db.join = db.tbl.joinClasseOperacaoAndUfs();
            db.where = $"{SqlFilter.notEqual(() => produto.Status)} AND {SqlFilter.notEqual(() => operacao.Status)}";
            // db.param is set to a new list here, before RelFiltroProduto.where and the optional
            // filters add their parameters to it. Setting it any later would discard theirs.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => produto.Status), SqlDbType.Int, Enum.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => operacao.Status), SqlDbType.Int, Enum.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => uf.Status), SqlDbType.Int, Enum.Registro.Status.Apagado.toInt())
            };
            db.where += RelFiltroProduto.where(produto, parameter.ClassificacaoCollection, parameter.ClassificacaoMercadologica, db.param);
            // Each optional filter is skipped when its value is zero or empty. ClasseImposto and
            // Produto are read without a null check, so the parameter must carry both objects.
            if (parameter.Operacao.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => operacao.Operacao__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => operacao.Operacao__Codigo), SqlDbType.Int, parameter.Operacao));
            }
            if (parameter.ClasseImposto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => produto.ClasseImposto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, parameter.ClasseImposto.Ide));
            }
            if (parameter.Uf.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => uf.Uf);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => uf.Uf), SqlDbType.VarChar, parameter.Uf));
            }
            if (parameter.Produto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => produto.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }
            // Any OrderBy other than NOME sorts by Codigo_Ordenacao, not by Codigo. Operation code
            // and state follow in both cases, so each product's lines stay together.
            db.orderby = (parameter.OrderBy.Equals(ProdutoRelatorioBaseParameter.ORDER.NOME) ? SqlOrderBy.ascending(() => produto.Nome) : SqlOrderBy.ascending(() => produto.Codigo_Ordenacao))
                + ", " + SqlField.tableAndField(() => operacao.Operacao__Codigo) + ", " + SqlField.tableAndField(() => uf.Uf);
            return db.listAndJoinClasseOperacaoAndUfs();
        }
    }
}
