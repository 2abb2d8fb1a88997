/*
 * Saves and looks up PDV records through PDVDAL. Each method builds a new DAL, sets its where text
 * and parameter list from the same property expression, then runs one DAL call. save stamps an Ide
 * and change time, then asks valNotExists whether to insert or update. Lookups match on Ide or
 * Machine_Name, and the foreign-key helpers repoint Bloqueado_Por__Ide from one Ide to another.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BLL
{
    public class PDVBLL
    {
        public static void save(PDV obj)
        {
            // The Ide must be set before valNotExists runs, because that check looks the row up by
            // Ide; a new Ide always leads to an insert.
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            obj.Data_Alteracao = DateTime.Now;

            PDVDAL db = new PDVDAL();
            // This is a read and then a write, so two calls saving the same new Ide at once could
            // both choose insert.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        #region helpers
        public static bool valNotExists(PDV obj)
        {
            PDVDAL db = new PDVDAL();
            db.@where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            // True when no row has this Ide, which save takes to mean insert.
            return db.notExists();
        }
        #endregion

        public static PDV get(Guid pk)
        {
            PDVDAL db = new PDVDAL();
            db.@where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
            };
            return db.get();
        }

        public static PDV get(string machineName)
        {
            PDVDAL db = new PDVDAL();
            db.@where = $@"({SqlFilter.equal(() => db.tbl.Machine_Name)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Machine_Name), System.Data.SqlDbType.VarChar, machineName)
            };
            return db.get();
        }

        #region UPDATE RECORDS USED BY FOREIGN KEY
        /// <summary>
        /// Only one column points at the given Ide here, so this just forwards to
        /// updateBloqueado_Por__Ide.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            updateBloqueado_Por__Ide(ideAntigo, ideNovo);
        }

        public static void updateBloqueado_Por__Ide(Guid ideAntigo, Guid ideNovo)
        {
            PDVDAL db = new PDVDAL();
            // The "old" suffix gives the WHERE parameter a different name from the SET parameter
            // on the same column, so both values can be passed. For example, old A and new B turns
            // every row blocked by A into blocked by B.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Bloqueado_Por__Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Bloqueado_Por__Ide, "old")})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado_Por__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado_Por__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        #endregion
    }
}
