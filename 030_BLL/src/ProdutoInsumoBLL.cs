/*
 * Business rules and queries for product input rows, meaning the items that make up a product
 * composition. Each method builds a fresh ProdutoInsumoDAL, sets its where, select, join and param
 * text, and then calls one DAL operation. Parameter names come from SqlFilter.get on the same
 * column and suffix that the SqlFilter clause uses, so the two must stay paired. Saving validates
 * the row, stamps it and chooses insert or update from an existence check. Deleting only marks the
 * row inactive.
 */
namespace BLL {
    using Util;
    using Util.Extensions;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data;
    using System.Dynamic;
    using DALCore.Databases.SqlRecords;
    using Util.Exceptions;
    using System;
    using System.Windows.Forms;
    using System.Data.Common;
    using System.Web.ModelBinding;
    using AutoMapper;
    using Cst = ConstantManager;
    using System.Linq.Expressions;
    using DevExpress.XtraPrinting.Native;
    using DevExpress.Data;
    using DevExpress.Data.Filtering;

    public class ProdutoInsumoBLL {

        /// <summary>
        /// Reports failure only by throwing ExceptionFP at the first broken rule, so it never
        /// returns false. For example, Qtde = 0 throws before the grade check runs.
        /// </summary>
        public static bool isValid(Entity.ProdutoInsumo obj) {
            if (obj.ProdutoComposicao__Ide.isEmpty())
                throw new Util.Exceptions.ExceptionFP("O identificador da composição é obrigatório");
            if (obj.Qtde <= 0)
                throw new Util.Exceptions.ExceptionFP("Qtde deve ser maior que zero.");
            if (obj.Produto.isGrade())
                throw new Util.Exceptions.ExceptionFP("Não é possível adicionar item de grade no cadastro de composição.");
            return true;
        }

