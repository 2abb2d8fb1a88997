/*
 * Keeps photo rows in Classe_Foto through Classe_FotoDAL, keyed by CodigoClasse, so one classe
 * code maps to one row.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// The photo of a classe (one row per classe code); saving one without a photo removes it.
    /// </summary>
    public class Classe_FotoBLL
    {
        public static void save(Classe_Foto obj)
        {
            Classe_FotoDAL db = new Classe_FotoDAL();
            // A null photo deletes the row of that code instead of storing anything; otherwise the
            // row is inserted when no row has the code, and updated when one does.
            if (obj.Foto == null)
                del(obj.CodigoClasse);
            else if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static bool valNotExists(Classe_Foto obj)
        {
            Classe_FotoDAL db = new Classe_FotoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.CodigoClasse) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoClasse), SqlDbType.Int, obj.CodigoClasse)
            };
            return db.notExists();
        }

        public static void del(int codigo)
        {
            Classe_FotoDAL db = new Classe_FotoDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.CodigoClasse) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoClasse), SqlDbType.Int, codigo)
            };
            db.del();
        }

        /// <summary>
        /// Removes every photo row, for all classes.
        /// </summary>
        public static void delAll() => new Classe_FotoDAL().delAll();
    }
}
