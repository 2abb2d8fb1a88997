/*
 * Reads and writes Filial_Foto rows, the photo kept for each filial and matched by the Filial
 * column. Most methods create a fresh Filial_FotoDAL and set its where text. When that filter uses
 * a placeholder, they add a SqlParameter named from the same column, then run one DAL operation.
 * Saving chooses between insert and update through the existence check. The logo lookup wraps get
 * and turns any failure into null. The two list queries return an empty list without querying when
 * given no codes.
 */
using Entity;
using DAL;
using System;
using System.Collections.Generic;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using DALCore.DataRecords;
using Util.Extensions;

namespace BLL
{
    public class Filial_FotoBLL
    {

        public static Boolean valNotExists(Filial_Foto obj)
        {
            //VALIDAÇÃO SE É INSERT OU UPDATE
            //Obs: deve ser feita usando campos que sejam chave primária ou index


            Filial_FotoDAL db = new Filial_FotoDAL();

            // The filter and the parameter are both built from db.tbl.Filial, so the placeholder
            // name and the SqlParameter name refer to the same column.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, obj.Filial),
            };

            return db.notExists();
        }

        public static void save(Filial_Foto obj)
        {
            Filial_FotoDAL db = new Filial_FotoDAL();

            // Every save stamps the change date and clears SaveWeb. The row then matches the
            // SaveWeb = false condition used by listFilialCodigoByFilial.
            obj.Data_Alteracao = DateTime.Now;
            obj.SaveWeb = false;

            // Inserts when valNotExists finds no row for obj.Filial, otherwise updates that row.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }


        public static Filial_Foto get(int pk)
        {
            Filial_FotoDAL db = new Filial_FotoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, pk),
            };


            return db.get();
        }

        public static void del(int pk)
        {
            Filial_FotoDAL db = new Filial_FotoDAL();

            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Filial) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, pk),
            };


            db.del();
        }

        public static void delNotOnly(int pk)
        {
            Filial_FotoDAL db = new Filial_FotoDAL();

            // Same pk parameter as del, but the filter comes from the not-equal counterpart of
            // del's equalOnlyField.
            db.where = "(" + SqlFilter.notEqualOnlyField(() => db.tbl.Filial) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, pk),
            };


            db.del();
        }

        public static byte[] getLogo(int pk)
        {
            byte[] result = null;
            // Any exception from get or from reading Foto is swallowed, so callers get null
            // instead of an error. This includes the NullReferenceException raised if get returns
            // null.
            try
            {
                var obj = get(pk);
                result = obj.Foto;
            }
            catch
            {
            }
            return result;

        }
        public static List<Filial_Foto> listLogoFilialByCodigo(List<int> listCodigo)
        {
            // Returning early on an empty list means no query is built with an empty IN filter.
            if (listCodigo.isEmpty())
                return new List<Filial_Foto>();

            Filial_FotoDAL db = new Filial_FotoDAL();

            // The query reads only the Filial and Foto columns.
            db.select = string.Format("{0}, {1}", db.tbl.Filial, db.tbl.Foto);

            // The codes go straight into the filter text through inForInt, which is why no param
            // list is set here.
            db.where = "(" + SqlFilter.inForInt(() => db.tbl.Filial, listCodigo) + ")";



            return db.list();
        }


        public static List<Filial_Foto> listFilialCodigoByFilial(List<int> ideListFilialFoto)
        {
            if (ideListFilialFoto.isEmpty())
                return new List<Filial_Foto>();

            Filial_FotoDAL db = new Filial_FotoDAL();

            // The SaveWeb = false parameter is the only one supplied, because the Filial codes are
            // written into the filter text itself.
            db.where = SqlFilter.inForInt(() => db.tbl.Filial, ideListFilialFoto) + " AND\r\n                          " +
                      SqlFilter.equal(() => db.tbl.SaveWeb);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
            };

            return db.list();
        }



    }

}
