/*
 * Records and updates requests from dining tables for a waiter, and lists them per table. save
 * validates a notification and writes it. confirmarChamadaTransaction marks a table's pending
 * requests as answered and clears the table's notification date, both inside one database
 * transaction. listByMesa reads a table's requests joined with their table and the user who
 * answered them. Each query excludes rows whose Status is Deletado.
 */
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;
using Util.Extensions;
using Util.Exceptions;
using Util.Enumerators;
using static Util.Enumerators.Registro;

namespace BLL
{
    public class GarcomNotificacaoBLL
    {
        /// <summary>
        /// Throws ExceptionFP for the first failing rule, so the caller sees one message at a time:
        /// the notification Ide is checked, then the table Ide, then the request date.
        /// </summary>
        public static void isValid(GarcomNotificacao obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Mesa.Ide.isEmpty()) throw new ExceptionFP("Mesa não informada.");
            if (obj.SolicitacaoData.isDefaultDate()) throw new ExceptionFP("Data solicitação inválida.");
        }

        public static void save(GarcomNotificacao obj)
        {
            isValid(obj);
            // The change timestamp is set here only for a normal session. When the session is a
            // sync bridge, the DataAlteracao already on the object is written unchanged.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            GarcomNotificacaoDAL garcomNotificacaoDAL = new GarcomNotificacaoDAL();
            garcomNotificacaoDAL.save(obj);
        }

        /// <summary>
        /// An empty ideGarcom, which is also the default value, makes the logged-in user the one
        /// recorded as answering. Both updates run between BeginTransaction and Commit, so the
        /// table is cleared only if the requests were also marked.
        /// </summary>
        public static void confirmarChamadaTransaction(Mesa mesa, Guid ideGarcom=new())
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                GarcomNotificacaoDAL db = new GarcomNotificacaoDAL();
                // These four columns are the ones the update sets. Their values are the last four
                // parameters below.
                db.field = $@"{SqlFilter.equalOnlyField<int>(() => db.tbl.SolicitacaoAtendida)}, 
                              {SqlFilter.equalOnlyField<int>(() => db.tbl.SolicitacaoAtendidaData)}, 
                              {SqlFilter.equalOnlyField<int>(() => db.tbl.SolicitacaoAtendidaPor__Ide)}, 
                              {SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao)}";
                // SolicitacaoAtendida is both filtered and set. The "filtro" suffix gives the
                // filter its own parameter, so the update matches rows still at false and sets
                // them to true.
                db.where = $@"{SqlFilter.equalOnlyField<int>(()=>db.tbl.Mesa__Ide)} AND 
                              {SqlFilter.equalOnlyField<int>(()=>db.tbl.SolicitacaoAtendida, "filtro")} AND
                              {SqlFilter.notEqualOnlyField<int>(()=>db.tbl.Status)}";

                // The first three parameters feed the where clause: the table Ide, false for
                // pending requests, and Deletado to skip removed rows. The last four are the new
                // column values.
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Mesa__Ide), System.Data.SqlDbType.UniqueIdentifier, mesa.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SolicitacaoAtendida, null, "filtro"), System.Data.SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()),

                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SolicitacaoAtendida), System.Data.SqlDbType.Bit, true),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SolicitacaoAtendidaData), System.Data.SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SolicitacaoAtendidaPor__Ide), System.Data.SqlDbType.UniqueIdentifier, ideGarcom.isEmpty() ? Login.get.User.Ide : ideGarcom),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                };
                db.updateField();

                // The table's GarcomNotificacaoData is reset to the default date value, and its
                // change date is refreshed. Deleted tables are left untouched.
                MesaDAL dbMesa = new();
                dbMesa.field = $@"{SqlFilter.equalOnlyField<int>(()=>dbMesa.tbl.GarcomNotificacaoData)},
                                  {SqlFilter.equalOnlyField<int>(()=>dbMesa.tbl.Data_Alteracao)}";
                dbMesa.where = $@"{SqlFilter.equalOnlyField<int>(()=>dbMesa.tbl.Ide)} AND 
                                  {SqlFilter.notEqualOnlyField<int>(()=>dbMesa.tbl.Status)}";
                dbMesa.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>dbMesa.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, mesa.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>dbMesa.tbl.GarcomNotificacaoData), System.Data.SqlDbType.DateTime, Tool.getDefaultDateTime()),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>dbMesa.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>dbMesa.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                };
                dbMesa.updateField();

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Undoes either update that already ran, then rethrows, so the caller still gets
                // the original exception.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static List<GarcomNotificacao> listByMesa(Guid ideMesa)
        {
            GarcomNotificacaoDAL db = new();
            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.MesaDR.allFields()},
                           {db.tbl.SolicitacaoAtendidaPorDR.allFields()}";
            // The inner join returns only requests whose table row exists. The left join keeps
            // requests that nobody has answered yet, with the answering-user fields empty.
            db.join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MesaDR.TABLE_ALIAS, ()=>db.tbl.Mesa__Ide, ()=>db.tbl.MesaDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.SolicitacaoAtendidaPorDR.TABLE_ALIAS, ()=>db.tbl.SolicitacaoAtendidaPor__Ide, ()=>db.tbl.SolicitacaoAtendidaPorDR.Ide, "")}";
            db.where = $@"{SqlFilter.equal<int>(()=>db.tbl.Mesa__Ide)} AND 
                          {SqlFilter.notEqual<int>(()=>db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Mesa__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMesa),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()),
            };
            return db.listJoin();
        }
    }
}
