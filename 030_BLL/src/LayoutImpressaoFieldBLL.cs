using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The fields of a print layout (and of the grid layouts kept as layouts: product search,
    /// orders, movement views). A removed field is kept marked deleted.
    /// </summary>
    public class LayoutImpressaoFieldBLL
    {
        /// <summary>
        /// A row of a layout not saved yet has no layout Ide; saveTransaction gives it the layout's.
        /// </summary>
        public static void isValid(LayoutImpressaoField obj)
        {
            obj.isValidItem();
        }

        public static bool valNotExists(LayoutImpressaoField obj)
        {
            var db = new LayoutImpressaoFieldDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(LayoutImpressaoField obj)
        {
            var db = new LayoutImpressaoFieldDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static List<LayoutImpressaoField> listByLayoutImpressao__Ide(Guid layoutImpressaoIde)
        {
            var db = new LayoutImpressaoFieldDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.LayoutImpressao__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.LayoutImpressao__Ide), SqlDbType.UniqueIdentifier, layoutImpressaoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Grupo) + ", " + SqlOrderBy.ascending(() => db.tbl.Linha) + ", " + SqlOrderBy.ascending(() => db.tbl.Posicao);
            return db.listOrderBy();
        }

        /// <summary>
        /// Before an import replaces the layout's fields: every field it had is marked deleted.
        /// </summary>
        public static void clearForImport(Guid layoutImpressaoIde)
        {
            var db = new LayoutImpressaoFieldDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao);
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.LayoutImpressao__Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.LayoutImpressao__Ide), SqlDbType.UniqueIdentifier, layoutImpressaoIde),
            };
            db.updateField();
        }

        /// <summary>
        /// An imported field is a new field of the layout it is given to.
        /// </summary>
        public static void saveForImport(LayoutImpressaoField obj)
        {
            obj.Ide = Guid.NewGuid();
            obj.Status = Registro.Status.Ativo.toInt();
            save(obj);
        }
    }
}
