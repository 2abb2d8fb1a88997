/*
 * Stores and reads the conference records that link a movement to an order. Saving fills in a
 * missing key, validates the record, stamps the change time for local edits, and then inserts or
 * updates depending on whether the key is already in the table. Deletion is soft: it reloads the
 * row, marks it excluded and saves it again. The count and list methods select rows whose change
 * time falls inside BridgeBLL.DateRangeToSync, so they depend on the timestamp that save
 * maintains.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Util.Extensions;
using Util.Exceptions;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using DAL;

using static Util.Enumerators.Registro;
using Entity;
using DALCore.DataRecords;

namespace BLL
{
    public class MovimentoConferenciaPedidoBLL
    {
        /// <summary>
        /// Only the two links are checked here, not Ide, because save generates Ide before calling
        /// this.
        /// </summary>
        public static void isValid(MovimentoConferenciaPedido movimentoConferenciaPedido)
        {
            if (movimentoConferenciaPedido.Movimento__Ide.isEmpty() || movimentoConferenciaPedido.Pedido__Ide.isEmpty())
                throw new ExceptionFP("O movimento não está associado a nenhum pedido.");
        }

        public static bool valNotExists(MovimentoConferenciaPedido movimentoConferenciaPedido)
        {
            MovimentoConferenciaPedidoDAL db = new MovimentoConferenciaPedidoDAL();
            // The filter has no Status condition, so a soft-deleted row still counts as existing
            // and a later save updates it instead of inserting a duplicate key.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> {  SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimentoConferenciaPedido.Ide)  };

            return db.notExists();
        }

        public static void save(MovimentoConferenciaPedido movimentoConferenciaPedido)
        {
            // The key must be set before valNotExists runs, because that lookup filters on Ide.
            movimentoConferenciaPedido.Ide = movimentoConferenciaPedido.Ide.genGuidIfEmpty();
            isValid(movimentoConferenciaPedido);

            // Records written by the bridge keep the change time they arrived with; only local
            // edits are restamped, which keeps them inside the next DateRangeToSync window.
            if (!Login.get.IsSyncBridge)
                movimentoConferenciaPedido.DataAlteracao = DateTime.Now;

            MovimentoConferenciaPedidoDAL dal = new MovimentoConferenciaPedidoDAL();
            if (valNotExists(movimentoConferenciaPedido))
                dal.insert(movimentoConferenciaPedido);
            else
                dal.update(movimentoConferenciaPedido);
        }

        /// <summary>
        /// Wraps save in a database transaction: any exception rolls back and is rethrown
        /// unchanged, so callers still see the original error.
        /// </summary>
        public static void saveTransaction(MovimentoConferenciaPedido movimentoConferenciaPedido)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                
                save(movimentoConferenciaPedido);

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// If get finds nothing, the next line dereferences its result; already-excluded rows are
        /// not returned by get.
        /// </summary>
        public static void del(Guid pk)
        {
            Entity.MovimentoConferenciaPedido movimentoConferenciaPedido = get(pk);
            movimentoConferenciaPedido.Status = Util.Enumerators.Registro.Status.Excluido.toInt();
            save(movimentoConferenciaPedido);
        }

        public static MovimentoConferenciaPedido get(Guid ide)
        {
            MovimentoConferenciaPedidoDAL db = new MovimentoConferenciaPedidoDAL();
            // Rows with Status equal to Excluido are filtered out, so soft-deleted records are
            // invisible here.
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide), SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.get();
        }

        public static MovimentoConferenciaPedido getWithFuncionario(Guid ide)
        {
            MovimentoConferenciaPedidoDAL db = new MovimentoConferenciaPedidoDAL();
            // Selecting both field sets lets getJoinFuncionario fill the employee data from the
            // same row.
            db.select = db.tbl.allFields() + @", 
                        " + db.tbl.FuncionarioDR.allFields(); //permite usar os campos do funcionario direto 
            // A LEFT join still returns the record when ConferidoPor__Ide matches no employee.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.ConferidoPor__Ide, () => db.tbl.FuncionarioDR.Ide,
                                                                                    db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + @" AND 
                            " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide), SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };

            return db.getJoinFuncionario();
        }

        public static int countMovimentoConferenciaPedido()
        {
            MovimentoConferenciaPedidoDAL db = new MovimentoConferenciaPedidoDAL();
            // The "IN" and "FN" suffixes name the start and end parameters of the between filter.
            // Status is not filtered, so excluded rows are counted and synced too.
            db.where = "(" + SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>{ 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.count();
        }

        public static List<MovimentoConferenciaPedido> listAllBridge()
        {
            MovimentoConferenciaPedidoDAL db = new MovimentoConferenciaPedidoDAL();
            // Uses the same window as the count above, so both methods see the same set of rows.
            db.where = "(" + SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>{ 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.list();
        }

    }
}
