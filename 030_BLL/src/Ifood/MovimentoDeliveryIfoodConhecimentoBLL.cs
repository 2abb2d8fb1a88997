using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The iFood events received by polling, kept until iFood has been told they were received
    /// (acknowledgment): an event waiting for that is Ativo, an acknowledged one Sincronizado.
    /// </summary>
    public class MovimentoDeliveryIfoodConhecimentoBLL
    {
        public static void save(MovimentoDeliveryIfoodConhecimento obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            new MovimentoDeliveryIfoodConhecimentoDAL().save(obj);
        }

        /// <summary>
        /// The events not acknowledged yet, oldest first.
        /// </summary>
        public static List<MovimentoDeliveryIfoodConhecimento> list()
        {
            var db = new MovimentoDeliveryIfoodConhecimentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Ativo.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataCriacao);
            return db.listOrderBy();
        }

        /// <summary>
        /// Marks the events with these iFood ids as acknowledged.
        /// </summary>
        public static void updateStatus(List<Guid> listIdesIfood)
        {
            if (listIdesIfood.isEmpty())
                return;

            var db = new MovimentoDeliveryIfoodConhecimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Sincronizado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now)
            };
            var filtros = new List<string>();
            for (int i = 0; i < listIdesIfood.Count; i++)
            {
                filtros.Add(SqlFilter.equalOnlyField(() => db.tbl.IdIfood, "Ack" + i));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfood, "Ack" + i), SqlDbType.VarChar, listIdesIfood[i].ToString()));
            }
            db.where = "(" + string.Join(" OR ", filtros) + ")";
            db.updateField();
        }
    }
}