        /// <summary>
        /// Returns true when no row has this Ide, whatever its status. save uses the result to
        /// choose between insert and update.
        /// </summary>
        public static bool valNotExists(Entity.ProdutoInsumo obj) {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        public static void save(Entity.ProdutoInsumo obj) {
            // Ide must be set before valNotExists runs, because the existence check filters on it.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // The return value is ignored because an invalid object throws here and stops the save
            // before any write.
            isValid(obj);
            // In a sync-bridge session, DataAlteracao and SaveWeb keep the values they arrived
            // with. Any other session restamps them, so listAllBridge's date window then picks up
            // the row.
            if (!Entity.Login.get.IsSyncBridge) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            // The existence check and the write are two separate DAL calls.
            if(valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Points every row that references the old product Ide to the new one. The "old" suffix
        /// gives the WHERE clause its own parameter, so the SET value (ideNovo) and the match value
        /// (ideAntigo) don't collide.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo){
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            // If SqlFilter returns null, an empty field list is passed on instead.
            db.field = SqlFilter.equalOnlyField(()=> db.tbl.Produto__Ide) ?? "";
            db.where = "("+ SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        /// <summary>
        /// A soft delete: the row stays in the table with Status INATIVO. Because it goes through
        /// save, validation runs again and, outside the bridge, DataAlteracao is refreshed.
        /// </summary>
        public static void del(Entity.ProdutoInsumo produtoInsumo) {
            produtoInsumo.Status = Util.Enumerators.Registro.Status.INATIVO.toInt();
            save(produtoInsumo);
        }

        /// <summary>
        /// Loads every row of the composition, including rows that are already inactive, and saves
        /// each one separately. A validation failure partway through leaves the earlier rows
        /// already inactivated.
        /// </summary>
        public static void delByComposicao(Guid ideComposicao) {
            List<Entity.ProdutoInsumo> insumos = listByComposicao__Ide(ideComposicao);
            foreach(Entity.ProdutoInsumo obj in insumos)
                del(obj);
        }

        public static Entity.ProdutoInsumo get(Guid pk) {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
            };
            // Looks up by Ide alone, so inactive rows are returned too.
            return db.get();
        }
        /// <summary>
        /// Applies no status filter, so soft-deleted rows are included.
        /// </summary>
        public static List<Entity.ProdutoInsumo> listByComposicao__Ide(Guid composicao__Ide) {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ProdutoComposicao__Ide) + ")";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoComposicao__Ide), SqlDbType.UniqueIdentifier, composicao__Ide),
            };
            return db.list();
        }

        /// <summary>
        /// Selects rows whose DataAlteracao falls between BridgeBLL.DateRangeToSync's StartDate and
        /// EndDate. The IN and FN suffixes give the two bounds their own parameters.
        /// </summary>
        public static List<Entity.ProdutoInsumo> listAllBridge() {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            db.where = SqlFilter.between(()=> db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            return db.list();
        }

        /// <summary>
        /// True if any row, active or not, uses this product code as its input product.
        /// </summary>
        public static bool hasAnyByProduto__Codigo(string codProduto) {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ProdutoInsumo__Codigo) + ")";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoInsumo__Codigo), SqlDbType.VarChar, codProduto),
            };
            return db.exists();
        }

        /// <summary>
        /// An empty composition Ide returns an empty list without touching the database.
        /// </summary>
        public static List<Entity.ProdutoInsumo> listJoinByComposicao(Guid ideComposicao) {
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
            List<Entity.ProdutoInsumo> listProdutoInsumo = new List<Entity.ProdutoInsumo>();
            if(ideComposicao.isNotEmpty()){
                db.select = db.tbl.allFields(null) + @", 
                               " + db.tbl.ProdutoDR.allFields(null) + @", 
                               " + db.tbl.ProdutoDR.ClasseImpostoDR.allFields(null) + @", 
                               " + db.tbl.ProdutoDR.CestDR.allFields(null) + @", 
                               " + db.tbl.ProdutoDR.Area_ImpressaoDR.allFields(null) + @", 
                               " + db.tbl.ProdutoDR.Unidade_VendaDR.allFields(null);
                // The inner join on ProdutoInsumo__Codigo = Produto.Codigo drops input rows that
                // have no matching product. The left joins keep products that lack a tax class,
                // CEST, print area or sales unit.
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, ()=> db.tbl.ProdutoInsumo__Codigo, ()=> db.tbl.ProdutoDR.Codigo, db.tbl.TABLE_ALIAS) + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ProdutoDR.ClasseImpostoDR.TABLE_ALIAS, ()=> db.tbl.ProdutoDR.ClasseImposto__Ide, ()=> db.tbl.ProdutoDR.ClasseImpostoDR.Ide, "") + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ProdutoDR.CestDR.TABLE_ALIAS, ()=> db.tbl.ProdutoDR.CEST, ()=> db.tbl.ProdutoDR.CestDR.Ide, "") + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ProdutoDR.Area_ImpressaoDR.TABLE_ALIAS, ()=> db.tbl.ProdutoDR.Area_Impressao__Ide, ()=> db.tbl.ProdutoDR.Area_ImpressaoDR.Ide, "") + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, ()=> db.tbl.ProdutoDR.Unidade_Venda__Ide, ()=> db.tbl.ProdutoDR.Unidade_VendaDR.Ide, "");

                // Excludes a row when either the input row or its product is INATIVO. Both
                // parameters carry the same value.
                db.where = SqlFilter.equal(() => db.tbl.ProdutoComposicao__Ide) + @" AND 
                              " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + @" AND 
                              " + SqlFilter.notEqual(() => db.tbl.Status);
                db.param = new List<SqlParameter>{
                    SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoComposicao__Ide), SqlDbType.UniqueIdentifier, ideComposicao),
                    SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt()),
                    SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt())
                };
                listProdutoInsumo = db.listJoinProdutos();
                // Gathers the product Ides so that prices and commissions are each fetched in one
                // batch instead of once per row.
                List<Guid> idesProduto = listProdutoInsumo.Select(i=> i.Produto__Ide).ToList();

                List<Entity.ProdutoPreco> precos = ProdutoPrecoBLL.list(idesProduto);
                List<Entity.Produto_Comissao> comissoes = Produto_ComissaoBLL.listByIdesProduto(idesProduto);

                foreach(Entity.ProdutoInsumo insumo in listProdutoInsumo){
                    // Prices are matched by product Ide but commissions by product code. Custo1 is
                    // then derived only from that product's matched prices.
                    insumo.Produto.Precos = precos.Where(i=> i.Produto__Ide.Equals(insumo.Produto.Ide)).ToList();
                    insumo.Produto.Comissoes = comissoes.Where(i=> i.Produto__Codigo.Equals(insumo.Produto.Codigo)).ToList();
                    insumo.Produto.Custo1 = ProdutoPrecoBLL.getCustoPadrao(insumo.Produto.Precos);
                }
            }
            return listProdutoInsumo;
        }

        public static List<Entity.ProdutoInsumo> listProdutoInsumoByIdes(List<Guid> idesProdutoInsumo) {
            // An empty Ide list returns an empty list, which also keeps an empty IN clause out of
            // the SQL.
            if(idesProdutoInsumo.isEmpty()) return new List<Entity.ProdutoInsumo>();
            
            DAL.ProdutoInsumoDAL db = new DAL.ProdutoInsumoDAL();
                        
            // The Ides are written into the IN clause by inForGuid; only the status value is sent
            // as a parameter.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesProdutoInsumo) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                    SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt())
                };
            
            return db.list();
        }
    }
}
