/*
 * Keeps at most one photo row per subclasse code. save deletes the row when the photo is null;
 * otherwise it uses valNotExists to query by CodigoSubclasse, then inserts or updates. del and
 * delAll remove rows.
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
    /// The photo of a subclasse (one row per subclasse code); saving one without a photo removes it.
    /// </summary>
    public class Subclasse_FotoBLL
    {
        public static void save(Subclasse_Foto obj)
        {
            Subclasse_FotoDAL db = new Subclasse_FotoDAL();
            // A null photo is not stored; the subclasse's row is deleted instead.
            if (obj.Foto == null)
                del(obj.CodigoSubclasse);
            else if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static bool valNotExists(Subclasse_Foto obj)
        {
            Subclasse_FotoDAL db = new Subclasse_FotoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.CodigoSubclasse) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoSubclasse), SqlDbType.Int, obj.CodigoSubclasse)
            };
            // True when no row has this CodigoSubclasse, which makes save insert instead of
            // update.
            return db.notExists();
        }

        public static void del(int codigo)
        {
            Subclasse_FotoDAL db = new Subclasse_FotoDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.CodigoSubclasse) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoSubclasse), SqlDbType.Int, codigo)
            };
            db.del();
        }

        /// <summary>
        /// Unlike del, this sets no where clause or parameter.
        /// </summary>
        public static void delAll() => new Subclasse_FotoDAL().delAll();
    }
}
