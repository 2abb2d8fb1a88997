/*
 * Builds product queries on ProdutoDAL by filling its select, join, where and param members, and
 * every query excludes deleted rows through a Status parameter. The first method only prepares a
 * filtered DAL and returns it without running it, so the caller executes it. The other two build
 * their query and run it. The price-adjustment query joins one price record per chosen price table
 * and tags each copy with a numeric suffix, so their columns, joins and parameters don't collide.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace BLL {
    
    public partial class ProdutoBLL {
        
        /// <summary>
        /// Returns the DAL unexecuted, limited to eleven code and name columns. Each optional
        /// filter is added only when its argument carries a value. An empty Ide or a zero Codigo
        /// means no filter on that level, so passing all-empty entities leaves only the
        /// deleted-status test.
        /// </summary>
        public static DAL.ProdutoDAL createDALProdutoViewModelClassificacao(Entity.Classe classe, Entity.Subclasse subclasse, Entity.Grupo grupo, Entity.Familia familia, Entity.Marca marca, Entity.Classificacao_Mercadologica classmerc, bool naoIncluirProdutosInativos) {
            DAL.ProdutoDAL db = new DAL.ProdutoDAL();
            db.select = (
                        SqlField.get(() => db.tbl.Ide) + "," +
                        SqlField.get(() => db.tbl.Codigo) + "," +
                        SqlField.get(() => db.tbl.Codigo_Ordenacao) + "," +
                        SqlField.get(() => db.tbl.Codigo_Fabricante1) + "," +
                        SqlField.get(() => db.tbl.Codigo_Fabricante1_Ordenacao) + "," +
                        SqlField.get(() => db.tbl.Codigo_Fabricante2) + "," +
                        SqlField.get(() => db.tbl.Codigo_Fabricante2_Ordenacao) + "," +
                        SqlField.get(() => db.tbl.Codigo_EAN) + "," +
                        SqlField.get(() => db.tbl.Codigo_EAN_Ordenacao) + "," +
                        SqlField.get(() => db.tbl.Nome) + "," +
                        SqlField.get(() => db.tbl.Tipo_Promocao));
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + "";
            // Each condition is paired with a parameter keyed by SqlFilter.get on the same field,
            // which keeps the where text and the param list in step.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.DELETADO.toInt()));
            if (classe.Ide.isNotEmpty()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Classe__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, classe.Ide));
            }
            if (subclasse.Codigo.isNotZero()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Subclasse);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Subclasse), SqlDbType.Int, subclasse.Codigo));
            }
            if (grupo.Codigo.isNotZero()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Grupo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo), SqlDbType.Int, grupo.Codigo));
            }
            if (familia.Codigo.isNotZero()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Familia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Familia), SqlDbType.Int, familia.Codigo));
            }
            if (marca.Codigo.isNotZero()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Marca);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Marca), SqlDbType.UniqueIdentifier, marca.Ide));
            }
            if (classmerc.Ide.isNotEmpty()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Classificacao_Mercadologica__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, classmerc.Ide));
            }
            // When set, rows whose Inativo equals true are excluded. When false, Inativo is not
            // tested at all.
            if (naoIncluirProdutosInativos) {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true));
            }
            return db;
        }
        
        public static List<Entity.Produto> listProdutosByCodigos(List<string> codigoProdutos) {
            // An empty code list returns a new empty list at once, without building or running a
            // query.
            if (!codigoProdutos.Any()) {
                return new List<Entity.Produto>();
            }
            DAL.ProdutoDAL db = new DAL.ProdutoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND "
                    + SqlFilter.inForString(() => db.tbl.Codigo, codigoProdutos);
            // Only the status value is parameterised. The codes go into the where text through
            // inForString.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.DELETADO.toInt()) };
            return db.list();
        }
        
        public static List<Entity.Produto> listProdutoToReajustePreco(List<string> codigoProdutos, List<Entity.TabelaPreco> listTblPrecos) {
            DAL.ProdutoDAL db = new DAL.ProdutoDAL();
            // Product and sales-unit columns come first, and each price table then appends its own
            // columns.
            db.select = db.tbl.allFields() + ", " + db.tbl.UnidadeVendaDR.allFields();
            // Inner join, so a product without a matching sales unit is left out.
            db.join = " " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.UnidadeVendaDR.TABLE_ALIAS,
                            () => db.tbl.Unidade_Venda__Ide, () => db.tbl.UnidadeVendaDR.Ide,
                            db.tbl.TABLE_ALIAS);
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          "
                    + SqlFilter.inForString(() => db.tbl.Codigo, codigoProdutos);
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.DELETADO.toInt()) };
            int indice = 0;
            
            // Price tables with an empty Ide are skipped and don't consume an index, so the
            // suffixes stay contiguous. For tables A, (empty Ide), B the suffixes are 0 and 1.
            foreach (var tblPreco in listTblPrecos.Where(i => i.Ide.isNotEmpty())) {
                string indice_str = indice.ToString();
                DAL.DataRecords.ProdutoPrecoDR precoDR = new DAL.DataRecords.ProdutoPrecoDR();
                
                // Records are added in the same order as their suffixes, so the nth entry in
                // Produto_PrecoDR matches suffix n.
                db.tbl.Produto_PrecoDR.Add(precoDR);
                
                db.select += ", " + precoDR.allFields(indice_str);
                
                // One inner join per price table, so a product is returned only if it has a
                // non-deleted price row in every selected table.
                db.join += " " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, precoDR.TABLE_ALIAS,
                            () => db.tbl.Ide, () => precoDR.Produto__Ide, "", null, indice_str) + " AND "
                            + SqlFilter.equal(() => precoDR.TabelaPreco__Ide, indice_str) + " AND "
                            + SqlFilter.notEqual(() => precoDR.Status, indice_str);
                
                // Parameter names carry the suffix, so each joined price table gets its own
                // TabelaPreco and Status values.
                db.param.Add(SqlDbParameter.create(SqlField.asTableAndField(() => precoDR.TabelaPreco__Ide, indice_str), SqlDbType.UniqueIdentifier, tblPreco.Ide));
                db.param.Add(SqlDbParameter.create(SqlField.asTableAndField(() => precoDR.Status, indice_str), SqlDbType.Int, Util.Enumerators.Registro.Status.DELETADO.toInt()));
                indice++;
            }
            // The query runs only here, after every join and parameter has been added.
            List<Entity.Produto> listProdutoPreco = db.listJoinByClassificacao();
            
            return listProdutoPreco;
        }
    }
}
