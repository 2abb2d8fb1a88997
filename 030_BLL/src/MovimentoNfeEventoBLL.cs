/*
 * Stores and queries the event records of electronic invoices (NFe), which are keyed by Ide and
 * grouped by access key. Saving stamps local edits, defaults the event date, ensures a key,
 * validates, and then inserts or updates after an existence check. Reads exclude soft-deleted rows
 * when looking up by access key or by a list of keys. The bridge methods count the rows changed
 * inside BridgeBLL.DateRangeToSync and return them a page at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Util.Extensions;
using Util.Exceptions;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using DAL;

using static Util.Enumerators.Registro;
using Entity;
using DAL.DataRecords;

namespace BLL
{
    public class MovimentoNfeEventoBLL
    {
        public static void isValid(Movimento_NFe_Evento obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Não foi gerado o identificador para o evento da NFe.");
            if (obj.Chave_Acesso.isEmpty())
                throw new ExceptionFP("Chave de acesso é obrigatório.");
        }

        public static bool valNotExists(Movimento_NFe_Evento obj)
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            // Status is not filtered, so an excluded event with the same Ide is updated rather
            // than inserted again.
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter> {  SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)  };

            return db.notExists();
        }

        public static void save(Movimento_NFe_Evento obj)
        {
            // A local edit restamps Data_Alteracao and clears SaveWeb; a bridge write keeps the
            // values it received.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            // A default (unset) Data becomes the save time, so the ordering in listByBridge always
            // has a date to sort on.
            if (obj.Data.isDefaultDate())
                obj.Data = DateTime.Now;

            // Runs before isValid, so a missing key is generated rather than rejected; the access
            // key has no default and must come from the caller.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            MovimentoNfeEventoDAL dal = new MovimentoNfeEventoDAL();
            if (valNotExists(obj))
                dal.insert(obj);
            else
                dal.update(obj);
        }

        public static List<Movimento_NFe_Evento> listByChave(string chaveAcesso)
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            // Matches the access key exactly as a VarChar parameter and skips rows with Status
            // Excluido.
            db.where = SqlFilter.equal<int>(() => db.tbl.Chave_Acesso) + " AND\r\n                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Chave_Acesso), SqlDbType.VarChar, chaveAcesso), SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.list();
        }

        public static int countMovimentoNfeEvento()
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            // The count uses the same window as listByBridge but no paging, so it gives the total
            // number of rows across all pages.
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.count();
        }

        public static List<Movimento_NFe_Evento> listByBridge()
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>{ 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            // BridgeBLL.SKIP and TAKE select the page; ordering by Data keeps successive pages in
            // a consistent order.
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Data) ?? "";
            return db.listOrderByPagination();
        }

        public static List<Movimento_NFe_Evento> listMovimentoNfeEventoByIdes(List<Guid> idesMovimentoNfeEvento)
        {
            // An empty list returns at once, so no IN clause is built without values.
            if (idesMovimentoNfeEvento.isEmpty())
                return new List<Movimento_NFe_Evento>();

            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            // inForGuid writes the keys into the SQL text, which is why only the Status parameter
            // is bound below.
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, idesMovimentoNfeEvento) + " AND \r\n                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.list();
        }
    }
}
