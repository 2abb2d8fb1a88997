/*
 * Business rules for PessoaReceituario headers and their PessoaReceituarioDetalhes rows:
 * validation, insert-or-update by Ide, deletion, reads that hide rows whose Status is Deleted, and
 * date-range queries used by the sync bridge. Each method builds a new PessoaReceituarioDAL, sets
 * its where text and a parameter list built from the same column expressions, then runs one DAL
 * operation. Saving and deleting a header also save or delete its detail rows through
 * PessoaReceituarioDetalhesBLL. Deletion is a hard delete when the bridge is off and a Status
 * change when it is on.
 */
namespace BLL
{
    using DAL;
    using DAL.DataRecords;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using System;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Linq;
    using Util;
    using System.Linq.Expressions;
    using Util.Extensions;
    using Util.Enumerators;
    using Util.Exceptions;

    public class PessoaReceituarioBLL
    {
        #region Validation
        public static void isValid(PessoaReceituario obj)
        {
            if (obj.Data.isDefaultDate())
                throw new ExceptionFP("A data é um campo obrigatório.");
            if (obj.Num.isZero())
                throw new ExceptionFP("O número do serviço é obrigatório.");
            // The delivery-date check runs only when DataEntrega is set; for example Data on the
            // 10th with DataEntrega on the 9th throws, while a default DataEntrega passes.
            if (obj.Data > obj.DataEntrega && obj.DataEntrega.isNotDefaultDate())
                throw new ExceptionFP("A data de entrega não pode ser anterior a data de hoje.");

        }
        
        public static bool valNotExists(PessoaReceituario obj)
        {
            PessoaReceituarioDAL db = new PessoaReceituarioDAL();
            // Matches the single row with this Ide; the parameter is named from the same Ide
            // column expression so it binds to the filter's placeholder.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
										System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }
        #endregion
        public static void save(PessoaReceituario obj)
        {
            isValid(obj);

            // The Ide is filled in before the existence check, so a new object gets a fresh Guid,
            // finds no row and is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // A save made while IsSyncBridge is true keeps the DataAlteracao value already on the
            // object instead of stamping the current time.
            if (Login.get.IsSyncBridge == false)
                obj.DataAlteracao = DateTime.Now;

            PessoaReceituarioDAL db = new PessoaReceituarioDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

            // Details are written after the header so each can carry the header's final Ide; items
            // whose isValid returns false are skipped.
            foreach (PessoaReceituarioDetalhes item in obj.Detalhes)
            {
                if (item.isValid())
                {
                    item.PessoaReceituario__Ide = obj.Ide;
                    PessoaReceituarioDetalhesBLL.save(item);
                }
            }
        }

        public static void del(Guid pk)
        {
            try
            {
                // Header and detail changes share one DbHelper transaction, so a failure on any
                // detail undoes the header change too.
                DbHelper.instance.BeginTransaction();

                // Without the bridge the header row is physically deleted by Ide.
                if (!Login.get.BridgeOn)
                {
                    PessoaReceituarioDAL db = new PessoaReceituarioDAL();
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide, null) + ")";
                    db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
										System.Data.SqlDbType.UniqueIdentifier, pk) };
                    db.del();
                }
                else
                {
                    // With the bridge on, the header is kept and marked Deleted; save also
                    // refreshes DataAlteracao unless IsSyncBridge is set, which places the change
                    // inside the DataAlteracao range that the bridge queries read.
                    PessoaReceituario PessoaReceituario = PessoaReceituarioBLL.get(pk);
                    PessoaReceituario.Status = Registro.Status.Deleted.toInt();
                    PessoaReceituarioBLL.save(PessoaReceituario);

                    List<PessoaReceituarioDetalhes> listDetalhes = new List<PessoaReceituarioDetalhes>();
                    listDetalhes = PessoaReceituarioDetalhesBLL.listByPessoaReceituario(PessoaReceituario.Ide);
                    foreach (PessoaReceituarioDetalhes detalhes in listDetalhes)
                    {
                        // Each detail is removed through its own BLL delete rather than by a bulk
                        // statement.
                        PessoaReceituarioDetalhesBLL.del(detalhes.Ide);
                    }
                }
                DbHelper.instance.Commit();

            }
            catch (Exception)
            {
                // Rolls back, then rethrows the original exception unchanged for the caller.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static PessoaReceituario get(Guid pk)
        {
            PessoaReceituarioDAL db = new PessoaReceituarioDAL();

            // Rows whose Status equals Deleted are treated as absent.
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND\r\n                          " +
                         SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Deleted.toInt()));

            return db.get();
        }

        public static List<PessoaReceituario> list(Guid ideCliFor)
        {
            List<PessoaReceituario> list = new List<PessoaReceituario>();
            List<PessoaReceituarioDetalhes> listDetalhes = new List<PessoaReceituarioDetalhes>();

            PessoaReceituarioDAL db = new PessoaReceituarioDAL();

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ") AND\r\n                          (" + SqlFilter.equal(() => db.tbl.Pessoa__Ide) + ")";
            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Deleted.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pessoa__Ide), System.Data.SqlDbType.UniqueIdentifier, ideCliFor));

            list = db.list();
            // Details for every returned header are loaded in one call by the list of Ides and
            // then split in memory; for example three headers cost one details query, and each
            // header receives only rows whose PessoaReceituario__Ide equals its Ide.
            listDetalhes = PessoaReceituarioDetalhesBLL.listByPessoaReceituario(list.Select(i => i.Ide).ToList());

            foreach (PessoaReceituario pessoa in list)
            {
                pessoa.Detalhes = listDetalhes.Where(i => i.PessoaReceituario__Ide.Equals(pessoa.Ide)).ToList();
            }

            return list;
        }
        public static int countPessoaReceituario()
        {
            PessoaReceituarioDAL db = new PessoaReceituarioDAL();
            // Counts rows whose DataAlteracao lies between the sync range's StartDate and EndDate;
            // the "IN" and "FN" suffixes give the two parameters on the same column distinct
            // names. There is no Status filter, so rows marked Deleted are counted.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.count();
        }

        public static List<PessoaReceituario> listByBridge()
        {
            PessoaReceituarioDAL db = new PessoaReceituarioDAL();

            // Uses the same range as the count, without a Status filter, so soft-deleted headers
            // are also returned to the bridge.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")
                       ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                    System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                    System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.EndDate)
            };
            // A fixed order by Ide keeps skip/take pages from overlapping or missing rows between
            // calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide, null) ?? "";

            // Page position and size come from BridgeBLL, which drives the paging across calls.
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;

            return db.listOrderByPagination();
        }
    }
}
