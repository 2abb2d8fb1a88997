/*
 * Business rules and data access for the products attached to a production record, reached through
 * static methods that each build a fresh ProducaoProdutoDAL, set its where clause and named
 * parameters, then run one call. save and del depend on the Login bridge flags. With the bridge
 * off, rows are removed physically. With it on, del and delByProducao mark rows with the bridgeOff
 * status and re-save them instead. listAllBridge then picks up changed rows by their DataAlteracao
 * stamp within BridgeBLL's sync range.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class ProducaoProdutoBLL
    {
        /// <summary>
        /// Signals failure by throwing ExceptionFP with a user message instead of returning false,
        /// so callers such as save just call it and let the exception stop the write; it returns
        /// true only when both the production id and the quantity are set.
        /// </summary>
        public static bool isValid(ProducaoProduto obj)
        {
            if (obj.Producao__Ide.isEmpty()) throw new ExceptionFP("O identificador da produção é obrigatório");
            if (obj.Qtde.isZero()) throw new ExceptionFP("A quantidade é obrigatória");
            return true;
        }

        /// <summary>
        /// Looks the row up by its Ide; save uses the result to choose insert over update.
        /// </summary>
        public static bool valNotExists(ProducaoProduto obj)
        {
            var db = new ProducaoProdutoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        private static FabricacaoInsumoRepository db = new FabricacaoInsumoRepository();

        /// <summary>
        /// Order matters. The bridgeOff check runs before validation so a flagged record is removed
        /// without needing valid data. A missing Ide is filled before the existence check, so a new
        /// Guid always leads to an insert.
        /// </summary>
        public static void save(ProducaoProduto obj)
        {
            // For example, with the bridge off and a record arriving with Status bridgeOff, the
            // row is deleted and nothing is saved. This does not loop with del, because del only
            // calls save when BridgeOn is true.
            if (!Login.get.BridgeOn && obj.Status.Equals(Util.Enumerators.Registro.Status.bridgeOff.toInt()))
            {
                del(obj.Ide);
                return;
            }

            if (obj.Ide.isEmpty()) obj.Ide = Guid.NewGuid();
            isValid(obj);
            // Records written during a bridge sync keep the DataAlteracao they arrived with; only
            // local edits get a fresh stamp, which is what listAllBridge filters on.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            var db = new ProducaoProdutoDAL();

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Repoints every row from one product id to another in a single update. The SET value and
        /// the WHERE value use the same column, so the "old" suffix gives the WHERE parameter a
        /// distinct name.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProducaoProdutoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        /// <summary>
        /// With the bridge off the row is deleted. With it on, the row is kept and re-saved with
        /// Status bridgeOff; since BridgeOn is still true, save then updates it rather than
        /// deleting it.
        /// </summary>
        public static void del(Guid ide)
        {
            if (!Login.get.BridgeOn)
            {
                var db = new ProducaoProdutoDAL();
                db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide)
                };
                db.del();
            }
            else
            {
                var obj = get(ide);
                obj.Status = Util.Enumerators.Registro.Status.bridgeOff.toInt();
                save(obj);
            }
        }

        /// <summary>
        /// Same two-way rule as del, applied to all products of one production. In bridge mode each
        /// row is loaded and saved one at a time.
        /// </summary>
        public static void delByProducao(Guid ideProducao)
        {
            if (!Login.get.BridgeOn)
            {
                var db = new ProducaoProdutoDAL();
                db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Producao__Ide) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Producao__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProducao)
                };
                db.del();
            }
            else
            {
                var objs = listByProducao__Ide(ideProducao);
                foreach (var obj in objs)
                {
                    obj.Status = Util.Enumerators.Registro.Status.bridgeOff.toInt();
                    save(obj);
                }
            }
        }

        public static ProducaoProduto get(Guid pk)
        {
            var db = new ProducaoProdutoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
            };
            return db.get();
        }

        public static List<ProducaoProduto> listByProducao__Ide(Guid producao__Ide)
        {
            var db = new ProducaoProdutoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Producao__Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Producao__Ide), System.Data.SqlDbType.UniqueIdentifier, producao__Ide)
            };
            return db.list();
        }

        public static List<ProducaoProdutoSpedViewModel> listByProducaoListIdeForSped(List<Guid> listIdeProducao)
        {
            // Returns early on an empty list, so no query runs with an empty IN filter.
            if (!listIdeProducao.Any()) return new List<ProducaoProdutoSpedViewModel>();

            var db = new ProducaoProdutoDAL();
            db.select = db.tbl.selectForSped() ?? "";
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Producao__Ide, listIdeProducao) ?? "";
            return db.list<ProducaoProdutoSpedViewModel>(db.tbl.buildIndexForSped, db.tbl.fillForSped);
        }

        /// <summary>
        /// Matches on the product code column as VarChar rather than on a Guid.
        /// </summary>
        public static bool hasAnyByProduto__Codigo(string codProduto)
        {
            var db = new ProducaoProdutoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.ProducaoProduto__Codigo) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProducaoProduto__Codigo), System.Data.SqlDbType.VarChar, codProduto)
            };
            return db.exists();
        }

        #region Bridge
        /// <summary>
        /// Returns rows whose DataAlteracao falls between BridgeBLL.DateRangeToSync.StartDate and
        /// EndDate, with the IN and FN suffixes naming the two bound parameters.
        /// </summary>
        public static List<ProducaoProduto> listAllBridge()
        {
            var db = new ProducaoProdutoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }
        #endregion

        /// <summary>
        /// An empty production id skips the query and returns an empty list. Otherwise it
        /// left-joins each row to its product by code and to the product's sales unit, and leaves
        /// out products whose Status is bridgeOff.
        /// </summary>
        public static List<ProducaoProduto> listJoinByProducao(Guid ideProducao)
        {
            var db = new ProducaoProdutoDAL();
            var listInsumos = new List<ProducaoProduto>();
            if (ideProducao.isNotEmpty())
            {
                db.select
                    = db.tbl.allFields() + ", "
                    + db.tbl.ProdutoDR.allFields() + ", "
                    + db.tbl.ProdutoDR.Unidade_VendaDR.allFields();
                db.join
                    = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.ProducaoProduto__Codigo, () => db.tbl.ProdutoDR.Codigo, db.tbl.TABLE_ALIAS) +
                      @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Unidade_Venda__Ide, () => db.tbl.ProdutoDR.Unidade_VendaDR.Ide, "");
                db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Producao__Ide) + " AND " +
                           SqlFilter.notEqual<int>(() => db.tbl.ProdutoDR.Status) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Producao__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProducao),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.bridgeOff.toInt())
                };
                listInsumos = db.listJoin();
                // Prices for all joined products come from one batched call rather than one call
                // per row. For example, rows for products A and B lead to a single lookup for [A,
                // B], and each row then keeps only the prices whose Produto__Ide matches its own
                // product.
                var listPrecos = ProdutoPrecoBLL.list(listInsumos.Select(i => i.Produto__Ide).ToList());
                foreach (var insumo in listInsumos)
                {
                    insumo.Produto.Precos = listPrecos
                        .Where(i => i.Produto__Ide.Equals(insumo.Produto.Ide))
                        .ToList();
                    // Custo1 is derived from the prices just attached, so it must run after the
                    // Precos assignment above.
                    insumo.Produto.Custo1 = ProdutoPrecoBLL.getCustoPadrao(insumo.Produto.Precos);
                }
            }
            return listInsumos;
        }

        public static List<ProducaoProduto> listProducaoProdutoByIdes(List<Guid> ideListProducaoProduto)
        {
            // An empty id list returns an empty list without querying.
            if (ideListProducaoProduto.isEmpty()) return new List<ProducaoProduto>();

            var db = new ProducaoProdutoDAL();
            // Besides matching the given ids, this excludes rows with Status bridgeOff, so records
            // soft-deleted in bridge mode do not come back.
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, ideListProducaoProduto) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.bridgeOff.toInt())
            };
            return db.list();
        }
    }
}
