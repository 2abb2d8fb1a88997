/*
 * Stores and queries status rows that tie a Movimento to a NuvemShop order id, with the status
 * held as an integer OrderStatus. Each method builds a fresh DAL, sets its where text and matching
 * SQL parameters, then runs one query or write. Every write goes through save, which inserts or
 * updates by Ide and stamps DataAlteracao. Rows are created as InProgress, then set to
 * CancellationPending and Cancelled, and listToSyncBridge picks rows whose DataAlteracao falls in
 * the bridge sync range.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;

using ApiNuvemShop.Response;
using Util.Extensions;

namespace BLL
{
    public class MovimentoNuvemShopStatusBLL
    {

        /// <summary>
        /// Returns true when no row has obj.Ide; save uses it to choose between insert and update,
        /// so Ide must be set before saving.
        /// </summary>
        public static bool valNotExists(MovimentoNuvemShopStatus obj)
        {
            MovimentoNuvemShopStatusDAL db = new MovimentoNuvemShopStatusDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// Stamping DataAlteracao matters because listToSyncBridge selects rows by that column;
        /// passing true keeps the existing date, so the row may fall outside the current sync
        /// window.
        /// </summary>
        public static void save(MovimentoNuvemShopStatus obj, bool skipSaveDataAlteracao)
        {
            if (!skipSaveDataAlteracao)
                obj.DataAlteracao = DateTime.Now;

            MovimentoNuvemShopStatusDAL db = new MovimentoNuvemShopStatusDAL();
            // The existence check and the write are two separate calls on different DAL instances.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The order id is bound as BigInt, matching the long stored by createOrderStatusNuvemShop.
        /// </summary>
        public static MovimentoNuvemShopStatus getByOrderId(long orderId)
        {
            MovimentoNuvemShopStatusDAL db = new MovimentoNuvemShopStatusDAL();
            db.where = SqlFilter.equal(() => db.tbl.NuvemShopOrderId) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.NuvemShopOrderId), SqlDbType.BigInt, orderId) };
            return db.get();
        }

        /// <summary>
        /// Lists rows whose OrderStatus equals CancellationPending, the value
        /// setOrderStatusToCancel writes.
        /// </summary>
        public static List<MovimentoNuvemShopStatus> listarMovimentosComCancelamentoPendente()
        {
            MovimentoNuvemShopStatusDAL db = new MovimentoNuvemShopStatusDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.OrderStatus)})";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.OrderStatus), SqlDbType.Int, OrderStatusNuvemShop.CancellationPending.toInt())};

            return db.list();
        }

        public static void setOrderStatusToCancel(MovimentoNuvemShopStatus movimentoNuvemShopStatus)
        {
            movimentoNuvemShopStatus.OrderStatus = OrderStatusNuvemShop.CancellationPending.toInt();
            save(movimentoNuvemShopStatus, false);
        }

        /// <summary>
        /// A fresh Guid means valNotExists finds no row, so save inserts; the order id goes through
        /// toLong and the status starts as InProgress.
        /// </summary>
        public static MovimentoNuvemShopStatus createOrderStatusNuvemShop(Movimento movimento, OrderResponse order)
        {
            MovimentoNuvemShopStatus movimentoNuvemShopStatus = new MovimentoNuvemShopStatus();
            movimentoNuvemShopStatus.Ide = Guid.NewGuid();
            movimentoNuvemShopStatus.MovimentoIde = movimento.Ide;
            movimentoNuvemShopStatus.NuvemShopOrderId = order.Id.toLong();
            movimentoNuvemShopStatus.OrderStatus = OrderStatusNuvemShop.InProgress.toInt();
            save(movimentoNuvemShopStatus, false);
            return movimentoNuvemShopStatus;
        }

        public static void setOrderStatusToCancelled(MovimentoNuvemShopStatus movimentoNuvemShopStatus)
        {
            movimentoNuvemShopStatus.OrderStatus = OrderStatusNuvemShop.Cancelled.toInt();
            save(movimentoNuvemShopStatus, false);
        }

        public static List<MovimentoNuvemShopStatus> listToSyncBridge()
        {
            MovimentoNuvemShopStatusDAL db = new MovimentoNuvemShopStatusDAL();
            // The between filter pairs with two parameters whose names carry the "IN" and "FN"
            // suffixes, bound to the start and end of BridgeBLL.DateRangeToSync.
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao)})";
            db.param = new List<SqlParameter> {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime,BridgeBLL.DateRangeToSync.StartDate),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime,BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }
    }
}
