/*
 * Validates, timestamps and stores MovimentoSorteio records through MovimentoSorteioDAL, and reads
 * them back by key or counts them by movement and sorteio. save runs isValid, sets DataAlteracao
 * unless the login is a sync bridge, and then calls the DAL. saveTransaction and del both write
 * through save. Deletion is logical: Status becomes Excluido, and both get and
 * getCuponsByMovimento skip rows in that status. cancelaCupom does not use save; it sends one
 * field update that marks every record of a movement as excluded.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class MovimentoSorteioBLL
    {
        public static void isValid(MovimentoSorteio obj)
        {
            // Rejects a record with an empty Ide before any database work. No Guid is generated
            // here, so callers must set Ide themselves.
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
        }

        public static void save(MovimentoSorteio obj) 
        {
            isValid(obj);

            // DataAlteracao is stamped only for normal logins. Under a sync bridge, the value
            // already on obj is kept.
            if (Login.get.isNotSyncBridge())
                obj.DataAlteracao = DateTime.Now;

            var db = new MovimentoSorteioDAL();
            db.save(obj);
        }

        public static void saveTransaction(List<MovimentoSorteio> obj)
        {
            try
            {
                // Every save shares one transaction on the shared DbHelper instance. If any item
                // fails, including on validation, the whole list is rolled back and the exception
                // is rethrown, so the list is stored all or nothing.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                foreach (var i in obj)
                    save(i);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid pk)
        {
            try
            {
                MovimentoSorteio obj = get(pk);
                // The row is kept. It is rewritten with status Excluido through save, which also
                // validates it and, for normal logins, refreshes DataAlteracao.
                obj.Status = Util.Enumerators.Registro.Status.Excluido.toInt();
                save(obj);
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static MovimentoSorteio get(Guid pk)
        {
            var db = new MovimentoSorteioDAL();
            // Matches the key but excludes rows already marked Excluido, so a logically deleted
            // record is not found by get.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt())
            }; 

            return db.get();
        }

        internal static void cancelaCupom(Guid movimento__Ide)
        {
            MovimentoSorteioDAL db = new MovimentoSorteioDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ",\r\n                          " +
                          SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + ",\r\n                          " +
                          SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);

            // The filter is on Movimento__Ide alone, so every record of the movement is updated in
            // one statement. Status, DataAlteracao and SaveWeb are set together.
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, movimento__Ide),
            };

            db.updateField();
        }

        public static int getCuponsByMovimento(Guid ide, Guid sorteioIde)
        {
            MovimentoSorteioDAL db = new MovimentoSorteioDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Sorteio__Ide);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sorteio__Ide), System.Data.SqlDbType.UniqueIdentifier, sorteioIde),
            };

            // Counts only rows that are not excluded and belong to both the movement and the
            // sorteio. For example, three matching rows with one excluded gives 2.
            return db.count();
        }
    }
}
