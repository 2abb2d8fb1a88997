/*
 * Keeps photo rows keyed by familia code through Familia_FotoDAL. Each method builds a fresh DAL
 * object, sets its where text and matching parameter list, then runs one operation. save uses
 * valNotExists to pick insert or update.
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
    /// The photo of a familia (one row per familia code); saving one without a photo removes it.
    /// </summary>
    public class Familia_FotoBLL
    {
        public static void save(Familia_Foto obj)
        {
            Familia_FotoDAL db = new Familia_FotoDAL();
            // A null photo skips the existence check entirely, so del is called whatever the row
            // state.
            if (obj.Foto == null)
                del(obj.CodigoFamilia);
            else if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static bool valNotExists(Familia_Foto obj)
        {
            Familia_FotoDAL db = new Familia_FotoDAL();
            // The filter and the parameter are built from the same field expression, so a change
            // to one must be made to the other.
            db.where = "(" + SqlFilter.equal(() => db.tbl.CodigoFamilia) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoFamilia), SqlDbType.Int, obj.CodigoFamilia)
            };
            // True means no row has this familia code, which save takes as the cue to insert.
            return db.notExists();
        }

        public static void del(int codigo)
        {
            Familia_FotoDAL db = new Familia_FotoDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.CodigoFamilia) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoFamilia), SqlDbType.Int, codigo)
            };
            db.del();
        }

        public static void delAll() => new Familia_FotoDAL().delAll();
    }
}
