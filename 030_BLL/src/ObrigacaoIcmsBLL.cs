/*
 * Reads and writes ICMS obligation records for a branch through ObrigacaoIcmsDAL. Each query sets
 * the DAL's where text and a matching parameter list before calling get, list or notExists. Saving
 * is an upsert keyed by Ide: save fills a missing Ide, stamps the change date unless running as
 * the sync bridge, and then inserts or updates. The saveTransaction overloads wrap save in a
 * DbHelper transaction and, outside bridge mode, add a permission check, plus a log entry for a
 * single record. listObrigacoesIcmsFilial pads the stored rows of a branch with unsaved
 * placeholders so every state code in its fixed list appears.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public class ObrigacaoIcmsBLL
    {
        /// <summary>
        /// Returns true when no row has obj.Ide. The filter ignores Status, so a row marked as
        /// deleted still counts as existing, and save would update it instead of inserting a new
        /// one.
        /// </summary>
        public static bool valNotExists(Entity.ObrigacaoIcms obj)
        {
            var db = new DAL.ObrigacaoIcmsDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Runs no transaction, permission check or log of its own; callers needing those use
        /// saveTransaction.
        /// </summary>
        public static void save(Entity.ObrigacaoIcms obj)
        {
            // An empty Ide is replaced before the existence check, so a new record, such as a
            // placeholder from listObrigacoesIcmsFilial, is looked up by its fresh Ide and then
            // inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // In bridge mode the incoming DataAlteracao is kept as received; otherwise it is
            // stamped with local time, and this is the column listAllBridge filters on.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var db = new DAL.ObrigacaoIcmsDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void saveTransaction(Entity.ObrigacaoIcms obj)
        {
            // Any exception, including a failed permission check, rolls the whole transaction back
            // and is rethrown unchanged.
            try
            {
                DbHelper.instance.BeginTransaction();
                {
                    if (!Login.get.IsSyncBridge)
                    {
                        PermissionValidatorBLL.valPermissao(Tela.ObrigacaoIcms, TipoPermissionEnumerator.Gravar);
                        // The log is written before the save, inside the same transaction, so it
                        // is undone if the save fails. A new record gets its Ide first, so the log
                        // names the row that save inserts.
                        obj.Ide = obj.Ide.genGuidIfEmpty();
                        LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.ObrigacaoIcms.logGravou(obj.Ide.ToString()), Tela.ObrigacaoIcms);
                    }
                    save(obj);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Checks permission once for the whole batch and writes no log entry. If any record fails,
        /// the records saved before it are rolled back too. An empty list begins and commits a
        /// transaction with no writes.
        /// </summary>
        public static void saveTransaction(List<Entity.ObrigacaoIcms> obrigacoes)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                    PermissionValidatorBLL.valPermissao(Tela.ObrigacaoIcms, TipoPermissionEnumerator.Gravar);
                foreach (var obj in obrigacoes)
                    save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Skips rows whose Status equals Excluido, so a deleted record is treated as absent here
        /// even though valNotExists still finds it.
        /// </summary>
        public static Entity.ObrigacaoIcms get(Guid pk)
        {
            var db = new DAL.ObrigacaoIcmsDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") "
                       + "AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
                                       {
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
                                       };
            return db.get();
        }

        /// <summary>
        /// Matches on branch and UF together and, like get, leaves out rows whose Status is
        /// Excluido.
        /// </summary>
        public static Entity.ObrigacaoIcms getByUF(int filial, string UF)
        {
            var db = new DAL.ObrigacaoIcmsDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + @"
                      AND " + SqlFilter.equal(() => db.tbl.UF) + @"
                      AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
                                       {
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial),
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.UF), System.Data.SqlDbType.VarChar, UF),
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
                                       };
            return db.get();
        }

        /// <summary>
        /// Unlike get and getByUF, applies no Status filter, so deleted rows are returned as well.
        /// </summary>
        public static List<Entity.ObrigacaoIcms> listByFilial(int filial)
        {
            var db = new DAL.ObrigacaoIcmsDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ")";

            db.param = new List<SqlParameter>()
                                       {
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial)
                                       };
            return db.list();
        }

        public static List<Entity.ObrigacaoIcms> listAllBridge()
        {
            var db = new DAL.ObrigacaoIcmsDAL();
            // The bounds come from BridgeBLL.DateRangeToSync through the parameters suffixed IN
            // and FN. If SqlFilter.between returns null, the filter text falls back to an empty
            // string, while both parameters are still supplied.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>()
                                       {
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                                           SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
                                       };
            return db.list();
        }

        public static List<Entity.ObrigacaoIcms> listObrigacoesIcmsFilial(int filial)
        {
            // Rows come straight from listByFilial, so deleted rows are included. A UF whose only
            // stored row is deleted therefore gets no placeholder.
            var listBanco = ObrigacaoIcmsBLL.listByFilial(filial);

            // Placeholders for the 27 state codes, each with an empty Ide, so saving one makes
            // save assign a new Ide and insert it.
            var lista = new List<ObrigacaoIcms>
            {
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "AC"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "AL"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "AM"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "AP"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "BA"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "CE"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "DF"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "ES"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "GO"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "MA"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "MG"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "MS"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "MT"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "PA"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "PB"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "PE"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "PI"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "PR"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "RJ"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "RN"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "RO"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "RR"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "RS"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "SC"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "SE"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "SP"},
                new ObrigacaoIcms{Ide = Guid.Empty, Filial__Codigo = filial, UF = "TO"},
            };

            // Adiciona as que não estão no banco
            listBanco.AddRange(lista.Where(i => !listBanco.Select(j => j.UF).ToList().Contains(i.UF)).ToList());

            // Stored rows come first, in the order listByFilial returns them, followed by the
            // missing placeholders in the order listed above. For example, with SP and RJ stored,
            // the result has those 2 rows and then 25 placeholders from AC to TO. UF matching is
            // an exact, case-sensitive comparison, and duplicate stored rows for one UF are all
            // kept.
            return listBanco;
        }
    }
}
