/*
 * Builds a parameterised product query for GTIN lookups and dispatches batch field updates. The
 * listing method fills the select, join, where and parameter collections of one ProdutoDAL,
 * narrows the rows by last-change date, and materialises them through listJoin with the GTIN index
 * and fill delegates. It then attaches each product's additional codes. The batch update picks an
 * overload based on whether a product list was given and which field is changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Extensions;
using System.Data.SqlClient;
using System.Data;
using ProdutoEnumerators = Entity.Enumerators.ProdutoEnumerators;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns products with their grid, size, colour and CEST data, excluding deleted ones,
        /// and keeps only rows that carry an EAN at the level matching the product type.
        /// </summary>
        public static List<Produto> listProdutoWithGradeByDataAlteracao(Util.Collections.DateRangeVr dateRange)
        {
            var db = new ProdutoDAL();
            // The fill delegate reads from these columns, so the product fields and the four
            // related record sets listed here must stay in step with fillConsultarGtin.
            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                            {SqlField.get(() => db.tbl.Codigo)},
                            {SqlField.get(() => db.tbl.Codigo_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante1)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante1_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante2)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante2_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_EAN)},
                            {SqlField.get(() => db.tbl.Codigo_EAN_Ordenacao)},
                            {SqlField.get(() => db.tbl.Nome)},
                            {SqlField.get(() => db.tbl.Tipo)},
                            {SqlField.get(() => db.tbl.NCM)},
                            {SqlField.get(() => db.tbl.CEST)},
                            {db.tbl.ProdutoGradeDR.allFields()},
                            {db.tbl.ProdutoGradeDR.TamanhoDR.allFields()}, 
                            {db.tbl.ProdutoGradeDR.CorDR.allFields()},
                            {db.tbl.CESTDR.allFields()}";

            // A plain product has no grid row: the grid, size and colour joins are LEFT; the CEST
            // join is INNER.
            db.join = $@"{db.join} {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Produto__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.ProdutoGradeDR.TamanhoDR.Ide)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Cor__Ide, () => db.tbl.ProdutoGradeDR.CorDR.Ide)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.CESTDR.TABLE_ALIAS, () => db.tbl.CESTDR.Ide, () => db.tbl.CEST)}";

            // AND binds tighter than OR, so a row passes when the product EAN is non-empty and its
            // type is not grade, or when the grid row's EAN is non-empty and the type is grade. In
            // either case the status must not be deleted.
            db.@where = $@"({SqlFilter.notEqual(() => db.tbl.Codigo_EAN)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Tipo)} OR
                            ({SqlFilter.notEqual(() => db.tbl.ProdutoGradeDR.CodigoEan)} AND
                            {SqlFilter.equal(() => db.tbl.Tipo, null, "tipoGrade")})) AND
                            {SqlFilter.notEqual(() => db.tbl.Status)}";

            // Each placeholder in the where clause needs a parameter with the matching name. The
            // "tipoGrade" suffix gives the second Tipo comparison its own name, although both
            // carry the grade type value.
            db.param.AddRange(new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Produto.TIPO.GradeProduto.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGradeDR.CodigoEan), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "tipoGrade"), SqlDbType.VarChar, Produto.TIPO.GradeProduto.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            });

            // The start date is cut to midnight and the end date is pushed to the end of its day,
            // so a range ending on day 3 still includes changes made late on day 3. If neither
            // date is set, no date filter is added.
            if (dateRange.StartDate.isNotDefaultDate() && dateRange.EndDate.isNotDefaultDate())
            {
                // The IN and FN suffixes give the two between bounds distinct parameter names.
                db.@where = $@"{db.@where} AND {SqlFilter.between(() => db.tbl.Ultima_Alteracao, null, "IN", "FN")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, "IN"), SqlDbType.DateTime, dateRange.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, "FN"), SqlDbType.DateTime, dateRange.EndDate.endOfDay()));
            }
            else if (dateRange.StartDate.isNotDefaultDate())
            {
                db.@where = $@"{db.@where} AND {SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao)}";
                // Only one bound is set here, so the unsuffixed parameter name cannot clash with
                // the end-date branch, which is mutually exclusive.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, dateRange.StartDate.Date));
            }
            else if (dateRange.EndDate.isNotDefaultDate())
            {
                db.@where = $@"{db.@where} AND {SqlFilter.lessEqual(() => db.tbl.Ultima_Alteracao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, dateRange.EndDate.endOfDay()));
            }

            // When a product has several grid rows, the join returns one row per grid entry, and
            // the index and fill delegates shape these rows into the resulting Produto list.
            var lista = db.listJoin<Produto>(db.tbl.buildIndexConsultarGtin, db.tbl.fillConsultarGtin);

            // Additional codes are loaded separately for each product after the main query, so
            // this adds one list call per returned product.
            foreach (var item in lista)
                item.CodigoAdicional = ProdutoCodigoAdicionalBLL.list(item.Ide);

            return lista;
        }

        /// <summary>
        /// Altera campos em lote, baseado nos dados da tela de AlterarProdutoEmLote
        /// </summary>
        /// <param name="campo">campo a ser alterado</param>
        /// <param name="oldCampo">campo atualizado na grade do produto</param>
        /// <param name="newCampo">novo valor correspondente ao campo a ser alterado</param>
        /// <param name="produtos">Coleção de produtos a sofrer as alterações</param>
        public static void updateCamposEmLote(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator campo, object oldCampo, object newCampo, List<Produto> produtos)
        {
            // With products, the change is applied to those items. With an empty list, the
            // overload taking the old and new values is used instead.
            if (produtos.Any())
            {
                // A name change passes only the products, so oldCampo and newCampo are not used on
                // this path.
                if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NomeProduto))
                    updateNomeEmLote(produtos);
                else
                    updateCamposEmLote(campo, produtos, newCampo);
            }
            else
                updateCamposEmLote(campo, oldCampo, newCampo);
        }
    }
}
