/*
 * Business rules for expedition-product records, each linking one product movement to a related
 * expedition, run through a DAL object that each method fills with select, join, where and
 * parameter strings and then executes. save is the central write path: it fills in a GUID when
 * missing, validates, stamps the change date unless the session is the sync bridge, and picks
 * insert or update by looking up the Ide. Deletion is soft: del finds the live record of a
 * movement and saves it with the Deletado status, which most reads then exclude. listAllBridge
 * instead selects by change-date window, whatever the status.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Entity;
using Util;
using Util.Extensions;

namespace BLL
{
public class ExpedicaoProdutoBLL
    {
        /// <summary>
        /// Checks required links in a fixed order (Ide, movement, related expedition) and throws
        /// ExceptionFP at the first one missing, so only one problem is reported per call; it never
        /// touches the database.
        /// </summary>
        public static void isValid(Entity.ExpedicaoProduto expedicaoProduto)
        {
            if (expedicaoProduto.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Expedição produto sem Ide");
            if (expedicaoProduto.MovimentoProduto__Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Expedição produto sem relação com um movimento produto");
            if (expedicaoProduto.ExpedicaoRelacionada__Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Expedição produto sem expedição relacionada");
        }


        /// <summary>
        /// Looks up by Ide alone with no status filter, so a soft-deleted row still counts as
        /// existing and save updates it instead of inserting a second row with the same key.
        /// </summary>
        public static bool valNotExists(Entity.ExpedicaoProduto expedicaoProduto)
        {
            DAL.ExpedicaoProdutoDAL db = new DAL.ExpedicaoProdutoDAL();
            // The parameter below is built from the same Ide column expression so that it pairs
            // with the placeholder this filter writes.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, expedicaoProduto.Ide)
            };

            return db.notExists();
        }


        public static void save(Entity.ExpedicaoProduto expedicaoProduto)
        {
            // Runs before isValid, so on this path a blank Ide is replaced rather than rejected.
            expedicaoProduto.Ide = expedicaoProduto.Ide.genGuidIfEmpty();

            isValid(expedicaoProduto);

            // A bridge sync keeps the DataAlteracao it received; every other save stamps local
            // time, which is the column listAllBridge later filters on.
            if (!Entity.Login.get.IsSyncBridge)
                expedicaoProduto.DataAlteracao = DateTime.Now;

            var db = new DAL.ExpedicaoProdutoDAL();

            // Any row already holding this Ide, deleted or not, is updated; otherwise a new row is
            // inserted.
            if (valNotExists(expedicaoProduto))
                db.insert(expedicaoProduto);
            else
                db.update(expedicaoProduto);
        }


        /// <summary>
        /// Finds the record through its movement, not its own key. Because that lookup skips
        /// deleted rows, a second call for the same movement finds nothing and does nothing. Going
        /// through save also refreshes DataAlteracao, so the deletion falls inside a later sync
        /// window.
        /// </summary>
        public static void del(Guid ideMovimentoProduto)
        {
           var expedicaoProduto = getByMovimentoProdutoIde(ideMovimentoProduto);

           // An empty Ide on the returned entity is taken to mean that no live record matched.
           if(expedicaoProduto.Ide.isNotEmpty())
           {
                expedicaoProduto.Status = ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt();
                save(expedicaoProduto);
           }
        }


        /// <summary>
        /// Reads by primary key but treats a soft-deleted row as absent, so its result can differ
        /// from valNotExists for the same Ide.
        /// </summary>
        public static Entity.ExpedicaoProduto get(Guid pk)
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                 DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                 DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt())
            };

            return db.get();
        }


        public static Entity.ExpedicaoProduto getByMovimentoProdutoIde(Guid movimentoProdutoIde)
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            // Both conditions must hold: the movement matches and the row is not marked Deletado.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoProduto__Ide) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                 DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoProduto__Ide), System.Data.SqlDbType.UniqueIdentifier, movimentoProdutoIde),
                 DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt())
            };

            return db.get();
        }


        /// <summary>
        /// A non-empty order_by is used as given; otherwise rows come in ascending Id order. With
        /// skip 20 and take 10 the call returns the 21st to 30th live rows in that order.
        /// </summary>
        public static List<Entity.ExpedicaoProduto> list(string order_by, int skip, int take)
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = !String.IsNullOrEmpty(order_by) ? order_by : DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.param = new List<SqlParameter>()
            {
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt())
            };
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }


        /// <summary>
        /// Every join is INNER, so an expedition product whose movement, product, grid, size or
        /// color row is missing drops out of the result instead of coming back with empty related
        /// data.
        /// </summary>
        public static List<Entity.ExpedicaoProduto> listByExpedicaoIdeJoinMovimentoProduto(Guid expedicaoIde)
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.MovimentoProdutoCoreDR.allFields() + @",
                           " + db.tbl.MovimentoProdutoCoreDR.ProdutoDR.allFields() + @",
                           " + db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.allFields() + @",
                           " + db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.allFields() + @", 
                           " + db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.CorDR.allFields();
            db.join = DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoCoreDR.TABLE_ALIAS, () => db.tbl.MovimentoProduto__Ide, () => db.tbl.MovimentoProdutoCoreDR.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoCoreDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoCoreDR.Produto__Ide, () => db.tbl.ProdutoCoreDR.Ide) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoCoreDR.ProdutoGrade__Ide, () => db.tbl.MovimentoProdutoCoreDR.ProdutoGradeDR.Ide) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.Cor__Ide, () => db.tbl.MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.CorDR.Ide);
            // Four conditions: this record is not deleted, it belongs to the given expedition, its
            // movement type is one of the entry/exit types, and the movement itself is not
            // deleted. The type list is written into the SQL text by inForString, so only three
            // parameters follow.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ExpedicaoRelacionada__Ide) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.inForString(() => db.tbl.MovimentoProdutoCoreDR.Tipo, Entity.Movimento_Produto.listTipoEntradaSaida()) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.MovimentoProdutoCoreDR.Status);
            db.param = new List<SqlParameter>()
            {
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt()),
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=>db.tbl.ExpedicaoRelacionada__Ide), System.Data.SqlDbType.UniqueIdentifier, expedicaoIde),
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoProdutoCoreDR.Status), System.Data.SqlDbType.Int, ((Util.Enumerators.Registro.Status)(Util.Enumerators.Registro.Status.Deletado)).toInt())
            };

            return db.listJoin();
        }


        /// <summary>
        /// Returns every row changed within BridgeBLL.DateRangeToSync, deleted ones included, so
        /// soft deletions are synchronized too. The "IN" and "FN" suffixes give the start and end
        /// parameters distinct names on the same DataAlteracao column.
        /// </summary>
        public static List<Entity.ExpedicaoProduto> listAllBridge()
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";
            db.param = new List<SqlParameter>()
            {
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=>db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=>db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            return db.list();
        }


        /// <summary>
        /// Always creates a fresh record with a new Ide, so save normally takes the insert branch.
        /// Quantidade is copied from the movement's Qtde, QuantidadeExpedida is not set here, and
        /// the movement object is attached to the returned entity in memory.
        /// </summary>
        public static Entity.ExpedicaoProduto saveExpedicaoProduto(Entity.Movimento_Produto movimentoProduto, Entity.Expedicao expedicao)
        {
            var expedicaoProduto = new Entity.ExpedicaoProduto();
            expedicaoProduto.Ide = expedicaoProduto.Ide.genGuidIfEmpty();
            expedicaoProduto.ExpedicaoRelacionada__Ide = expedicao.Ide;
            expedicaoProduto.MovimentoProduto__Ide = movimentoProduto.Ide;
            expedicaoProduto.Quantidade = movimentoProduto.Qtde;
            expedicaoProduto.MovimentoProdutoRelacionado = movimentoProduto;

            save(expedicaoProduto);

            return expedicaoProduto;
        }


        /// <summary>
        /// Writes only QuantidadeExpedida through updateField, bypassing save: isValid does not
        /// run, DataAlteracao is not stamped, and the row is matched on Ide alone without the
        /// status filter.
        /// </summary>
        public static void incrementaQtdeExpedida(Guid expedicaoProdutoIde, decimal qtdeIncrementar)
        {
            var db = new DAL.ExpedicaoProdutoDAL();
            // The field text comes from appendEqualOnlyField on QuantidadeExpedida, and its
            // parameter receives qtdeIncrementar, the amount passed in rather than a final total.
            db.field = DALCore.Databases.SqlRecords.SqlFilter.appendEqualOnlyField(() => db.tbl.QuantidadeExpedida);
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.QuantidadeExpedida), System.Data.SqlDbType.Decimal, qtdeIncrementar),
              DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, expedicaoProdutoIde)
            };

            db.updateField();
        }

    }
}
