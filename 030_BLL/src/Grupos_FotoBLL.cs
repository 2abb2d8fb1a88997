/*
 * Stores or removes the photo attached to a group, keyed by CodigoGrupo. save treats a null Foto
 * as a request to delete the group's photo row, and otherwise inserts or updates depending on
 * whether a row already exists for that group code.
 */
using DAL;
using Entity;
using System.Collections.Generic;

namespace BLL
{
    public class Grupos_FotoBLL
    {
        public static void save(Grupo_Foto obj)
        {
            Grupo_FotoDAL db = new Grupo_FotoDAL();
            // A null photo deletes the existing row for this group instead of storing an empty
            // value.
            if (obj.Foto == null)
                del(obj.CodigoGrupo);
            else
            {
                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
            }
        }

        public static bool valNotExists(Grupo_Foto obj)
        {
            Grupo_FotoDAL db = new Grupo_FotoDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.CodigoGrupo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.CodigoGrupo), System.Data.SqlDbType.Int, obj.CodigoGrupo)
            };

            return db.notExists();
        }

        /// <summary>
        /// Deletes the photo row whose CodigoGrupo equals pk; it is called directly or from save
        /// when Foto is null.
        /// </summary>
        public static void del(int pk) {
            
            Grupo_FotoDAL db = new Grupo_FotoDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.CodigoGrupo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.CodigoGrupo), System.Data.SqlDbType.Int, pk)
            };

            db.del();
        }

    }
}
